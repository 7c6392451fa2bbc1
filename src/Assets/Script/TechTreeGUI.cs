/*
 * Shows a full-screen tech tree menu for the current car using Unity's immediate-mode GUI. A
 * coroutine first loads textures and styles from asset bundles. After that, each OnGUI pass draws
 * the background, the technical point counters, a scrollable grid of skill icons joined by chain
 * lines, and a skill info panel that slides up when an icon is clicked. SetDrawTechTree(true) runs
 * ReSetTechTree, which reads the points, picks each skill's icon texture and sizes the scroll
 * content. Update animates the panel, and CheckSlide turns drags, slides and the mouse wheel into
 * grid scrolling while keeping the grid offset and the scrollbar thumb in sync.
 */
using UnityEngine;
using System.Collections;

public class TechTreeGUI : MonoBehaviour {
	/// <summary>
	/// Screen width the layout was last built for; it starts at 0, so the first drawn frame always
	/// builds the layout, and it is rebuilt only when the width changes.
	/// </summary>
	private int							m_CurHorizontalRes;
	private bool						m_bDraw;
	/// <summary>
	/// Set only at the end of Start; OnGUI draws nothing before then because the textures and
	/// styles are still unassigned.
	/// </summary>
	private bool						m_bLoadDone;
	private int							m_iWindowID;
	/// <summary>
	/// One rect per 8 pixels of height, each a 4-pixel strip, tiled with the base pattern texture
	/// to make stripes.
	/// </summary>
	public	Rect[]						m_retBasePattern;
	public	Rect						m_retBack;
	public	Rect						m_retMainGroup;
	public	Rect						m_retBackButton;
	public	Rect						m_retExtraTP;
	public	Rect						m_retUsedTP;
	public	Rect						m_retPerTp;
	public	Rect						m_retTechName;
	public	Rect						m_retCarName;

	/// <summary>
	/// Outer panel of the grid. Group1 inside it is the visible 840x435 clip area, and Group2 is
	/// the scrolled content, whose y goes negative as the user scrolls and whose height
	/// ReSetTechTree sets.
	/// </summary>
	public	Rect						m_retPlaneGroup;
	public	Rect						m_retPlaneGroup1;
	public	Rect						m_retPlaneGroup2;
	public	Rect						m_retPlaneBase;
	public	Rect						m_retTechiconBase;
	public	Rect						m_retSkillButton;
	public	Rect						m_retPlaneSkillInfoGroup;
	public	Rect						m_retPlaneSkillInfoBase;
	public	Rect						m_retSkillInfoGroup;
	public	Rect						m_retSKillPointText;
	public	Rect						m_retSkillAdd;
	public	Rect						m_retSkillInfoExit;
	public	Rect						m_retSkillInfoName1;
	public	Rect						m_retSkillInfoNameMax;
	public	Rect						m_retSkillStep1;
	public	Rect						m_retSkillStep2;
	public	Rect						m_retSkillStepMax;
	public	Rect						m_retSkillInfoMaxMsg;
	public	Rect						m_retSkillInfoCurMsg;
	public	Rect						m_retSkillInfoNextMsg;

	/// <summary>
	/// Scrollbar track and thumb, in panel coordinates; they are drawn only on the PC platform
	/// type.
	/// </summary>
	public	Rect						m_retAchiveScroll_base;
	public	Rect						m_retAchiveScroll_h;

	private Texture2D					m_texBack;
	private Texture2D					m_texBasePattern;
	private	Texture2D					m_texTechTree;
	/// <summary>
	/// Every asset from the car-name bundle; m_iCarNameIndex picks the one drawn in the header.
	/// </summary>
	private Object[]					m_texCarName;
	
	private Texture2D					m_texPlaneBase;
	private Texture2D					m_texTechiconBase;
	private Texture2D					m_texTechPoint;
	private Texture2D					m_texTechLine;
	private Texture2D					m_texTechActiveLine;
	private Texture2D					m_texSkillInfoBase;
	
	private Texture2D					m_texAchiveScroll_base;
	private Texture2D					m_texAchiveScroll_h;

	private GUIStyle					m_StyleBackButton;
	private GUIStyle					m_StyleText;
	private GUIStyle[]					m_StyleSkill;
	private GUIStyle					m_StyleAddButton;
	private GUIStyle					m_StyleExitButton;
	private GUIStyle					m_StyleSkillName;

	/// <summary>
	/// The four icon variants of one skill, stored by skill index; GUIResourcesLoad decides which
	/// file suffix goes into which slot.
	/// </summary>
	public struct TechState{
		public Texture2D[]				StateTexture;
	}

	private TechState[]					m_TechState;
	
	public 	GUIStyle					m_StyleSkillMng;

	private Skill						m_SelectedSkill;

	/// <summary>
	/// NONE means the info panel is parked off-screen and UP means it is parked open; MOVEUP and
	/// MOVEDOWN are the sliding states that Update advances.
	/// </summary>
	public	enum SkillMoveType{
		NONE = 0,
		UP,
		MOVEUP,
		MOVEDOWN
	}

	/// <summary>
	/// Duration in seconds of one full slide of the info panel.
	/// </summary>
	private float						m_fSpeed = 0.3f;
	private int							m_iCarNameIndex;
	private int							m_iExtraTp;
	private int							m_iUsedTp;
	/// <summary>
	/// Share of spent points as a percentage, truncated to two decimals.
	/// </summary>
	private float						m_fPerTp;
	
	/// <summary>
	/// Y of the info panel when fully open and when fully hidden; both are set by the layout
	/// methods.
	/// </summary>
	private float						m_fSkillOpenPosY;
	private float						m_fSkillClosePosY;
	private SkillMoveType				m_eSkillMoveType;
	private float						m_fSkillInfoTime;

	private TechTreeMng					m_pTechTreeMng;

	/// <summary>
	/// Y where the current press began; 0 doubles as "no press in progress" and is reset on
	/// MouseUp.
	/// </summary>
	private float						m_fSliderStartPos;
	private float						m_fSliderCurPos;

	/// <summary>
	/// Set once a point-add request is sent and cleared only in ReSetTechTree, so only one request
	/// can be outstanding at a time.
	/// </summary>
	private bool						m_bWaitAddSkillPoint;

	/// <summary>
	/// How far the thumb can travel: 435 track minus 100 thumb gives 335.
	/// </summary>
	private float						m_fScrollMaxSize;


	void Awake()
	{
	}

	/// <summary>
	/// Releases the same six bundles that GUIResourcesLoad loads.
	/// </summary>
	void OnDestroy(){
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Tech.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Achievement.unity3d");
		AssetBundleMng.DestroyBundle("GUI/CarName.unity3d");
	}

	/// <summary>
	/// Loads the bundles one after another, each yield waiting for the previous load, and then
	/// fetches assets by bundle path without the file extension.
	/// </summary>
	IEnumerator GUIResourcesLoad(){
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Tech.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Achievement.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/CarName.unity3d"));

		m_texBack = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/greybase") as Texture2D;
		m_texBasePattern = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/basepattern") as Texture2D;
		m_texTechTree = AssetBundleMng.LoadAsset("GUI/Common", "MenuName/menu_tech_n") as Texture2D;

		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

		m_texCarName = AssetBundleMng.LoadAllAsset("GUI/CarName");
		
		m_texPlaneBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;

		m_texTechiconBase = AssetBundleMng.LoadAsset("GUI/Garage", "techicon_base") as Texture2D;
		m_texTechPoint = AssetBundleMng.LoadAsset("GUI/Garage", "tech_point") as Texture2D;
		m_texTechLine = AssetBundleMng.LoadAsset("GUI/Garage", "techline_n") as Texture2D;
		m_texTechActiveLine = AssetBundleMng.LoadAsset("GUI/Garage", "techline_h") as Texture2D;

		// One icon set and one button style per basic skill, so the index from Skill.GetSkillIndex
		// addresses both arrays; when the count is 0, both arrays stay null.
		int SkillCount = TechTreeMng.GetBasicSkillMng().GetCount();

		if (SkillCount > 0 ){
			m_TechState = new TechState[SkillCount];
			m_StyleSkill = new GUIStyle[SkillCount];
			for (int i = 0; i < m_TechState.Length; i++){
				string IconName = TechTreeMng.GetBasicSkillMng().GetSkill((uint)i).IconName;
				m_TechState[i].StateTexture = new Texture2D[4];
				
				m_TechState[i].StateTexture[0] = AssetBundleMng.LoadAsset("GUI/Tech", "tech_" + IconName + "_c") as Texture2D;
				m_TechState[i].StateTexture[1] = AssetBundleMng.LoadAsset("GUI/Tech", "tech_" + IconName + "_f") as Texture2D;
				m_TechState[i].StateTexture[2] = AssetBundleMng.LoadAsset("GUI/Tech", "tech_" + IconName + "_n") as Texture2D;
				m_TechState[i].StateTexture[3] = AssetBundleMng.LoadAsset("GUI/Tech", "tech_" + IconName + "_x") as Texture2D;
				
				m_StyleSkill[i] = new GUIStyle();
				m_StyleSkill[i].normal.background = m_TechState[i].StateTexture[2];			//오프일때
				m_StyleSkill[i].active.background = m_TechState[i].StateTexture[0];			//On상태일때
			}
		}

		m_texSkillInfoBase = AssetBundleMng.LoadAsset("GUI/Garage", "techex_base") as Texture2D;

		m_StyleAddButton = new GUIStyle();
		m_StyleAddButton.normal.background = AssetBundleMng.LoadAsset("GUI/Garage", "techex_plus_n") as Texture2D;
		m_StyleAddButton.active.background = AssetBundleMng.LoadAsset("GUI/Garage", "techex_plus_c") as Texture2D;

		m_StyleExitButton = new GUIStyle();
		m_StyleExitButton.normal.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_n") as Texture2D;
		m_StyleExitButton.active.background = AssetBundleMng.LoadAsset("GUI/Garage", "techwin_closed_c") as Texture2D;

		m_StyleText = new GUIStyle();
		m_StyleText.normal.textColor = Color.white;
		m_StyleText.font = MngGUI.GetFont(30);
		m_StyleText.alignment = TextAnchor.MiddleRight;

		m_StyleSkillName = new GUIStyle();
		m_StyleSkillName.normal.textColor = Color.white;
		m_StyleSkillName.font = MngGUI.GetFont(30);
		m_StyleSkillName.alignment = TextAnchor.MiddleLeft;
	
		m_StyleSkillMng = new GUIStyle();
		m_StyleSkillMng.normal.textColor = Color.white;
		m_StyleSkillMng.font = MngGUI.GetFont(24);
		m_StyleSkillMng.wordWrap = true;
		m_StyleSkillMng.alignment = TextAnchor.UpperLeft;

		m_texAchiveScroll_base = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_scroll_base") as Texture2D;
		m_texAchiveScroll_h = AssetBundleMng.LoadAsset("GUI/Achievement", "achive_scroll_h") as Texture2D;
	}

	/// <summary>
	/// Layout in real screen pixels, used when MngGUI.GUIRatio() is true. For example, a height of
	/// 720 gives 90 stripes at y 0, 8, …, 712, and the grid panel sits at (width/2 − 425, 124).
	/// </summary>
	void ReSetGUIPosition()
	{
		if (m_CurHorizontalRes != Screen.width){
			m_CurHorizontalRes = Screen.width;
			
			m_retBasePattern = null;
			m_retBasePattern = new Rect[Screen.height / 8];
			
			for ( int iCntH= 0; iCntH < Screen.height / 8; iCntH ++ ){
				m_retBasePattern[iCntH] = new Rect(0, 8 * iCntH, Screen.width, 4);
			}
			
			m_retBack = new Rect(0, 0, Screen.width, Screen.height);
			m_retMainGroup = new Rect(0, 0, Screen.width, Screen.height);
			
			m_retTechName = new Rect(Screen.width / 2 - 210, 30, 512, 64);
			m_retCarName = new Rect(Screen.width / 2 + 60, 41, 128, 32);
			m_retExtraTP = new Rect(Screen.width - 600, 0, 256, 32);
			m_retUsedTP = new Rect(Screen.width - 390, 0, 256, 32);
			m_retPerTp = new Rect(Screen.width - 270, 0, 256, 32);
			
			m_retPlaneGroup = new Rect(Screen.width / 2 - 425, Screen.height / 2 - 236, 1024, 512);
			m_retPlaneSkillInfoGroup = new Rect(Screen.width / 2 - 435, Screen.height, 1024, 512);
			
			// A layout rebuild also parks the info panel at its closed position with no motion, so
			// a width change closes any open panel.
			m_fSkillOpenPosY = m_retPlaneGroup.y;
			m_fSkillClosePosY = Screen.height;
			SetSkillInfoMove(SkillMoveType.NONE);
		}
	}

	/// <summary>
	/// Same layout as ReSetGUIPosition, but its coordinates come from MngGUI's native resolution
	/// instead of Screen; the rebuild check still compares against Screen.width.
	/// </summary>
	void InitGUIPostion(){
		if (m_CurHorizontalRes != Screen.width){
			m_CurHorizontalRes = Screen.width;
			
			m_retBasePattern = null;
			m_retBasePattern = new Rect[(int)(MngGUI.m_nativeVerticalRes / 8)];
			
			for ( int iCntH= 0; iCntH < MngGUI.m_nativeVerticalRes / 8; iCntH ++ ){
				m_retBasePattern[iCntH] = new Rect(0, 8 * iCntH, MngGUI.m_nativeHorizontalRes, 4);
			}
			
			m_retBack = new Rect(0, 0, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);
			m_retMainGroup = new Rect(0, 0,MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);
			
			m_retTechName = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 210, 30, 512, 64);
			m_retCarName = new Rect(MngGUI.m_nativeHorizontalRes / 2 + 60, 41, 128, 32);
			m_retExtraTP = new Rect(MngGUI.m_nativeHorizontalRes - 580, 0, 256, 32);
			m_retUsedTP = new Rect(MngGUI.m_nativeHorizontalRes - 390, 0, 256, 32);
			m_retPerTp = new Rect(MngGUI.m_nativeHorizontalRes - 270, 0, 256, 32);
			
			m_retPlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 425, MngGUI.m_nativeVerticalRes / 2 - 236, 1024, 512);
			m_retPlaneSkillInfoGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 435, MngGUI.m_nativeVerticalRes, 1024, 512);
			
			m_fSkillOpenPosY = m_retPlaneGroup.y;
			m_fSkillClosePosY = MngGUI.m_nativeVerticalRes;
			SetSkillInfoMove(SkillMoveType.NONE);
		}
	}

	/// <summary>
	/// Runs as a coroutine so every rect below is assigned only after the resources have loaded;
	/// the rects are local to the panel groups and do not depend on resolution.
	/// </summary>
	IEnumerator Start(){

		yield return StartCoroutine(GUIResourcesLoad());
		
		m_iWindowID			= gameObject.GetInstanceID();
		
		m_retBackButton		= new Rect(0, 0, 128, 64);
		
		m_retPlaneBase		= new Rect(0, 0, 1024, 512);
		m_retPlaneGroup1	= new Rect(30, 35, 840, 435);
		m_retPlaneGroup2	= new Rect(0, 0, 840, 1400);
		m_retTechiconBase	= new Rect(0, 0, 128, 128);
		m_retSkillButton	= new Rect(3, -10, 122, 123);
		
		m_retPlaneSkillInfoBase	= new Rect(0, 0, 1024, 512);
		m_retSkillInfoExit		= new Rect(770, 40, 64, 64);
		
		m_retSkillInfoGroup		= new Rect(100, 120, 128, 128);
		
		m_retSKillPointText		= new Rect(74, 290, 128, 32);
		
		m_retSkillAdd			= new Rect(135, 370, 64, 64);
		
		m_retSkillInfoName1		= new Rect(320, 100, 400, 32);
		m_retSkillInfoNameMax	= new Rect(320, 180, 400, 32);
		
		m_retSkillStep1			= new Rect(670, 100, 128, 32);
		m_retSkillStep2			= new Rect(670, 290, 175, 32);
		m_retSkillStepMax		= new Rect(670, 180, 128, 32);
		
		m_retSkillInfoMaxMsg	= new Rect(320, 220, 480, 150);
		m_retSkillInfoCurMsg	= new Rect(320, 140, 480, 150);
		m_retSkillInfoNextMsg	= new Rect(320, 330, 480, 150);
		
		m_retAchiveScroll_base	= new Rect(800, 35, 16, 435);
		m_retAchiveScroll_h		= new Rect(800, 35, 16, 100);
		
		m_fScrollMaxSize		= m_retAchiveScroll_base.height - m_retAchiveScroll_h.height;
		
		m_pTechTreeMng			= DataMng.GetTechTreeMng();

		// Set last so that OnGUI never sees a half-initialised state.
		m_bLoadDone				= true;
	}
	
	/// <summary>
	/// Moves the info panel linearly between the closed and open Y over m_fSpeed seconds. With open
	/// 124 and closed 720 (distance 596), MOVEUP at t = 0.15 gives 124 + 596 − 298 = 422. Once past
	/// the target, the panel clamps, the timer resets and the state becomes UP or NONE.
	/// </summary>
	void Update()
	{
		if (m_eSkillMoveType != SkillMoveType.NONE){
			if (m_eSkillMoveType == SkillMoveType.MOVEUP){
				m_fSkillInfoTime += Time.deltaTime;
				if (m_fSkillInfoTime != 0){
					// The distance minus its elapsed fraction, so y starts at the closed position
					// and falls toward the open one.
					m_retPlaneSkillInfoGroup.y = m_fSkillOpenPosY + ((m_fSkillClosePosY - m_fSkillOpenPosY) - (m_fSkillClosePosY - m_fSkillOpenPosY) * (m_fSkillInfoTime / m_fSpeed));
				}
				if (m_retPlaneSkillInfoGroup.y <= m_fSkillOpenPosY){
					m_fSkillInfoTime = 0;
					m_retPlaneSkillInfoGroup.y = m_fSkillOpenPosY;
					SetSkillInfoMove(SkillMoveType.UP);
				}
			}
			else if (m_eSkillMoveType == SkillMoveType.MOVEDOWN){
				m_fSkillInfoTime += Time.deltaTime;
				if (m_fSkillInfoTime != 0){
					// MOVEDOWN starts from the open position and grows toward the closed one.
					m_retPlaneSkillInfoGroup.y = m_fSkillOpenPosY + (m_fSkillClosePosY - m_fSkillOpenPosY) * (m_fSkillInfoTime / m_fSpeed);
				}
				if (m_retPlaneSkillInfoGroup.y >= m_fSkillClosePosY){
					m_fSkillInfoTime = 0;
					m_retPlaneSkillInfoGroup.y = m_fSkillClosePosY;
					SetSkillInfoMove(SkillMoveType.NONE);
				}
			}
		}
	}

	void SetSkillInfoMove(SkillMoveType eType){
		m_eSkillMoveType = eType;
	}
	
	/// <summary>
	/// Chooses the layout mode on every GUI event, then draws a single window the size of the main
	/// group; the empty style gives the window no frame.
	/// </summary>
	void OnGUI()
	{
		if (!m_bLoadDone) {
			return;
		}
		if (m_bDraw){
			if (MngGUI.GUIRatio()){
				ReSetGUIPosition();
			}else{
				InitGUIPostion();
			}
			
			GUI.Window(m_iWindowID, m_retMainGroup, DrawTechTree, string.Empty, new GUIStyle());
		}
	}
	
	/// <summary>
	/// Window callback. Everything inside it is drawn in window coordinates, and drawing order
	/// decides which control sees an event first.
	/// </summary>
	void DrawTechTree(int windowID)
	{	
		GUI.DrawTexture(m_retBack, m_texBack);
		
		for (int iCntH = 0; iCntH < m_retBasePattern.Length; iCntH++){
			GUI.DrawTexture(m_retBasePattern[iCntH], m_texBasePattern);
		}
		
		if (GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton)){
			SoundGUI.PlayEffect("ButtonClick_Back");
			SetDrawTechTree(false);
		}
		
		GUI.DrawTexture(m_retTechName, m_texTechTree);
		GUI.DrawTexture(m_retCarName, m_texCarName[m_iCarNameIndex] as Texture2D);
		
		GUI.Label(m_retExtraTP, "Extra TP  " + m_iExtraTp.ToString(), m_StyleText);
		GUI.Label(m_retUsedTP, "Used TP  " + m_iUsedTp.ToString(), m_StyleText);
		GUI.Label(m_retPerTp, m_fPerTp.ToString() + "%", m_StyleText);

		// The grid is disabled while the panel is open or moving, so grid clicks cannot change the
		// selection then; controls are re-enabled before the panel is drawn.
		if (m_eSkillMoveType != SkillMoveType.NONE){
			GUI.enabled = false;
		}
		DrawPlane();
		GUI.enabled = true;
		DrawSkillInfo();

		// Invisible button covering the whole window, drawn last, so it only receives clicks that
		// no earlier control in this window took.
		GUI.Button(m_retMainGroup, string.Empty, new GUIStyle());
	}
	
	/// <summary>
	/// Calls CheckSlide before any grid button handles the event, so a MouseUp that ends a drag is
	/// flagged and does not also select a skill.
	/// </summary>
	void DrawPlane(){
		// Check the mouse dragging
		bool bSliding = CheckSlide();
		
		GUI.BeginGroup(m_retPlaneGroup);
		GUI.DrawTexture(m_retPlaneBase, m_texPlaneBase);
		
		// Scrollbar drawn only on PC; on mobile the content is dragged directly.
		if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC){
			GUI.DrawTexture(m_retAchiveScroll_base, m_texAchiveScroll_base);
			GUI.DrawTexture(m_retAchiveScroll_h, m_texAchiveScroll_h);
		}
		
		GUI.BeginGroup(m_retPlaneGroup1);
		GUI.BeginGroup(m_retPlaneGroup2);
		
		if (m_pTechTreeMng != null){
			TechTree techTree = m_pTechTreeMng.GetTechTree(DataMng.m_UserInfo.uiCarID);
			if (techTree != null){
				Vector2 beforePos = new Vector2();
				
				// A 4 x 20 grid where row sets x and col sets y: a cell sits at (30 + row*200, 20
				// + col*200), so row 1, col 2 lands at (230, 420) inside the scrolled content.
				for (int row = 0; row < 4; row++){
					for (int col = 0; col < 20; col++){
						Skill curSkill = techTree.GetSkill(row, col);
						
						// Empty slots draw nothing and leave beforePos unchanged.
						if (!curSkill.IsEmpty()){
							if (curSkill.IsActive()){
								Rect curRect = new Rect(30 + row * 200, 20 + col * 200, 128, 128);
								GUI.BeginGroup(curRect);
								GUI.DrawTexture(m_retTechiconBase, m_texTechiconBase);
								// A click selects the skill and starts the panel sliding up,
								// unless the event belongs to a drag.
								if (GUI.Button(m_retSkillButton, string.Empty, m_StyleSkill[curSkill.GetSkillIndex()])){
									if (!bSliding){
										m_SelectedSkill = curSkill;
										SetSkillInfoMove(SkillMoveType.MOVEUP);
										SoundGUI.PlayEffect("ButtonClick");
									}
								}
								
								// One pip per point, 21 px apart: five points put pips at x 14,
								// 35, 56, 77 and 98.
								int cnt = curSkill.GetSkillPoint();
								for (int i = 0; i < cnt; i++){
									GUI.DrawTexture(new Rect(14 + i * 21, 108, 16, 16), m_texTechPoint);
								}
								GUI.EndGroup();
								
								switch (curSkill.GetConditionType()){
								case Skill_Condition.ConditionType.Condition_Start:
									beforePos = new Vector2(curRect.x + 64, curRect.y + 129);
									break;
									
								case Skill_Condition.ConditionType.Condition_Middle:
									GUI.DrawTexture(new Rect(beforePos.x - 4, beforePos.y , 8, (curRect.y - beforePos.y - 1)), m_texTechActiveLine);
									beforePos = new Vector2(curRect.x + 64, curRect.y + 129);
									break;
									
								case Skill_Condition.ConditionType.Condition_End:
									GUI.DrawTexture(new Rect(beforePos.x - 4, beforePos.y , 8, (curRect.y - beforePos.y - 1)), m_texTechActiveLine);
									break;
								}
							}
							else{
								Rect curRect = new Rect(30 + row * 200, 20 + col * 200, 128, 128);
								GUI.BeginGroup(curRect);
								GUI.DrawTexture(m_retTechiconBase, m_texTechiconBase);
								if (GUI.Button(m_retSkillButton, string.Empty, m_StyleSkill[curSkill.GetSkillIndex()])){
									if (!bSliding){
										m_SelectedSkill = curSkill;
										SetSkillInfoMove(SkillMoveType.MOVEUP);
										SoundGUI.PlayEffect("ButtonClick");
									}
								}
								GUI.EndGroup();
								switch (curSkill.GetConditionType()){
								case Skill_Condition.ConditionType.Condition_Start:
									beforePos = new Vector2(curRect.x + 64, curRect.y + 129);
									break;
									
								case Skill_Condition.ConditionType.Condition_Middle:
									GUI.DrawTexture(new Rect(beforePos.x - 4, beforePos.y , 8, (curRect.y - beforePos.y - 1)), m_texTechLine);
									beforePos = new Vector2(curRect.x + 64, curRect.y + 129);
									break;
									
								case Skill_Condition.ConditionType.Condition_End:
									GUI.DrawTexture(new Rect(beforePos.x - 4, beforePos.y , 8, (curRect.y - beforePos.y - 1)), m_texTechLine);
									break;
								}
							}
						
						}
						
					}
				}
			}
		}
		GUI.EndGroup();
		GUI.EndGroup();
		GUI.EndGroup();
	}
	/// <summary>
	/// Drawn every frame, even when closed; its group y keeps it off-screen except while it slides
	/// or stays open.
	/// </summary>
	void DrawSkillInfo(){
		GUI.BeginGroup(m_retPlaneSkillInfoGroup);
		GUI.DrawTexture(m_retPlaneSkillInfoBase, m_texSkillInfoBase);

		if (GUI.Button(m_retSkillInfoExit, string.Empty, m_StyleExitButton)){
			SetSkillInfoMove(SkillMoveType.MOVEDOWN);
			SoundGUI.PlayEffect("ButtonClick");
		}
		
		if (m_SelectedSkill != null){
			GUI.BeginGroup(m_retSkillInfoGroup);
			GUI.DrawTexture(m_retTechiconBase, m_texTechiconBase);
			// Uses the style's current normal background, so the panel shows whichever state
			// texture ReSetTechTree last picked.
			GUI.DrawTexture(m_retSkillButton, m_StyleSkill[m_SelectedSkill.GetSkillIndex()].normal.background);
			
			int cnt = m_SelectedSkill.GetSkillPoint();
			for (int i = 0; i < cnt; i++){
				GUI.DrawTexture(new Rect(14 + i * 21, 108, 16, 16), m_texTechPoint);
			}
			
			GUI.EndGroup();
			GUI.Label(m_retSKillPointText, cnt.ToString() + " / 5", m_StyleText);
			// A request is sent only for an active skill below 5 points with no request pending.
			// It asks for 1 point at the skill's row and column, and the new count appears only
			// after ReSetTechTree reloads the data. The click sound plays in every case.
			if (GUI.Button(m_retSkillAdd, string.Empty, m_StyleAddButton)){
				if (m_SelectedSkill.IsActive()){
					if (cnt < 5){
						if (!m_bWaitAddSkillPoint){
							m_pTechTreeMng.GetTechTree(DataMng.m_UserInfo.uiCarID).AskForAddSkillPoint(m_SelectedSkill.m_Row, m_SelectedSkill.m_Col, 1);
							m_bWaitAddSkillPoint = true;					
						}
					}
				}
				SoundGUI.PlayEffect("ButtonClick");
			}
			// Three layouts. At 5 or more points it shows the name, "[ 5 LV ]" and that level's
			// tooltip. An active skill below 5 shows the current tooltip, a level label only when
			// points are nonzero, and the next level's tooltip. An inactive skill shows the
			// level-0 tooltip followed by its activation condition.
			if (m_SelectedSkill.IsActive()){
				if (cnt >= 5){
					GUI.Label(m_retSkillInfoNameMax, "[ " + TechTreeMng.GetSkillName((uint)m_SelectedSkill.GetSkillIndex()) + " ]", m_StyleSkillName);
					
					GUI.Label(m_retSkillStepMax, "[ 5 LV ]", m_StyleSkillName);
					GUI.Label(m_retSkillInfoMaxMsg, TechTreeMng.GetBasicSkillMng().GetToolTipMsg((uint)m_SelectedSkill.GetSkillIndex(), cnt), m_StyleSkillMng);
					
					
				}else{
					GUI.Label(m_retSkillInfoName1, "[" + TechTreeMng.GetSkillName((uint)m_SelectedSkill.GetSkillIndex()) + "]", m_StyleSkillName);
					if (cnt != 0){
						GUI.Label(m_retSkillStep1, "[ " + cnt.ToString() + " LV ]", m_StyleSkillName);
					}
					GUI.Label(m_retSkillInfoCurMsg, TechTreeMng.GetBasicSkillMng().GetToolTipMsg((uint)m_SelectedSkill.GetSkillIndex(), cnt), m_StyleSkillMng);
					GUI.Label(m_retSkillStep2, "[ Next ]", m_StyleSkillName);
					GUI.Label(m_retSkillInfoNextMsg, TechTreeMng.GetBasicSkillMng().GetToolTipMsg((uint)m_SelectedSkill.GetSkillIndex(), cnt + 1), m_StyleSkillMng);
				}
			}else{
				GUI.Label(m_retSkillInfoNameMax, "[" + TechTreeMng.GetSkillName((uint)m_SelectedSkill.GetSkillIndex()) + "]", m_StyleSkillName);
				GUI.Label(m_retSkillInfoMaxMsg, TechTreeMng.GetBasicSkillMng().GetToolTipMsg((uint)m_SelectedSkill.GetSkillIndex(), 0) + " \n\n " + m_SelectedSkill.GetActiveConditionMsg(), m_StyleSkillMng);					
			}
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Picks the asset whose name splits on '_' into exactly two parts, the second equal to name;
	/// for example "a_B" matches "B". It falls back to index 0 when nothing matches, the name is
	/// empty or no assets are loaded.
	/// </summary>
	private void SetCarName(string name){
		int iTextureIndex = 0;
		if (m_texCarName != null){
			if (name != string.Empty){
				for (int i = 0; i < m_texCarName.Length; i++){
					string[] temp = m_texCarName[i].name.Split('_');
					
					if (temp.Length == 2 && temp[1] == name){
						iTextureIndex = i;
						break;
					}
				}
			}
		}
		m_iCarNameIndex = iTextureIndex;
	}
	
	/// <summary>
	/// Refreshes everything the grid shows from DataMng for the current car, and clears the
	/// pending-request flag so another point can be asked for.
	/// </summary>
	public void ReSetTechTree(){
		SetCarName(DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().FindCarIndex(DataMng.m_UserInfo.uiCarID)).Name);
		
		TechTree techTree = m_pTechTreeMng.GetTechTree(DataMng.m_UserInfo.uiCarID);
		if (techTree == null) {
			return;
		}
		
		m_iExtraTp = DataMng.m_UserInfo.uiTechnicalPoint;
		m_iUsedTp = techTree.GetTotalSpentedPoint();
		
		float totalSkillCount = techTree.GetTotalSkillCount();
		
		// Float division because the total is a float, truncated to two decimals: 7 spent of 30
		// gives 0.2333 × 10000 = 2333 → 23.33.
		m_fPerTp = (int)((m_iUsedTp / totalSkillCount) * 10000) / 100f;
		
		// Tracks the deepest column holding a skill; a deepest column of 6 makes the content 6*200
		// + 200 = 1400 tall.
		int iHeight = 0;
		
		for (int row = 0; row < 4; row++){
			for (int col = 0; col < 20; col++){
				Skill curSkill = techTree.GetSkill(row, col);
				
				if (!curSkill.IsEmpty()){
					
					// Full skills get slot 1, other active skills get slot 2 and unavailable ones
					// get slot 3.
					if (curSkill.IsActive()){
						if (curSkill.GetSkillPoint() >= 5){
							m_StyleSkill[curSkill.GetSkillIndex()].normal.background = m_TechState[curSkill.GetSkillIndex()].StateTexture[1];			//포인트가 5일때
						}
						else{
							m_StyleSkill[curSkill.GetSkillIndex()].normal.background = m_TechState[curSkill.GetSkillIndex()].StateTexture[2];			//오프일때
						}
					}else{
						m_StyleSkill[curSkill.GetSkillIndex()].normal.background = m_TechState[curSkill.GetSkillIndex()].StateTexture[3];			//사용이 불가능 할때					
					}
					
					if (iHeight < col){
						iHeight = col;
					}	
				}
			}
		}
		
		m_retPlaneGroup2.height = iHeight * 200 + 200;
		// The grid scrolls back to the top, but the scrollbar thumb is not moved here.
		m_retPlaneGroup2.y = 0;
		
		m_bWaitAddSkillPoint = false;
	}
	
	
	
	/// <summary>
	/// Returns true while the current event is part of a drag, which blocks skill selection.
	/// MouseDown starts a press. A MouseUp after less than 10 px of movement counts as a tap and
	/// returns false, so the button click goes through. Events between down and up scroll by the
	/// movement since the last event: the content directly on mobile, the thumb on PC.
	/// </summary>
	private bool CheckSlide()
	{
		if (Event.current.type == EventType.MouseDown){
			m_fSliderStartPos = Event.current.mousePosition.y;
			m_fSliderCurPos = m_fSliderStartPos;
			
			return true;
		}
		else if (Event.current.type == EventType.MouseUp){
			if (Mathf.Abs(Event.current.mousePosition.y - m_fSliderStartPos) < 10){
				m_fSliderStartPos = 0;
				m_fSliderCurPos = 0;
				return false;
			}
			
			m_fSliderStartPos = 0;
			m_fSliderCurPos = 0;
			return true;
		}
		else if (m_fSliderStartPos != 0){
			if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE){
				TechTreeSlider(Event.current.mousePosition.y - m_fSliderCurPos);
			}
			else{
				TechTreeScroll(Event.current.mousePosition.y - m_fSliderCurPos);
			}
			
			m_fSliderCurPos = Event.current.mousePosition.y;
			
			return true;
		}
		//PC
		else if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC){
			// Wheel input moves the content 20 px per event; a positive delta moves it up,
			// revealing lower cells.
			if (Event.current.type == EventType.ScrollWheel){
				if (Event.current.delta.y > 0){
					TechTreeSlider(-20);
				}
				else if (Event.current.delta.y < 0){
					TechTreeSlider(20);
				}
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Moves the thumb by the drag amount, clamps it to the track, and maps its position to the
	/// content offset. A thumb 167.5 px down the track gives a ratio of 0.5, so with 1400 of
	/// content and a 435 view the content y becomes −482.5.
	/// </summary>
	private void TechTreeScroll(float fHeight){
		m_retAchiveScroll_h.y += fHeight;
		
		if (m_retAchiveScroll_h.y < m_retAchiveScroll_base.y){
			m_retAchiveScroll_h.y = m_retAchiveScroll_base.y;
		}
		else if (m_retAchiveScroll_h.y + m_retAchiveScroll_h.height > m_retAchiveScroll_base.y + m_retAchiveScroll_base.height){
			m_retAchiveScroll_h.y = (m_retAchiveScroll_base.y + m_retAchiveScroll_base.height) - m_retAchiveScroll_h.height;
		}
		float ratio = 0;
		if (m_retAchiveScroll_h.y > m_retAchiveScroll_base.y){
			ratio = (m_retAchiveScroll_h.y - m_retAchiveScroll_base.y) / m_fScrollMaxSize;
		}
		
		m_retPlaneGroup2.y = -((m_retPlaneGroup2.height - m_retPlaneGroup1.height) * ratio);
	}
	
	/// <summary>
	/// Moves the content, caps its y at 0, and when the content is taller than the view keeps it no
	/// lower than minus the overflow. It then places the thumb in proportion, so y −965 with 1400
	/// of content puts the thumb at 335 + 35 = 370.
	/// </summary>
	private void TechTreeSlider(float fHeight){
		m_retPlaneGroup2.y += fHeight;
		if (m_retPlaneGroup2.y > 0){
			m_retPlaneGroup2.y = 0;
		}
		else if (m_retPlaneGroup2.y - m_retPlaneGroup1.height < -m_retPlaneGroup2.height){
			m_retPlaneGroup2.y = -(m_retPlaneGroup2.height - m_retPlaneGroup1.height);
		}
		
		m_retAchiveScroll_h.y = m_fScrollMaxSize * ((-m_retPlaneGroup2.y) / (m_retPlaneGroup2.height - m_retPlaneGroup1.height)) + m_retAchiveScroll_base.y;
	}	
	
	/// <summary>
	/// Showing the tree reloads its data first; hiding only stops drawing, which is what the back
	/// button does.
	/// </summary>
	public void SetDrawTechTree(bool bDraw){
		if (bDraw){
			ReSetTechTree();
		}
		m_bDraw = bDraw;
	}
}
