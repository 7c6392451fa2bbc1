/*
 * Shows which tech skills fire, in two ways: a timed row of skill icons, and a popup mark with the
 * skill's name. SetSkillIndex is the entry point. It queues a mark in m_arrMarkList and, for timed
 * skills, adds a bar to m_arrSkillBar, which then recenters the ten slot targets. Update slides
 * each bar toward its slot, ticks timed skills and drops expired ones, and removes the front mark
 * after about a second. Start builds the slots and label style before it waits for the icon
 * bundle. OnGUI draws nothing until m_bLoadDone is set by that load.
 */
using UnityEngine;
using System;
using System.Collections;

public class TechMarkGUI : MonoBehaviour
{
	//------------------------------------------------------------------------------
	//                                 위 치
	//------------------------------------------------------------------------------
	private int						m_CurHorizontalRes = 0;
	/// <summary>
	/// Records which layout the rectangles were built for, so switching between ratio and fixed
	/// layouts rebuilds them even when the width stays the same.
	/// </summary>
	private bool					m_bRatioLayout = false;

	private Rect					m_retTechMarkGroup;
	private Rect					m_retTechMarkBase;
	private Rect					m_retTechMarkIcon;
	/// <summary>
	/// Ten target positions for bar icons. The bar at index i slides toward slot i, and
	/// ResetTechSlotPos shifts all slots to center the row.
	/// </summary>
	private Rect[]					m_retTechSlot;
	public Rect						m_retTechVName;

	//------------------------------------------------------------------------------
	//                                 Resources Data
	//------------------------------------------------------------------------------
	private Texture2D[]				m_texTechIcon;
	private Texture2D				m_texTechMarkBase;

	/// <summary>
	/// A struct stored in an ArrayList, so reading an entry gives a copy. Any change has to be
	/// stored back into the list.
	/// </summary>
	struct SkillBar
	{
		public Rect		pos;
		public Skill	skill;
	}
	/// <summary>
	/// One pending popup: the icon index and the display name.
	/// </summary>
	struct SkillMark
	{
		public int		index;
		public string	name;
	}

	private bool					m_bDraw = false;
	private bool					m_bLoadDone = false;
	/// <summary>
	/// How long the front mark has been shown. It resets each time a mark is removed.
	/// </summary>
	private float					m_fViewTime = 0.0f;

	/// <summary>
	/// Horizontal center that the slot row is built and recentered around.
	/// </summary>
	private float					m_fCenterX = 0;
	private GUIStyle				m_StyleTechVName;

	private ArrayList				m_arrSkillBar = new ArrayList();
	private ArrayList				m_arrMarkList = new ArrayList();
	//------------------------------------------------------------------------------
	//                                 Unity Function
	//------------------------------------------------------------------------------
	void Awake()
	{
	}
	void OnDestroy()
	{
		// Assetbundle UnLoad
		AssetBundleMng.DestroyBundle("GUI/Tech.unity3d");
	}

	//------------------------------------------------------------------------------
	//                                 GUI Resources Load
	//------------------------------------------------------------------------------
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Tech.unity3d")); //Assetbundle Load

		string strBundleName = "GUI/Tech";

		//texture Load
		m_texTechIcon = new Texture2D[26];
		m_texTechIcon[0] = AssetBundleMng.LoadAsset(strBundleName, "tech_recycle_n") as Texture2D;						
		m_texTechIcon[1] = AssetBundleMng.LoadAsset(strBundleName, "tech_boomrecycle_n") as Texture2D;
		m_texTechIcon[2] = AssetBundleMng.LoadAsset(strBundleName, "tech_start_n") as Texture2D;
		m_texTechIcon[3] = AssetBundleMng.LoadAsset(strBundleName, "tech_cubeamp_n") as Texture2D;
		m_texTechIcon[4] = AssetBundleMng.LoadAsset(strBundleName, "tech_cubeplus_n") as Texture2D;
		m_texTechIcon[5] = AssetBundleMng.LoadAsset(strBundleName, "tech_extend_n") as Texture2D;
		m_texTechIcon[6] = AssetBundleMng.LoadAsset(strBundleName, "tech_exceed_n") as Texture2D;
		m_texTechIcon[7] = AssetBundleMng.LoadAsset(strBundleName, "tech_overheat_n") as Texture2D;
		m_texTechIcon[8] = AssetBundleMng.LoadAsset(strBundleName, "tech_overheatblock_n") as Texture2D;
		m_texTechIcon[9] = AssetBundleMng.LoadAsset(strBundleName, "tech_cooling_n") as Texture2D;
		m_texTechIcon[10] = AssetBundleMng.LoadAsset(strBundleName, "tech_efficiency_n") as Texture2D ;
		m_texTechIcon[11] = AssetBundleMng.LoadAsset(strBundleName, "tech_hypersteal_n") as Texture2D;
		m_texTechIcon[12] = AssetBundleMng.LoadAsset(strBundleName, "tech_quick_n") as Texture2D;
		m_texTechIcon[13] = AssetBundleMng.LoadAsset(strBundleName, "tech_conversion_n") as Texture2D;
		m_texTechIcon[14] = AssetBundleMng.LoadAsset(strBundleName, "tech_electdecrease_n") as Texture2D;
		m_texTechIcon[15] = AssetBundleMng.LoadAsset(strBundleName, "tech_electblock_n") as Texture2D;
		m_texTechIcon[16] = AssetBundleMng.LoadAsset(strBundleName, "tech_suicideattack_n") as Texture2D;
		m_texTechIcon[17] = AssetBundleMng.LoadAsset(strBundleName, "tech_suicideblock_n") as Texture2D;
		m_texTechIcon[18] = AssetBundleMng.LoadAsset(strBundleName, "tech_elecchange_n") as Texture2D;
		m_texTechIcon[19] = AssetBundleMng.LoadAsset(strBundleName, "tech_friction1_n") as Texture2D;
		m_texTechIcon[20] = AssetBundleMng.LoadAsset(strBundleName, "tech_friction2_n") as Texture2D ;
		m_texTechIcon[21] = AssetBundleMng.LoadAsset(strBundleName, "tech_friction3_n") as Texture2D;
		m_texTechIcon[22] = AssetBundleMng.LoadAsset(strBundleName, "tech_restore_n") as Texture2D ;
		m_texTechIcon[23] = AssetBundleMng.LoadAsset(strBundleName, "tech_comeback_n") as Texture2D;
		m_texTechIcon[24] = AssetBundleMng.LoadAsset(strBundleName, "tech_reckless_n") as Texture2D;
		m_texTechIcon[25] = AssetBundleMng.LoadAsset(strBundleName, "tech_shadow_n") as Texture2D;

		m_texTechMarkBase = AssetBundleMng.LoadAsset(strBundleName, "hud_skill_base") as Texture2D;
		// Set at the end of the coroutine so that OnGUI waits for every texture.
		m_bLoadDone = true;
	}

	//------------------------------------------------------------------------------
	//                                 GUI Position
	//------------------------------------------------------------------------------
	private void ReSetGUIPosition()
	{		
		if(m_bRatioLayout && m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		m_bRatioLayout = true;

		float xPos = Screen.width / 2 - 320;
		float yPos = Screen.height / 2 - 64;

		// Integer division: on a 1280x720 screen the center is 640, the slots start at 640, 704
		// and so on, and the 256x64 mark group lands at (512, 296).
		m_fCenterX = Screen.width / 2;
		// A fresh array starts the row at the center. Bars slide toward these slots until an add
		// or removal recenters them.
		m_retTechSlot = new Rect[10];
		for(int i = 0; i < m_retTechSlot.Length; ++i)
		{
			m_retTechSlot[i] = new Rect(m_fCenterX + i * 64, 0.0f, 64.0f, 64.0f);
		}

		xPos = Screen.width / 2 - 128;
		m_retTechMarkGroup = new Rect(xPos, yPos, 256.0f, 64.0f);
	}

	private void InitGUIPostion()
	{
		if(!m_bRatioLayout && m_CurHorizontalRes == Screen.width) { return; }
		m_CurHorizontalRes = Screen.width;
		m_bRatioLayout = false;

		// For the fixed layout, the center comes from MngGUI's native horizontal resolution.
		m_fCenterX = MngGUI.m_nativeHorizontalRes / 2.0f;
		m_retTechSlot = new Rect[10];
		for(int i = 0; i < m_retTechSlot.Length; ++i)
		{
			m_retTechSlot[i] = new Rect(m_fCenterX + i * 64, 0.0f, 64.0f, 64.0f);
		}

		m_retTechMarkGroup = new Rect(
			352.0f,
			256.0f,
			256.0f,
			64.0f);
	}

	//------------------------------------------------------------------------------
	//                                 Start
	//------------------------------------------------------------------------------
	IEnumerator Start()
	{
		// Runs before the first yield, so m_retTechSlot exists before Update or AddSkillBar index
		// into it.
		InitGUIPostion();
		m_retTechMarkBase = new Rect(0, 0, 256, 64); 
		m_retTechMarkIcon = new Rect(0, 0, 64, 64);
		// The name label sits right of the 64-pixel icon inside the mark group and is 188 wide.
		m_retTechVName = new Rect(66, 0, 64 + 124, 64);

		m_StyleTechVName = new GUIStyle();
		m_StyleTechVName.normal.textColor = Color.white;
		m_StyleTechVName.font = MngGUI.GetFont(30);
		m_StyleTechVName.wordWrap = true;
		m_StyleTechVName.alignment = TextAnchor.MiddleCenter;
		yield return StartCoroutine(GUIResourcesLoad());		
	}

	//------------------------------------------------------------------------------
	//                                 Update
	//------------------------------------------------------------------------------
	void Update()
	{
		//Skill Control
		if(null != m_arrSkillBar && null != m_arrMarkList)
		{
			// Sliding runs only while the bar count fits within the ten slots.
			if(m_arrSkillBar.Count > 0 && m_arrSkillBar.Count <= 10)
			{
				for(int i = 0; i < m_arrSkillBar.Count; ++i)
				{
					SkillBar tempSkill = (SkillBar)m_arrSkillBar[i];
					if(tempSkill.pos.x != m_retTechSlot[i].x || tempSkill.pos.y != m_retTechSlot[i].y)
					{
						float xPos, yPos;
						xPos = tempSkill.pos.x - m_retTechSlot[i].x;
						yPos = tempSkill.pos.y - m_retTechSlot[i].y;

						// Each axis moves 10 units per frame and snaps to the slot once it is
						// within 10. From x 700 toward slot 672 it goes 690, then 680, then 672.
						if(xPos <= 10.0f && xPos >= -10.0f)
						{
							tempSkill.pos.x = m_retTechSlot[i].x;
						}
						else
						{
							if(tempSkill.pos.x > m_retTechSlot[i].x)
								tempSkill.pos.x -= 10.0f;
							else
								tempSkill.pos.x += 10.0f;
						}

						if(yPos <= 10.0f && yPos >= -10.0f)
						{
							tempSkill.pos.y = m_retTechSlot[i].y;
						}
						else
						{
							if(tempSkill.pos.y > m_retTechSlot[i].y)
								tempSkill.pos.y -= 10.0f;
							else
								tempSkill.pos.y += 10.0f;
						}

						// Writes the moved copy back; without this line the movement would be
						// lost.
						m_arrSkillBar[i] = tempSkill;
					}
				}
			}

			for(int i = 0; i < m_arrSkillBar.Count; ++i)
			{
				SkillBar tempBar = (SkillBar)m_arrSkillBar[i];
				// Timed skills tick here. When UpdateTime returns false, the bar is removed and
				// the remaining slots recenter.
				if(tempBar.skill.GetSkillType() == ESKILL_USE_TYPE.USETYPE_TIME)
				{
					bool bChk = tempBar.skill.UpdateTime();
					if(!bChk)
					{
						m_arrSkillBar.RemoveAt(i);
						ResetTechSlotPos();
					}
				}
			}

			// Each front mark stays for just over one second of frame time, then the next mark
			// starts with a fresh timer.
			if(0 != m_arrMarkList.Count)
			{
				m_fViewTime += Time.deltaTime;
				if(m_fViewTime  > 1.0f)
				{
					ClearSkill(0);
					m_fViewTime = 0.0f;
				}
			}
		}
	}

	void OnGUI()
	{
		if(false == m_bLoadDone) { return; }

		if(true == m_bDraw)
		{
			// The layout is picked every frame. Both position methods return early unless the
			// width or the layout mode changed.
			if(MngGUI.GUIRatio())
			{
				ReSetGUIPosition();
			}
			else
			{
				InitGUIPostion();
			}

			DrawTechBar();
			DrawTechMark();
		}
	}

	//------------------------------------------------------------------------------
	//                                 Skill Bar
	//------------------------------------------------------------------------------
	private void DrawTechBar()
	{
		if(0 < m_arrSkillBar.Count)
		{
			for(int i = 0; i < m_arrSkillBar.Count; ++i)
			{
				SkillBar pBar = (SkillBar)m_arrSkillBar[i];
				// Both use types draw the same icon at the bar's animated position, and other
				// types draw nothing. AddSkillBar only adds timed skills.
				switch(pBar.skill.GetSkillType())
				{
					case ESKILL_USE_TYPE.USETYPE_CONTINUE:
						GUI.DrawTexture(pBar.pos, m_texTechIcon[pBar.skill.GetSkillIndex()]);
						break;
					case ESKILL_USE_TYPE.USETYPE_TIME:
						GUI.DrawTexture(pBar.pos, m_texTechIcon[pBar.skill.GetSkillIndex()]);
						break;
				}
			}
		}
	}

	//------------------------------------------------------------------------------
	//                                 Skill Mark
	//------------------------------------------------------------------------------
	private void DrawTechMark()
	{
		if(0 < m_arrMarkList.Count)
		{
			// Only the front of the queue is drawn, and Update removes it once its time is up.
			SkillMark pMark = (SkillMark)m_arrMarkList[0];

			GUI.BeginGroup(m_retTechMarkGroup);
			
			GUI.DrawTexture(m_retTechMarkBase, m_texTechMarkBase);
			GUI.DrawTexture(m_retTechMarkIcon, m_texTechIcon[pMark.index]);
			GUI.Label(m_retTechVName, pMark.name, m_StyleTechVName);
			
			GUI.EndGroup();
		}
	}

	//------------------------------------------------------------------------------
	//                                 Skill Bar & Mark Control
	//------------------------------------------------------------------------------
	private void ResetTechSlotPos()
	{
		if(null != m_arrSkillBar && null != m_retTechSlot && 0 < m_arrSkillBar.Count)
		{
			// Centers a row of Count icons on m_fCenterX. With center 640 and three bars, start =
			// 640 - 96 = 544, so the slots are 544, 608 and 672. All ten slots shift, so a later
			// bar starts from the matching place.
			float fStartPos = m_fCenterX - (m_arrSkillBar.Count * 64 / 2);
			for(int i = 0; i < m_retTechSlot.Length; ++i)
			{
				m_retTechSlot[i].x = fStartPos + i * 64;
			}
		}
	}

	private void AddSkillBar(int iIndex)
	{
		Skill pSkill = DataMng.GetTechTreeMng().GetCurTechActiveSkill((uint)iIndex);
		// Only timed skills get a bar, and never more than ten.
		if(pSkill.GetSkillType() == ESKILL_USE_TYPE.USETYPE_TIME && m_arrSkillBar.Count < 10)
		{
			SkillBar pBar = new SkillBar();
			// The new bar starts at the slot for its index before recentering, then slides in
			// Update to the recentered slot.
			pBar.pos = new Rect(m_retTechSlot[m_arrSkillBar.Count].x, 0.0f, 64.0f, 64.0f);
			pBar.skill = pSkill;

			m_arrSkillBar.Add(pBar);
			ResetTechSlotPos();
		}
	}
	private void AddSkill(int iIndex)
	{
		SkillMark pMark = new SkillMark();
		pMark.index = iIndex;
		pMark.name = TechTreeMng.GetSkillName((uint)iIndex);

		m_arrMarkList.Add(pMark);
	}
	private void ClearSkill(int iIndex)
	{
		// Update calls this with 0, and only while the list is not empty.
		if(m_arrMarkList.Count >= iIndex)
		{
			m_arrMarkList.RemoveAt(iIndex);
		}
	}

	//------------------------------------------------------------------------------
	//                                 Set
	//------------------------------------------------------------------------------
	public void SetSkillIndex(int iIndex)
	{
		// Indices outside the icon array are ignored, so a valid index is one that both the popup
		// and the bar can draw.
		if(iIndex >= 0 && iIndex < m_texTechIcon.Length)
		{
			AddSkill(iIndex);
			AddSkillBar(iIndex);
		}
	}
	public void SetDraw(bool bDraw)	{ m_bDraw = bDraw; }
}
