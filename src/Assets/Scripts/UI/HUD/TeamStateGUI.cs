/*
 * Draws a team balance gauge: a base bar, a full-width red bar, and a blue bar clipped to the blue
 * team's share of ranking points. Start waits for the HUD bundle to load the three textures, then
 * sets the inner rectangles and raises m_bLoadDone. Each OnGUI frame, while SetDraw(true) is in
 * effect, it places the gauge for the current layout, rescores the list given to SetRankingList,
 * turns the blue share into a clip width with SetTeamPoint, and draws it with DrawTeamGauge.
 */
using UnityEngine;
using System.Collections;

public class TeamStateGUI : MonoBehaviour 
{
	//------------------------------------------------------------------------------
	//                                 위 치
	//------------------------------------------------------------------------------
	private Rect						m_retMainGroup;
	private Rect						m_retGauge;
	/// <summary>
	/// Clipping group for the blue bar. SetTeamPoint sets its width, which decides how much of the
	/// full-width blue texture shows.
	/// </summary>
	private Rect						m_retBlueGaugeGroup;

	//------------------------------------------------------------------------------
	//                                 Resources Data
	//------------------------------------------------------------------------------
	private Texture2D					m_texGaugeBase;
	private Texture2D					m_texGaugeRed;
	private Texture2D					m_texGaugeBlue;

	/// <summary>
	/// Screen width the current layout was built for; both position methods return early while it
	/// matches.
	/// </summary>
	private int							m_CurHorizontalRes = 0;
	private bool						m_bDraw = false;

	private bool						m_bLoadDone = false;
	private int							m_iBluePoint;
	private int							m_iRedPoint;
	private ArrayList					m_listRank;

	//------------------------------------------------------------------------------
	//                                 Unity Function
	//------------------------------------------------------------------------------
	void Awake()
	{
	}
	void OnDestroy()
	{
		// Assetbundle UnLoad
		AssetBundleMng.DestroyBundle("GUI/HUD.unity3d");
	}

	//------------------------------------------------------------------------------
	//                                 GUI Resources Load
	//------------------------------------------------------------------------------
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/HUD.unity3d")); //Assetbundle Load

		string strBundleName = "GUI/HUD";

		m_texGaugeBase = AssetBundleMng.LoadAsset(strBundleName, "hud_teamgauge_base") as Texture2D;		//팀 게이지
		m_texGaugeRed = AssetBundleMng.LoadAsset(strBundleName, "hud_teamgauge_Red") as Texture2D;		//팀 게이지 레드
		m_texGaugeBlue = AssetBundleMng.LoadAsset(strBundleName, "hud_teamgauge_Blue") as Texture2D;		//팀 게이지 블루
	}

	//------------------------------------------------------------------------------
	//                                 GUI Position
	//-----------------------------------------------------------------------------
	private void ReSetGUIPosition()
	{
		if(m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		
		// Integer division, then centering of the 256-wide bar an eighth of the way down: for
		// 1280x720, x = 640 - 128 = 512 and y = 90 - 16 = 74.
		float xPos = Screen.width / 2 - 128.0f;
		float yPos = Screen.height / 8 - 16.0f;
		m_retMainGroup = new Rect(xPos, yPos, 256.0f, 16.0f);
	}
	private void InitGUIPostion()
	{
		if(m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		
		m_retMainGroup = new Rect(
			352.0f,
			64.0f,
			256.0f,
			16.0f);
	}

	//------------------------------------------------------------------------------
	//                                 Start
	//-----------------------------------------------------------------------------
	IEnumerator Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());

		m_retGauge = new Rect(0.0f, 0.0f, 256.0f, 16.0f);		//팀 게이지
		m_retBlueGaugeGroup = new Rect(0.0f, 0.0f, 256.0f, 16.0f);

		// Set last so that OnGUI never draws with textures or rectangles still unset.
		m_bLoadDone = true;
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

			if(null != m_listRank)
			{
				// Totals are rebuilt from zero every frame, so later changes to the shared list
				// show at once.
				m_iBluePoint = 0;
				m_iRedPoint = 0;

				// List order is the ranking: index 0 scores 12, index i scores 10 - i, and any
				// team other than blue counts for red. For Blue, Red, Blue, Red, blue gets 12 + 8
				// = 20 and red gets 9 + 7 = 16. Entries from index 10 on add nothing or subtract.
				for(int i = 0; i < m_listRank.Count; ++i)
				{
					GamePlayer pPlayer = m_listRank[i] as GamePlayer;
					if(i == 0)
					{
						if(pPlayer.m_eTeam == _TEAM_.TEAM_BLUE)
						{
							m_iBluePoint += 12;
						}
						else
						{
							m_iRedPoint += 12;
						}
					}
					else
					{
						if(pPlayer.m_eTeam == _TEAM_.TEAM_BLUE)
						{
							m_iBluePoint += 10 - i;
						}
						else
						{
							m_iRedPoint += 10 - i;
						}
					}
				}

				// Blue's share of all points, for example 20 / 36 = 0.56.
				float fWidth = (float)m_iBluePoint /(float)(m_iBluePoint + m_iRedPoint);
				SetTeamPoint(fWidth);
			}

			DrawTeamGauge();
		}
	}

	//------------------------------------------------------------------------------
	//                                 HUD - Team Gauge
	//-----------------------------------------------------------------------------
	private void DrawTeamGauge()
	{
		GUI.BeginGroup(m_retMainGroup);

		GUI.DrawTexture(m_retGauge, m_texGaugeBase);
		// Red is drawn at full width, and the blue bar drawn over its left part leaves red visible
		// for the remainder.
		GUI.DrawTexture(m_retGauge, m_texGaugeRed);

		// The nested group clips the 256-wide blue texture to the group's width.
		GUI.BeginGroup(m_retBlueGaugeGroup);
		GUI.DrawTexture(m_retGauge, m_texGaugeBlue);
		GUI.EndGroup();

		GUI.EndGroup();
	}
	/// <summary>
	/// Clamps the share to 0..1 and scales it by the base texture's pixel width rather than the
	/// rectangle width. With a 256-pixel texture, 0.56 gives about 143.
	/// </summary>
	private void SetTeamPoint(float fPoint)
	{
		if (fPoint <= 0) 
		{
			m_retBlueGaugeGroup.width = 0.0f;			
		}
		else if (fPoint >= 1) 
		{
			m_retBlueGaugeGroup.width = m_texGaugeBase.width;
		}
		else
		{
			m_retBlueGaugeGroup.width = m_texGaugeBase.width * fPoint;
		}
	}

	public void SetRankingList(ArrayList list)
	{
		// Stores the caller's list reference, which OnGUI rescores every frame.
		m_listRank = list;
	}

	//------------------------------------------------------------------------------
	//                                 SET
	//-----------------------------------------------------------------------------
	public void SetDraw(bool bDraw)	{ m_bDraw = bDraw; }
}
