/*
 * Flashes a warning banner picked by asset name from a bundle. Start loads every bundle asset into
 * m_texWarnMark, sets the fixed layout, and only then raises m_bLoadDone. Each public SetWarn
 * method scans the array for its asset name and hands the index to SetWarningMark, which starts
 * the cycle. In that cycle Update shows the banner for 0.5 s, hides it for 0.3 s, and ends
 * everything after 2.4 s. DrawWarnMark draws only during visible phases while SetDraw(true) is in
 * effect.
 */
using UnityEngine;
using System;
using System.Collections;

public class TrafficMarkGUI : MonoBehaviour 
{
	//------------------------------------------------------------------------------
	//                                 위 치
	//------------------------------------------------------------------------------
	public Rect					m_retMainGroup;
	public Rect					m_retMark;

	private int					m_CurHorizontalRes = 0;
	/// <summary>
	/// Records which layout the group was built for, so switching between ratio and fixed layouts
	/// rebuilds it even at the same width.
	/// </summary>
	private bool				m_bRatioLayout = false;

	//------------------------------------------------------------------------------
	//                                 Resources Data
	//------------------------------------------------------------------------------
	private UnityEngine.Object[]	m_texWarnMark;

	private bool					m_bDraw = false;
	private bool					m_bLoadDone = false;

	/// <summary>
	/// True while a warning cycle runs; Update and DrawWarnMark both key off it.
	/// </summary>
	private bool					m_bStartWarnMark;
	private int						m_iWarnMarkIndex;
	/// <summary>
	/// Total time of the running cycle; it ends the cycle past 2.4 s.
	/// </summary>
	private float					m_fWarnTime;
	/// <summary>
	/// Time spent in the current visible or hidden phase.
	/// </summary>
	private float					m_fWarnFlickerTime;
	/// <summary>
	/// True during visible phases. It starts true so each cycle opens with the banner shown.
	/// </summary>
	private bool					m_bWarnFlicker = true;

	//------------------------------------------------------------------------------
	//                                 Unity Function
	//------------------------------------------------------------------------------
	public void SetDraw(bool bDraw)	{ m_bDraw = bDraw; }

	void Awake()
	{
	}
	void OnDestroy()
	{
		// Assetbundle UnLoad
		AssetBundleMng.DestroyBundle("GUI/WarningMessage.unity3d");
	}

	//------------------------------------------------------------------------------
	//                                 GUI Resources Load
	//------------------------------------------------------------------------------
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/WarningMessage.unity3d")); //Assetbundle Load

		string strBundleName = "GUI/WarningMessage";

		//texture Load
		//Resources.LoadAll() 은 내부적으로 Assets/폴더이름 으로 로드하기때문에 폴더탐색이 자유롭지 못하다.
		//이걸해결하려면 런타임하게 Resources.LoadAll()를 만들 수 있는 방법밖에없어서 Assetbundle의 LoadAll로 로드했다.
		m_texWarnMark =  AssetBundleMng.LoadAllAsset(strBundleName);
	}

	//------------------------------------------------------------------------------
	//                                 GUI Position
	//-----------------------------------------------------------------------------
	private void ReSetGUIPosition()
	{
		if(m_bRatioLayout && m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		m_bRatioLayout = true;
		
		// Integer division: on 1280x720 the 512x64 banner lands at x = 640 - 256 = 384 and y = 180
		// - 64 = 116.
		float xPos = Screen.width / 2 - 256;
		float yPos = Screen.height / 2 / 2 - 64;
		m_retMainGroup = new Rect(xPos, yPos, 512, 64);
	}
	private void InitGUIPostion()
	{
		if(!m_bRatioLayout && m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		m_bRatioLayout = false;
		
		m_retMainGroup = new Rect(
			224,
			96,
			512,
			64);
	}

	//------------------------------------------------------------------------------
	//                                 Start
	//------------------------------------------------------------------------------
	IEnumerator Start()
	{
		// Loading comes first, so warnings requested earlier find m_texWarnMark null and are
		// ignored.
		yield return StartCoroutine(GUIResourcesLoad());
		InitGUIPostion();
		m_retMark = new Rect(0, 0, 512, 64);

		m_bLoadDone = true;
	}

	//------------------------------------------------------------------------------
	//                                 Update
	//------------------------------------------------------------------------------
	void Update()
	{
		if(true == m_bStartWarnMark)
		{
			m_fWarnTime += Time.deltaTime;
			m_fWarnFlickerTime += Time.deltaTime;


			// The visible and hidden phases alternate: shown up to 0.5 s, hidden to 0.8, shown to
			// 1.3, hidden to 1.6, shown to 2.1, then hidden until the end. Each switch waits for
			// the frame that crosses its threshold.
			if(m_bWarnFlicker)
			{
				if(0.5f < m_fWarnFlickerTime)
				{
					m_fWarnFlickerTime = 0;
					m_bWarnFlicker = false;
				}
			}
			else
			{
				if(0.3f < m_fWarnFlickerTime)
				{
					m_fWarnFlickerTime = 0;
					m_bWarnFlicker = true;
				}
			}
		
			// Resets to the starting state so that the next warning begins with a full cycle.
			if(2.4f < m_fWarnTime)
			{
				m_fWarnTime = 0;
				m_fWarnFlickerTime = 0;
				m_bWarnFlicker = true;
				m_bStartWarnMark = false;
			}
		}
	}

	//------------------------------------------------------------------------------
	//                                 OnGUI
	//-----------------------------------------------------------------------------
	void OnGUI()
	{
		if(false == m_bLoadDone) { return; }	

		if(true == m_bDraw)
		{
			if(MngGUI.GUIRatio())
			{
				ReSetGUIPosition();
			}
			else
			{
				InitGUIPostion();
			}

			DrawWarnMark();
		}
	}

	//------------------------------------------------------------------------------
	//                                 Warning Mark
	//-----------------------------------------------------------------------------
	private void DrawWarnMark()
	{
		if(m_bStartWarnMark && m_bWarnFlicker)
		{
			GUI.BeginGroup(m_retMainGroup);
			GUI.DrawTexture(m_retMark, (Texture2D)m_texWarnMark[m_iWarnMarkIndex]);
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// The timers are not reset here. A warning started while another is running takes over its
	/// image and ends when the running cycle ends.
	/// </summary>
	private void SetWarningMark(int iIndex)
	{
		m_iWarnMarkIndex = iIndex;
		m_bStartWarnMark = true;
	}

	//------------------------------------------------------------------------------
	//                                 Warning Mark Control
	//-----------------------------------------------------------------------------
	public void SetWarnNormalBooster(bool bDraw)
	{
		if(true == bDraw)
		{
			// Turning this warning on does nothing while any warning is running.
			if(m_bStartWarnMark)
			{
				return;
			}

			if(null != m_texWarnMark)
			{
				for(int i = 0;i < m_texWarnMark.Length;++i)
				{
					// If no asset has this name, no warning starts.
					if(m_texWarnMark[i].name == "message_overheat")
					{
						SetWarningMark(i);
						break;
					}
				}
			}
		}
		else
		{
			// Passing false stops whatever warning is running and restores the starting state.
			m_fWarnTime = 0;
			m_fWarnFlickerTime = 0;
			m_bWarnFlicker = true;
			m_bStartWarnMark = false;
		}
	}
	/// <summary>
	/// Unlike SetWarnNormalBooster, this method and the two below it switch the image of a running
	/// warning rather than waiting for it to end.
	/// </summary>
	public void SetWarnEMP()
	{
		if(null != m_texWarnMark)
		{
			for(int i = 0;i < m_texWarnMark.Length;++i)
			{
				if(m_texWarnMark[i].name == "message_systemreboot")
				{
					SetWarningMark(i);
					break;
				}
			}
		}
	}
	public void SetWarnShield()
	{
		if(null != m_texWarnMark)
		{
			for(int i = 0;i < m_texWarnMark.Length;++i)
			{
				if(m_texWarnMark[i].name == "message_shieldactive")
				{
					SetWarningMark(i);
					break;
				}
			}
		}
	}
	public void SetWarnHurryup()
	{
		if(null != m_texWarnMark)
		{
			for(int i = 0;i < m_texWarnMark.Length;++i)
			{
				if(m_texWarnMark[i].name == "message_hurryup")
				{
					SetWarningMark(i);
					break;
				}
			}
		}
	}
}
