/*
 * Builds and draws the end-of-race result screens with Unity's immediate-mode GUI: career
 * pass/fail choice, player ranking lists, reward summaries and the time-attack record panel. Start
 * waits for the asset bundles to load, lays out the rectangles relative to their groups and reads
 * career and team state. The scene calls SetRankingList and then one of the SetDraw methods, which
 * build the display data and pick a DrawResultMode. SetDraw(true) turns drawing on, and OnGUI then
 * sends each frame to the draw routine for that mode. Some draw routines advance the scene on any
 * key press or button click.
 */
using UnityEngine;
using System;

using System.Collections;

public class ResultGUI : MonoBehaviour
{
	/// <summary>
	/// Last screen width used for layout; starting at 0 makes the first OnGUI call compute the
	/// group rectangles.
	/// </summary>
	private int m_CurHorizontalRes=0;
	private bool m_bDraw=false;
	private bool m_bLoadDone=false;
	
	public Rect m_retCareerResultGroup = new Rect();
	public Rect m_retResultText = new Rect();
	public Rect m_retExitButton = new Rect();
	public Rect m_retRetryButton = new Rect();
	
	/// <summary>
	/// Six row slots, so at most six rows can be drawn; ResetResultPos moves their y values so the
	/// rows in use sit centred.
	/// </summary>
	public Rect[]	m_retPlayerList = null;
	public Rect m_retResultGroup = new Rect();
	public Rect m_retResultBase = new Rect();
	public Rect m_retWinTeam = new Rect();
	public Rect m_retRankName = new Rect();
	public Rect m_retNickName = new Rect();
	public Rect m_retTimeName = new Rect();
	public Rect m_retExpName = new Rect();
	public Rect m_retGpName = new Rect();
	public Rect m_retRank = new Rect();
	public Rect m_retNick = new Rect();
	public Rect m_retTime = new Rect();
	public Rect m_retExp = new Rect();
	public Rect m_retGp = new Rect();
	
	private Texture2D m_texResult_Clear = null;
	private Texture2D m_texResult_failure = null;
	private Texture2D m_texResult_Passed = null;
	private Texture2D m_texResult_YouWin = null;
	private Texture2D m_texResultBase = null;
	private Texture2D m_texResultList = null;
	private Texture2D m_texResultRedList = null;
	private Texture2D m_texResultBlueList = null;
	private Texture2D m_texRankName = null;
	private Texture2D m_texNickName = null;
	private Texture2D m_texTimeName = null;
	private Texture2D m_texExpName = null;
	private Texture2D m_texGpName = null;

	/// <summary>
	/// Chosen by the SetDraw methods and read only by the switch in OnGUI; None draws nothing.
	/// </summary>
	public enum DrawResultMode : int
	{
		None	=	0,
		CareerChoice,
		PlayerList,
		CareerPlayerList,
		Bouns,
		CareerBouns,
		TimeAttack
	}
	
	private string m_strResultInfoType = string.Empty;
	
	private string m_strPoint	= string.Empty;
	private string m_strGp	= string.Empty;
	private string m_strExp	= string.Empty;
	private string m_strTp	= string.Empty;

	/// <summary>
	/// Time-attack strings keep the dash placeholder until SetDrawTimeAttackResult finds exactly
	/// one ranked entry.
	/// </summary>
	private string m_strTimeRecord = "--:--:--";
	private string m_strTimePrevious = "--:--:--";
	private string m_strTimeSplit = "--:--:--";
	private string m_strTrackName = string.Empty;

	public Rect m_retMedal = new Rect();
	public Rect m_retTrophy = new Rect();
	public Rect m_retResultInfoType = new Rect();
	public Rect m_retReslutInfoPoint = new Rect();
	public Rect m_retReslutInfoGp = new Rect();
	public Rect m_retReslutInfoExp = new Rect();
	public Rect m_retReslutInfoTp = new Rect();
	
	public Rect m_retInfoTypeBack = new Rect();
	public Rect m_retInfoPointBack = new Rect();
	public Rect m_retInfoGpBack = new Rect();
	public Rect m_retInfoExpBack = new Rect();
	public Rect m_retInfoTpBack = new Rect();

	public Rect m_retTimeRetry = new Rect();
	public Rect m_retTimeExit = new Rect();
	
	public Rect m_retLevelUp = new Rect();

	public Rect m_retTimeReslutGroup = new Rect();
	public Rect m_retReslutText = new Rect();
	public Rect m_retTrackName = new Rect();
	public Rect[] m_retTimeDataBase = null;
	public Rect[] m_retTimeDataName = null;
	public Rect[] m_retTimeData = null;
	
	private Texture2D[]	m_texMedal		= null;
	private Texture2D[]	m_texTrophy		= null;
	
	private Texture2D m_texAlphaBase1	= null;
	private Texture2D m_texAlphaBase2	= null;

	private Texture2D m_texResults	 = null;
	
	/// <summary>
	/// Medal kind, where 0 means none and 1 to 3 pick texture index 0 to 2 (gold, silver, bronze);
	/// in pro race it is replaced from the player's final rank.
	/// </summary>
	private int 	m_iMedalIndex	= 0;
	/// <summary>
	/// Medal points already held on the current career tree, read in Start and subtracted in
	/// SetBounsCareerInfo to get the points gained.
	/// </summary>
	private int		m_iCurMedalPoint = 0;
	private bool 	m_bLastStage = false;
	/// <summary>
	/// Stays TreeType_End unless Start finds career mode with a current tree, and the stage-skip
	/// checks in the SetDraw methods only run when it has changed.
	/// </summary>
	private CareerTreeType m_eCareerTreeType = CareerTreeType.TreeType_End;
	
	private GUIStyle	m_StyleButton			= null;
	private GUIStyle 	m_StyleResultText		= null;
	private GUIStyle	m_StyleInfoText			= null;
	private GUIStyle	m_StyleColorText48		= null;
	private GUIStyle	m_StyleColorText		= null;
	
	private SceneGame	m_pSceneGame	= null;
	private CareerMng   m_pCareerMng    = null;
	
	private DrawResultMode	m_eResultMode	= DrawResultMode.None;
	
	private GS_ST.GC_UpdateCareer	m_UpdateCareer = new GS_ST.GC_UpdateCareer();
	
	public Rect	m_retTouch = new Rect();
	private Texture2D m_texTouch = null;
	/// <summary>
	/// Blink state for the touch prompt, toggled by Update while a result that waits for a key
	/// press is shown.
	/// </summary>
	private bool	m_bFlicker	= false;
	private float	m_fFlicker	= 0.0f;
	
	
	/// <summary>
	/// Players set by SetRankingList; each entry is cast to GamePlayer in SetRanking.
	/// </summary>
	private ArrayList m_listRank = null;
	
	/// <summary>
	/// True for team and co-op matches; the list views then show winners first and losers after
	/// them, coloured by team.
	/// </summary>
	private bool	m_bTeam	= false;
	
	private GS_ST.GC_TeamResult		m_TeamResult	= new GS_ST.GC_TeamResult();
	
	/// <summary>
	/// One display row of a ranking, built by SetRanking from a GamePlayer and its entry in the
	/// final result.
	/// </summary>
	public struct UIRank
	{
		public string	Rank;
		public string	Nick;
		public string	time;	
		
		public _TEAM_	Team;
		
		public string	Exp;
		public string	Gp;
		
		/// <summary>
		/// Final record in seconds, or -1 for a player who did not reach the goal.
		/// </summary>
		public float	fTime;
	};

	private UIRank[]	m_eRank			= null;
	
	/// <summary>
	/// Copies of m_eRank entries split by whether the team matches the winning team, built only in
	/// team matches.
	/// </summary>
	private UIRank[]	m_eRankWin		= null;
	private UIRank[]	m_eRankLose		= null;
	
	/// <summary>
	/// Reward amounts of the local player, taken from the final result in SetRanking and shown by
	/// the pro race summary.
	/// </summary>
	private int			m_iProRaceGp		= 0;
	private int			m_iProRaceExp		= 0;

	/// <summary>
	/// When true the player list stays on screen with a blinking prompt until a key press moves on;
	/// when false the list step is skipped.
	/// </summary>
	private bool 	m_bDrawSingleMode	= false;
	private bool	m_bDrawCareerMode	= false;
	
	private GamePlayer	m_MyPlayer	= null;
	
	public Font			m_FontNickName			= null;
	/// <summary>
	/// Screen-to-native scale factors used to place the scaled nickname text; they are 1 in the
	/// screen-relative layout.
	/// </summary>
	private float		m_fSizeX				= 0.0f;
	private float		m_fSizeY				= 0.0f;
	/// <summary>
	/// Extra scale of the nickname text, applied through GUI.matrix around the centre of the
	/// nickname cell.
	/// </summary>
	public float 		fFontSize				= 2.0f;
	private GUIStyle	m_StyleNickName			= null;
	
	private void Awake()
	{
	}
	
	/// <summary>
	/// Unloads the same four bundles that GUIResourcesLoad loads.
	/// </summary>
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Result.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Option.unity3d");
	}
	
	/// <summary>
	/// Loads the four bundles one after another, each finished before the next starts, and only
	/// then pulls textures out of them, because LoadAsset needs the bundle already loaded.
	/// </summary>
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Result.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Option.unity3d"));

        m_texResult_Clear = AssetBundleMng.LoadAsset("GUI/Result", "result_clear") as Texture2D;
		m_texResult_failure = AssetBundleMng.LoadAsset("GUI/Result", "result_failure") as Texture2D;
		m_texResult_Passed = AssetBundleMng.LoadAsset("GUI/Result", "result_passed") as Texture2D;
		m_texResult_YouWin = AssetBundleMng.LoadAsset("GUI/Result", "result_youwin") as Texture2D;
		m_texResultBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
		m_texResultList = AssetBundleMng.LoadAsset("GUI/Result", "result_listbase") as Texture2D;
		m_texResultRedList = AssetBundleMng.LoadAsset("GUI/Result", "result_redlistbase") as Texture2D;
		m_texResultBlueList = AssetBundleMng.LoadAsset("GUI/Result", "result_bluelistbase") as Texture2D;

		// Button, colour and nickname styles share one orange text colour; only the alignment,
		// font size and backgrounds differ.
		m_StyleButton = new GUIStyle();
		m_StyleButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
		m_StyleButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
		m_StyleButton.font = MngGUI.GetFont(30);
		m_StyleButton.normal.textColor = new Color(1f,0.6823f,0f);
		m_StyleButton.active.textColor = new Color(1f,0.6823f,0f);
		m_StyleButton.alignment = TextAnchor.MiddleCenter;
		
		m_StyleResultText = new GUIStyle();
		m_StyleResultText.font = MngGUI.GetFont(30);
		m_StyleResultText.normal.textColor = Color.white;
		m_StyleResultText.alignment = TextAnchor.MiddleCenter;
		
		m_StyleInfoText = new GUIStyle();
		m_StyleInfoText.font = MngGUI.GetFont(30);
		m_StyleInfoText.normal.textColor = Color.white;
		m_StyleInfoText.alignment = TextAnchor.MiddleRight;
		
		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor = new Color(1f,0.6823f,0f);
		m_StyleColorText.active.textColor = new Color(1f,0.6823f,0f);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;
		
		m_StyleColorText48 = new GUIStyle();
		m_StyleColorText48.font = MngGUI.GetFont(40);
		m_StyleColorText48.normal.textColor = new Color(1f,0.6823f,0f);
		m_StyleColorText48.alignment = TextAnchor.MiddleCenter;

		m_texMedal = new Texture2D[3];
		m_texMedal[0] = AssetBundleMng.LoadAsset("GUI/Career", "career_medal_gold") as Texture2D;
		m_texMedal[1] = AssetBundleMng.LoadAsset("GUI/Career", "career_medal_silver") as Texture2D;
		m_texMedal[2] = AssetBundleMng.LoadAsset("GUI/Career", "career_medal_bronze") as Texture2D;

		m_texTrophy = new Texture2D[3];
		m_texTrophy[0] = AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_gold") as Texture2D;
		m_texTrophy[1] = AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_silver") as Texture2D;
		m_texTrophy[2] = AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_bronze") as Texture2D;

		m_texAlphaBase1 = AssetBundleMng.LoadAsset("GUI/Option", "option_menubase") as Texture2D;
		m_texAlphaBase2 = AssetBundleMng.LoadAsset("GUI/Common", "BackGround/gp_base") as Texture2D;
		m_texTouch = AssetBundleMng.LoadAsset("GUI/Common", "touch") as Texture2D;
		m_texRankName = AssetBundleMng.LoadAsset("GUI/Result", "multiresult_rank") as Texture2D;
		m_texNickName = AssetBundleMng.LoadAsset("GUI/Result", "multiresult_name") as Texture2D;
		m_texTimeName = AssetBundleMng.LoadAsset("GUI/Result", "multiresult_time") as Texture2D;
		m_texExpName = AssetBundleMng.LoadAsset("GUI/Result", "multiresult_exp") as Texture2D;
		m_texGpName = AssetBundleMng.LoadAsset("GUI/Result", "multiresult_gp") as Texture2D;
		
		m_texResults = AssetBundleMng.LoadAsset("GUI/Result", "career_result") as Texture2D;
		
		// The nickname font comes from Resources rather than a bundle, so it is not released in
		// OnDestroy.
		m_FontNickName = Resources.Load("Fonts/gulim",typeof(Font)) as Font;
		
		m_StyleNickName = new GUIStyle();
		m_StyleNickName.font = m_FontNickName;
		m_StyleNickName.normal.textColor = new Color(1f,0.6823f,0f);
		m_StyleNickName.alignment = TextAnchor.MiddleCenter;
	}

	/// <summary>
	/// Layout centred on the real screen size with no extra scaling, used when MngGUI.GUIRatio
	/// returns true. It shares m_CurHorizontalRes with InitGUIPostion, so a layout is recomputed
	/// only when the screen width changes.
	/// </summary>
	private void ReSetGUIPosition()
	{
		if(m_CurHorizontalRes   != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retCareerResultGroup = new Rect( Screen.width / 2-278,Screen.height / 2 -76,556, 192);
			m_retResultGroup = new Rect( Screen.width / 2-425, Screen.height / 2 -256, 1024, 512);
			m_retTimeRetry = new Rect( Screen.width / 2-303, Screen.height - 100, 256, 64);	
			m_retTimeExit = new Rect( Screen.width / 2+45, Screen.height - 100, 256, 64);
			m_retTimeReslutGroup = new Rect( Screen.width / 2-256, Screen.height / 2 -256, 512, 512);
			
			m_fSizeX = 1.0f;
			m_fSizeY = 1.0f;
		}
	}

	/// <summary>
	/// Layout in the native resolution of MngGUI, used when GUIRatio returns false; the size
	/// factors give the ratio of the real screen to native, and the nickname matrix uses them.
	/// </summary>
	private void InitGUIPostion()
	{
		if(m_CurHorizontalRes   != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			
			m_retCareerResultGroup = new Rect( MngGUI.m_nativeHorizontalRes / 2 - 278,MngGUI.m_nativeVerticalRes / 2 -76,556, 192);
			m_retResultGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2-425,64, 1024, 512);
			m_retTimeRetry = new Rect(MngGUI.m_nativeHorizontalRes / 2-303,MngGUI.m_nativeVerticalRes -100, 256, 64);	
			m_retTimeExit = new Rect(MngGUI.m_nativeHorizontalRes / 2+45,MngGUI.m_nativeVerticalRes -100, 256, 64);
			m_retTimeReslutGroup = new Rect( MngGUI.m_nativeHorizontalRes / 2-256, MngGUI.m_nativeVerticalRes / 2 -256, 512, 512);
			
			m_fSizeX = Screen.width / MngGUI.m_nativeHorizontalRes;
			m_fSizeY = Screen.height / MngGUI.m_nativeVerticalRes;
		}
	}
	
	/// <summary>
	/// Runs as a coroutine, so nothing below runs until the GUI resources are loaded; m_bLoadDone
	/// is set last so OnGUI draws nothing before that.
	/// </summary>
	IEnumerator Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());
		
		// These rectangles are relative to the group they are drawn in (the career group, the
		// result group or a player row), not to the screen.
		m_retResultText = new Rect(150, 0, 256, 64);
		m_retExitButton = new Rect(0, 128, 256, 64);
		m_retRetryButton = new Rect(300, 128, 256, 64);

		m_retResultBase 	= new Rect(0, 0, 1024, 512);
		m_retRank 			= new Rect(0, 0, 100, 64);
		m_retNick 			= new Rect(100, 0, 200, 64);
		m_retTime 			= new Rect(290, 0, 210, 64);
		m_retExp 			= new Rect(285, 0, 115, 64);
		m_retGp 			= new Rect(390, 0, 115, 64);
		
		// Six rows 64 pixels apart, starting at 60; for example row 2 starts at y 188.
		// ResetResultPos later centres them.
		m_retPlayerList = new Rect[6];
		for(int i=0;i<6;i++)
		{
			m_retPlayerList[i] = new Rect( 169, 60+i*64, 512, 64 );
		}
		m_retTrophy			= new Rect(160, 200, 128, 128);
		m_retMedal 			= new Rect(160, 200, 256, 128);

		m_retWinTeam 		= new Rect(69, 60, 100, 64);
		
		m_retRankName 		= new Rect(180, 35, 128, 32);
		m_retNickName 		= new Rect(325, 35, 128, 32);
		m_retTimeName 		= new Rect(540, 35, 128, 32);
		m_retExpName 		= new Rect(480, 35, 64, 32);
		m_retGpName 		= new Rect(590, 35, 64, 32);

		m_pSceneGame = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
		// Time attack reads no career or team state, so tree type stays TreeType_End and the team
		// flag stays false.
		if(ClientMain.PLAYMODE != _PlayMode_.PLAY_TIMEATTACK)
		{
			m_pCareerMng = DataMng.GetCareerMng();
			
			m_TeamResult = m_pSceneGame.GetTeamPrize();
			
			if(PlayMng.GetMatchType() == _MatchType_.MATCH_TEAM || PlayMng.GetMatchType() == _MatchType_.MATCH_COOP)
			{
				m_bTeam	= true;
			}
			else
			{
				m_bTeam	= false;
			}

			if(m_pCareerMng!=null)
			{
				CareerTreeData pCareerData = m_pCareerMng.GetCurTree();
				// Medal points and tree type are taken only in career mode; in other modes they
				// keep their defaults, 0 and TreeType_End.
				if(pCareerData!=null && ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
				{
					m_iCurMedalPoint = pCareerData.GetMedalPoint();
					m_eCareerTreeType = pCareerData.GetTreeType();
				}
				
				// Sub index 2 marks the last stage, which picks the "you win" texture over
				// "passed" in DrawChoiceCareer.
				if(m_pCareerMng.GetCurrentTreeSubIndex()==2)
				{
					m_bLastStage = true;
				}
				else
				{
					m_bLastStage = false;
				}
			}
		}

		m_retResultInfoType 	= new Rect(169, 85, 512, 64);
		m_retReslutInfoPoint 	= new Rect(444, 184, 256, 32);
		m_retReslutInfoGp 		= new Rect(444, 244, 256, 32);
		m_retReslutInfoExp 		= new Rect(444, 304, 256, 32);
		m_retReslutInfoTp 		= new Rect(444, 364, 256, 32);
		
		m_retInfoTypeBack 		= new Rect(169, 80, 512, 64);
		m_retInfoPointBack 		= new Rect(456, 165, 256, 64);
		m_retInfoGpBack 		= new Rect(456, 224, 256, 64);
		m_retInfoExpBack 		= new Rect(456, 284, 256, 64);
		m_retInfoTpBack 		= new Rect(456, 345, 256, 64);
		
		// Touch prompt position inside the result group, shown blinking under the list or the
		// reward summary.
		m_retTouch				= new Rect(168, 425, 512, 64);
		
		m_retReslutText 		= new Rect(140, 0, 256, 64);
		m_retTrackName 			= new Rect(0, 26, 512, 64);
		
		m_retLevelUp = new Rect(165,348,256,64);
		
		m_retTimeDataBase = new Rect[3];
		m_retTimeDataBase[0] = new Rect(0, 100, 512, 64);
		m_retTimeDataBase[1] = new Rect(0, 180, 512, 64);
		m_retTimeDataBase[2] = new Rect(0, 260, 512, 64);
		
		m_retTimeDataName = new Rect[3];
		m_retTimeDataName[0] = new Rect(0, 100, 200, 64);
		m_retTimeDataName[1] = new Rect(0, 180, 200, 64);
		m_retTimeDataName[2] = new Rect(0, 260, 200, 64);
		
		m_retTimeData = new Rect[3];
		m_retTimeData[0] = new Rect(170, 100, 256, 64);
		m_retTimeData[1] = new Rect(170, 180, 256, 64);
		m_retTimeData[2] = new Rect(170, 260, 256, 64);
		
		m_bLoadDone = true;
	}
	
	/// <summary>
	/// Blink cycle for the touch prompt: m_fFlicker counts up; above 0.7 s a visible prompt is
	/// hidden, and above 1.2 s the timer resets and it shows again. For example it is on from 0 to
	/// 0.7 s and off until 1.2 s. It starts hidden until the first reset.
	/// </summary>
	private void Update()
	{
		if(m_bDrawSingleMode || m_bDrawCareerMode)
		{
			m_fFlicker += Time.deltaTime;
			if(m_fFlicker>0.7f && m_bFlicker == true)
			{
				m_bFlicker = false;
			}
			else if(m_fFlicker>1.2f)
			{
				m_fFlicker=0;
				m_bFlicker=true;
			}
		}
	}
	
	public void SetDrawChoiceCareer()
	{
		m_eResultMode = DrawResultMode.CareerChoice;
	}
	
	/// <summary>
	/// SetRanking must run before the mode changes so the rows exist by the next OnGUI call.
	/// </summary>
	public void SetDrawPlayerList()
	{
		SetRanking();
		m_eResultMode = DrawResultMode.PlayerList;
	}
	
	/// <summary>
	/// Builds the ranking, then decides whether the list is shown. It is shown for the five listed
	/// modes and in pro race. Inside a career tree that is not at sub index 2 it is not shown, and
	/// in that case the scene is moved on at once with SetNextStage.
	/// </summary>
	public void SetDrawCareerPlayerList()
	{
		SetRanking();
		
		m_eResultMode = DrawResultMode.CareerPlayerList;
		
		switch(PlayMng.GetGameMode())
		{
		case _GameMode_.MODE_EXTREAM:
			m_bDrawSingleMode = true;
			break;
		case _GameMode_.MODE_TIMELIMIT:
			m_bDrawSingleMode = true;
			break;
		case _GameMode_.MODE_BURNOUT:
			m_bDrawSingleMode = true;
			break;
		case _GameMode_.MODE_THUNDERBOLT:
			m_bDrawSingleMode = true;
			break;
		case _GameMode_.MODE_NOTUNE:
			m_bDrawSingleMode = true;
			break;
		}
		
		// Only career runs change the tree type in Start, so this override applies only to career
		// mode.
		if(m_eCareerTreeType!=CareerTreeType.TreeType_End)
		{
			if(m_pCareerMng!=null && m_pCareerMng.GetCurrentTreeSubIndex() != 2)
			{
				m_bDrawSingleMode = false;
			}
		}
		
		// Pro race always shows the list, and this check runs after the career check so pro race
		// overrides it.
		if(ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
		{
			m_bDrawSingleMode = true;
		}
		
		if(m_bDrawSingleMode == false)
		{
			if(m_pSceneGame != null)
			{
				m_pSceneGame.SetNextStage();
			}
		}
	}
	
	/// <summary>
	/// Fills the Record, Previous and Split strings when there is exactly one ranked entry;
	/// otherwise they keep their placeholders.
	/// </summary>
	public void SetDrawTimeAttackResult()
	{
		SetRanking();
		m_eResultMode = DrawResultMode.TimeAttack;
		
		if(m_eRank.Length==1)
		{
			int value = 0;
			
			m_strTimeRecord = m_eRank[0].time;
			
			SceneTimeAttack scene = ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack;
			m_strTimePrevious = GetGameCenterRecord(scene.GetBestRecord());
			
			int nBestTime = scene.GetBestRecord();
			// The best record is handled in hundredths of a second, so the race time in seconds is
			// scaled to match. For example 83.45 s gives 8345; with a best of 8500 the split is
			// -155 and shows as "-00:01:55".
			value = (int)(m_eRank[0].fTime*100.0f);
			
			value = value - nBestTime;
			// The sign is put in front by hand and the positive size is formatted, because
			// GetGameCenterRecord returns the placeholder for negative input.
			if(value<0)
			{
				m_strTimeSplit = "-" + GetGameCenterRecord(value*-1);
			}
			else
			{
				m_strTimeSplit = "+" + GetGameCenterRecord(value);
			}
			
			m_strTrackName = DataMng.GetTrackList().GetCurrentTrackInfo().TrackName;
		}
	}
	
	public void SetDrawBounsResult()
	{
		m_eResultMode = DrawResultMode.Bouns;
	}
	
	/// <summary>
	/// Inside a career tree that is not at sub index 2 with a scene set, the scene moves on to the
	/// next career stage and no summary is shown. Otherwise the reward data is built and the
	/// summary waits for a key press.
	/// </summary>
	public void SetDrawCareerBounsReslut()
	{
		bool bShowResult = true;
		if(m_eCareerTreeType!=CareerTreeType.TreeType_End)
		{
			if(m_pCareerMng!=null && m_pCareerMng.GetCurrentTreeSubIndex() != 2)
			{
				if(m_pSceneGame != null)
				{
					m_pSceneGame.SetCareerNextStage();
					
					bShowResult = false;
				}
			}
		}
		
		if(bShowResult == true)
		{
			SetBounsCareerInfo();
			m_eResultMode = DrawResultMode.CareerBouns;
			m_bDrawCareerMode = true;
		}
	}
	
	/// <summary>
	/// When drawing starts, any CameraFade component on the main camera is turned off.
	/// </summary>
	public void SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
		
		if(m_bDraw == true)
		{
			if(Camera.mainCamera != null)
			{
				CameraFade CFade = Camera.mainCamera.GetComponent(typeof(CameraFade)) as CameraFade;
				if(CFade != null)
				{
					CFade.enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Draws nothing until Start has finished loading and SetDraw(true) has been called. The layout
	/// is checked on every GUI event, but recomputed only after a width change.
	/// </summary>
	private void OnGUI()
	{
		if(!m_bLoadDone)
		{
			return;
		}
		
		if (m_bDraw)
		{
			if(MngGUI.GUIRatio())
			{
				ReSetGUIPosition();
			}
			else
			{
				InitGUIPostion();
			}
			
			switch(m_eResultMode)
			{
			case DrawResultMode.CareerChoice:
				DrawChoiceCareer();
				break;
			case DrawResultMode.PlayerList:
				DrawPlayerList();
				break;
			case DrawResultMode.CareerPlayerList:
				DrawCareerPlayerList();
				break;
			case DrawResultMode.Bouns:
				DrawBouns();
				break;
			case DrawResultMode.CareerBouns:
				DrawCareerBouns();
				break;
			case DrawResultMode.TimeAttack:
				DrawTimeAttack();
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows pass or fail of the career stage. On a pass there are no buttons. On a fail, Exit and
	/// Retry call SelectRetry with false and true.
	/// </summary>
	private void DrawChoiceCareer()
	{
		if(m_pSceneGame == null)
		{
			return;
		}
		
		GUI.BeginGroup(m_retCareerResultGroup);
		
		// A pass shows "clear" outside a tree (type End), "you win" on a tree's last stage, and
		// "passed" on any other tree stage.
		if(m_pCareerMng.IsLastStageClear()==true)
		{
			if(m_eCareerTreeType == CareerTreeType.TreeType_End)
			{
				GUI.DrawTexture(m_retResultText, m_texResult_Clear);
			}
			else
			{
				if(m_bLastStage)
				{
					GUI.DrawTexture(m_retResultText, m_texResult_YouWin);
				}
				else
				{
					GUI.DrawTexture(m_retResultText, m_texResult_Passed);
				}
			}
		}
		else
		{	
			GUI.DrawTexture(m_retResultText, m_texResult_failure);
			
			if (GUI.Button(m_retExitButton, "Exit",m_StyleButton))
			{
				m_pSceneGame.SelectRetry(false);
			}
			
			if (GUI.Button(m_retRetryButton, "Retry",m_StyleButton))
			{
				m_pSceneGame.SelectRetry(true);
			}
		}
		
		GUI.EndGroup();
	}
	
	private void DrawPlayerList()
	{
		DrawPlayerRank();
	}
	
	/// <summary>
	/// When m_bDrawSingleMode is false nothing is drawn, because SetDrawCareerPlayerList has
	/// already moved the scene on.
	/// </summary>
	private void DrawCareerPlayerList()
	{
		if(m_bDrawSingleMode == true)
		{
			DrawPlayerRank();
		}
	}
	
	private void DrawBouns()
	{
		DrawBounsView();
	}
	
	private void DrawCareerBouns()
	{
		DrawCareerBounsView();
	}
	
	
	/// <summary>
	/// Same layout as DrawPlayerRank, but it shows EXP and GP columns in place of the time column.
	/// </summary>
	private void DrawBounsView()
	{
		GUI.BeginGroup(m_retResultGroup);
		
		GUI.DrawTexture(m_retResultBase, m_texResultBase);

		GUI.DrawTexture(m_retRankName, m_texRankName);
		GUI.DrawTexture(m_retNickName, m_texNickName);
		
		GUI.DrawTexture(m_retExpName, m_texExpName);
		GUI.DrawTexture(m_retGpName, m_texGpName);
		
		// Winner rows come first, then loser rows from the next slot; together they need to fit
		// the six slots of m_retPlayerList.
		if(m_bTeam)
		{
			GUI.Label(m_retWinTeam, "WIN",m_StyleColorText);
			
			for(int i=0;i<m_eRankWin.Length;i++)
			{
				if(m_eRankWin[i].Team == _TEAM_.TEAM_BLUE)
				{
					GUI.DrawTexture(m_retPlayerList[i], m_texResultBlueList);
				}
				else if(m_eRankWin[i].Team == _TEAM_.TEAM_RED)
				{
					GUI.DrawTexture(m_retPlayerList[i], m_texResultRedList);
				}
				
				GUI.BeginGroup(m_retPlayerList[i]);
				
				GUI.Label(m_retRank, m_eRankWin[i].Rank,m_StyleResultText);
				
				Matrix4x4 origianlMatrix = GUI.matrix;
				
				// Absolute centre of the nickname cell, found by adding the offsets of the result
				// group, the row and the cell.
				float x = m_retResultGroup.x + m_retPlayerList[i].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				// Moves the scale origin so that GUI.matrix scales the text around that centre.
				// For example, with a size factor of 1, fFontSize 2 and a centre at 500, the
				// translation is 500 - 1000 = -500, and 500 * 2 - 500 keeps the centre at 500.
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				// The matrix is saved and restored around the label so only the nickname is
				// scaled, not the labels that follow.
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRankWin[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
				
				GUI.Label(m_retExp, m_eRankWin[i].Exp,m_StyleResultText);
				GUI.Label(m_retGp, m_eRankWin[i].Gp,m_StyleResultText);
				
				GUI.EndGroup();
			}
			
			for(int i=0;i<m_eRankLose.Length;i++)
			{
				if(m_eRankLose[i].Team == _TEAM_.TEAM_BLUE)
				{
					// Loser rows are shifted by the winner count so they follow the winner rows.
					GUI.DrawTexture(m_retPlayerList[i+m_eRankWin.Length], m_texResultBlueList);
				}
				else if(m_eRankLose[i].Team == _TEAM_.TEAM_RED)
				{
					GUI.DrawTexture(m_retPlayerList[i+m_eRankWin.Length], m_texResultRedList);
				}
				
				GUI.BeginGroup(m_retPlayerList[i+m_eRankWin.Length]);
				
				GUI.Label(m_retRank, m_eRankLose[i].Rank,m_StyleResultText);
				
				Matrix4x4 origianlMatrix = GUI.matrix;
				
				float x = m_retResultGroup.x + m_retPlayerList[i+m_eRankWin.Length].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i+m_eRankWin.Length].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRankLose[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
				
				GUI.Label(m_retExp, m_eRankLose[i].Exp,m_StyleResultText);
				GUI.Label(m_retGp, m_eRankLose[i].Gp,m_StyleResultText);
				
				GUI.EndGroup();
			}
		}
		else if(m_eRank != null && m_eRank.Length <= 6)
		{
			// Without teams, every row uses the neutral background, and more than six entries
			// draws no rows at all.
			for(int i=0;i<m_eRank.Length;i++)
			{
				GUI.DrawTexture(m_retPlayerList[i], m_texResultList);
				
				GUI.BeginGroup(m_retPlayerList[i]);
				
				GUI.Label(m_retRank, m_eRank[i].Rank,m_StyleResultText);
				
				Matrix4x4 origianlMatrix = GUI.matrix;
				
				float x = m_retResultGroup.x + m_retPlayerList[i].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRank[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
				
				GUI.Label(m_retExp, m_eRank[i].Exp,m_StyleResultText);
				GUI.Label(m_retGp, m_eRank[i].Gp,m_StyleResultText);
				
				GUI.EndGroup();
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Reward summary for career and pro race: medal or trophy, result text, and points, GP, EXP
	/// and TP values filled in by SetBounsCareerInfo.
	/// </summary>
	private void DrawCareerBounsView()
	{
		GUI.BeginGroup(m_retResultGroup);
		
		GUI.DrawTexture(m_retResultBase, m_texResultBase);
		
		if(m_iMedalIndex!=0)
		{
			// Turns medal kind 1 to 3 into texture index 0 to 2.
			int nMLifeIndex=m_iMedalIndex-1;
			if(nMLifeIndex<0 && nMLifeIndex>2)
			{
				nMLifeIndex=-1;
			}
				
			
			// In career mode a grand prix tree shows a trophy; other trees and pro race show a
			// medal.
			if(ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
			{
				if(m_eCareerTreeType == CareerTreeType.TreeType_GrandPrix)
				{
					if(nMLifeIndex!=-1)
					{
						GUI.DrawTexture(m_retTrophy, m_texTrophy[nMLifeIndex]);
					}
				}
				else
				{
					if(nMLifeIndex!=-1)
					{
						GUI.DrawTexture(m_retMedal, m_texMedal[nMLifeIndex]);
					}
				}
			}
			else if(ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
			{
				if(nMLifeIndex!=-1)
				{
					GUI.DrawTexture(m_retMedal, m_texMedal[nMLifeIndex]);
				}
			}
		}

		// Career mode always shows TP, and shows points only outside a grand prix tree. Pro race
		// shows TP and "Level UP !" only when SetBounsCareerInfo set a TP string, which happens
		// when tech points were added this time.
		if(ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
		{
			if(m_eCareerTreeType != CareerTreeType.TreeType_GrandPrix)
			{
				GUI.DrawTexture(m_retInfoPointBack, m_texAlphaBase2 );
				GUI.Label(m_retReslutInfoPoint, m_strPoint, m_StyleInfoText);
			}
		
			GUI.DrawTexture(m_retInfoTpBack, m_texAlphaBase2 );
			GUI.Label(m_retReslutInfoTp, m_strTp, m_StyleInfoText);
		}
		else
		{
			if(m_strTp != string.Empty)
			{
				GUI.DrawTexture(m_retInfoTpBack, m_texAlphaBase2 );
				GUI.Label(m_retReslutInfoTp, m_strTp, m_StyleInfoText);
				
			GUI.Label(m_retLevelUp,"Level UP !", m_StyleColorText48);
			}
		}

		
		GUI.DrawTexture(m_retInfoTypeBack, m_texAlphaBase1 );
		GUI.Label(m_retResultInfoType, m_strResultInfoType,m_StyleColorText48);
		
		
		GUI.DrawTexture(m_retInfoGpBack, m_texAlphaBase2 );
		GUI.Label(m_retReslutInfoGp, m_strGp, m_StyleInfoText);
		
		
		GUI.DrawTexture(m_retInfoExpBack, m_texAlphaBase2);
		GUI.Label(m_retReslutInfoExp, m_strExp, m_StyleInfoText);
		
		// Moves on to the next career stage on any key press, but not while a message box is open
		// in MngGUI.
		if(m_bDrawCareerMode == true)
		{
			if(m_bFlicker)
			{
				GUI.DrawTexture(m_retTouch, m_texTouch);
			}

			// Input is ignored while any message box is listed, so the key that closes a box does
			// not also skip the summary.
			if(MngGUI.MessageBoxList.Count == 0)
			{
				if(Input.anyKeyDown)
				{
					if(m_pSceneGame != null)
					{
						m_pSceneGame.SetCareerNextStage();
					}
				}
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Builds the summary strings from the last career result. It reads m_MyPlayer and the pro race
	/// rewards, which SetRanking sets, so a ranking must have been built first or the result text
	/// stays empty.
	/// </summary>
	private void SetBounsCareerInfo()
	{
		m_UpdateCareer = m_pCareerMng.GetLastCareerResult();
		
		// Medal kind comes from the career update; in pro race it is overwritten below from the
		// final rank.
		m_iMedalIndex = (int)m_UpdateCareer.btMedalKind;
		
		int nTotalPoint = 0;
		// Points total for each medal kind: 1 gives 100, 2 gives 75, 3 gives 50, and 0 or any
		// other value gives 0.
		if(m_iMedalIndex == 0)
		{
			nTotalPoint = 0;
		}
		else if(m_iMedalIndex == 1)
		{
			nTotalPoint = 100;
		}
		else if(m_iMedalIndex == 2)
		{
			nTotalPoint = 75;
		}
		else if(m_iMedalIndex == 3)
		{
			nTotalPoint = 50;
		}
		
		// Points gained over what the tree already held. For example, holding 50 and earning kind
		// 2 gives 75 - 50 = 25, shown as "25 PT". Any result below 0 or above 100 is shown as 0.
		int nPointIncrease = nTotalPoint - m_iCurMedalPoint;
		if(nPointIncrease<0 || nPointIncrease>100)
		{
			nPointIncrease = 0;
		}
		
		m_strResultInfoType = string.Empty;
		
		// In career mode the result text depends on the game mode: final rank, black cubes hit,
		// cubes missed, or lives left. Values outside the listed cases leave the text empty.
		if(ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
		{
			if(m_MyPlayer!=null)
			{
				int nint = m_MyPlayer.FinalRank;
				if(PlayMng.GetGameMode()==_GameMode_.MODE_EXTREAM ||
					PlayMng.GetGameMode()==_GameMode_.MODE_TIMELIMIT||
					PlayMng.GetGameMode()==_GameMode_.MODE_BURNOUT||
					PlayMng.GetGameMode()==_GameMode_.MODE_THUNDERBOLT||
					PlayMng.GetGameMode()==_GameMode_.MODE_NOTUNE )
				{
					nint = m_MyPlayer.FinalRank;
					switch(nint)
					{
					case 0:	m_strResultInfoType = "You 1st"; break;
					case 1: m_strResultInfoType = "You 2nd"; break;
					case 2: m_strResultInfoType = "You 3rd"; break;
					}
				}
				else if(PlayMng.GetGameMode()==_GameMode_.MODE_DANGERZONE)
				{
					nint = m_MyPlayer.NumBlackCube;
					switch(nint)
					{
					case 0:	m_strResultInfoType = "All Clear"; break;
					case 1: m_strResultInfoType = "1 Missed"; break;
					case 2: m_strResultInfoType = "2 Missed"; break;
					case 3: m_strResultInfoType = "3 Missed"; break;
					case 4: m_strResultInfoType = "4 Missed"; break;
					}
				}
				else if(PlayMng.GetGameMode()==_GameMode_.MODE_TAKECUBE)
				{
					// Twelve cubes count as a full clear; for example 9 taken shows "3 Missed".
					if(m_MyPlayer.NumTakeCube >= 12)
					{
						m_strResultInfoType = "All Clear";
					}
					else
					{
						nint = 12-m_MyPlayer.NumTakeCube;
						m_strResultInfoType = nint.ToString() + " Missed";
					}
				}
				else if(PlayMng.GetGameMode()==_GameMode_.MODE_NEVERBRAKEDOWN)
				{
					// Five lives left counts as a full clear, and each lost life is one miss, down
					// to 3 lives; below that no text is set.
					nint = m_MyPlayer.NumLife;
					switch(nint)
					{
					case 5:	m_strResultInfoType = "All Clear"; break;
					case 4: m_strResultInfoType = "1 Missed"; break;
					case 3: m_strResultInfoType = "2 Missed"; break;
					}
				}
				else if(PlayMng.GetGameMode() == _GameMode_.MODE_END ||
				        PlayMng.GetGameMode() == _GameMode_.MODE_KNOCKDOWN ||
				        PlayMng.GetGameMode() == _GameMode_.MODE_TUTORIAL)
				{
					m_strResultInfoType = "Clear!!";
				}
				else
				{
					nint = m_MyPlayer.FinalRank;
					switch(nint)
					{
					case 0:	m_strResultInfoType = "You 1st"; break;
					case 1: m_strResultInfoType = "You 2nd"; break;
					case 2: m_strResultInfoType = "You 3rd"; break;
					}
				}
			}
			
			m_strPoint	= nPointIncrease.ToString()+" PT";
			m_strGp		= m_UpdateCareer.uiRewardGP.ToString()+" GP";
			m_strExp	= m_UpdateCareer.uiRewardEXP.ToString()+" EXP";
			m_strTp		= m_UpdateCareer.uiTechnicalPoint.ToString()+" TP";
		}
		else if(ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
		{
			// In pro race the medal follows the final rank: not reaching the goal, or any rank
			// past third, gives "You Lose" and no medal.
			if(m_MyPlayer!=null)
			{
				if(m_MyPlayer.m_eUserState != USER_STATE.STATE_GOAL)
				{
					m_strResultInfoType = "You Lose";
					m_iMedalIndex = 0;
				}
				else
				{
					// FinalRank starts at 0, so 0 is first place and medal kind 1.
					int nint = m_MyPlayer.FinalRank;
					switch(nint)
					{
					case 0:
						m_strResultInfoType = "You're Winner!";
						m_iMedalIndex=1;
						break;
					case 1:
						m_strResultInfoType = "You 2nd";
						m_iMedalIndex=2;
						break;
					case 2:
						m_strResultInfoType = "You 3rd"; 
						m_iMedalIndex=3;
						break;
					default:
						m_strResultInfoType = "You Lose";
						m_iMedalIndex = 0;
						break;
					}
				}
			}

			// The points line here still comes from the medal kind of the career update read
			// above, not from the medal recomputed from rank.
			m_strPoint	= nPointIncrease.ToString()+" PT";
			m_strGp		= m_iProRaceGp.ToString()+" GP";
			m_strExp		= m_iProRaceExp.ToString()+" EXP";
			
			// An empty TP string is what hides the TP line and the "Level UP !" text in
			// DrawCareerBounsView.
			if(m_pSceneGame.GetAddTechPointInThisTime()>0){
				m_strTp		= m_pSceneGame.GetAddTechPointInThisTime()+" TP";
			}else{
				m_strTp		= string.Empty;
			}
		}
	}
	
	/// <summary>
	/// The panel is drawn inside its group, while the Retry and Exit buttons are drawn after
	/// EndGroup in screen or native coordinates. Retry restarts the run, and Exit calls
	/// SetNextStage.
	/// </summary>
	private void DrawTimeAttack()
	{
		GUI.BeginGroup(m_retTimeReslutGroup);
		
		GUI.DrawTexture(m_retReslutText, m_texResults);
		GUI.Label(m_retTrackName, m_strTrackName, m_StyleColorText);
		
		GUI.DrawTexture(m_retTimeDataBase[0], m_texResultList);
		GUI.Label(m_retTimeDataName[0], "Record",m_StyleColorText);
		GUI.Label(m_retTimeData[0], m_strTimeRecord, m_StyleInfoText);
		
		GUI.DrawTexture(m_retTimeDataBase[1], m_texResultList);
		GUI.Label(m_retTimeDataName[1], "Previous",m_StyleColorText);
		GUI.Label(m_retTimeData[1], m_strTimePrevious, m_StyleInfoText);
		
		GUI.DrawTexture(m_retTimeDataBase[2], m_texResultList);
		GUI.Label(m_retTimeDataName[2], "Split",m_StyleColorText);
		GUI.Label(m_retTimeData[2], m_strTimeSplit, m_StyleInfoText);
		
		GUI.EndGroup();
		
		
		if (GUI.Button(m_retTimeRetry, "Retry",m_StyleButton))
		{
			if(m_pSceneGame != null)
			{
				m_pSceneGame.SetReStart();
			}
		}
		
		if (GUI.Button(m_retTimeExit, "Exit",m_StyleButton))
		{
			if(m_pSceneGame != null)
			{
				m_pSceneGame.SetNextStage();
			}
		}
	}

	/// <summary>
	/// Ranking list with the time column, used by both the plain and the career list modes. In
	/// single mode it also shows the blinking prompt and moves on to the next stage on a key press.
	/// </summary>
	private void DrawPlayerRank()
	{
		GUI.BeginGroup(m_retResultGroup);
		
		GUI.DrawTexture(m_retResultBase, m_texResultBase);

		GUI.DrawTexture(m_retRankName, m_texRankName);
		GUI.DrawTexture(m_retNickName, m_texNickName);
		GUI.DrawTexture(m_retTimeName, m_texTimeName);
		
		// Same win-then-lose row order as DrawBounsView, with the time in place of EXP and GP.
		if(m_bTeam == true)
		{
			GUI.Label(m_retWinTeam, "WIN",m_StyleColorText);
			
			for(int i=0;i<m_eRankWin.Length;i++)
			{
				if(m_eRankWin[i].Team == _TEAM_.TEAM_BLUE)
				{
					GUI.DrawTexture(m_retPlayerList[i], m_texResultBlueList);
				}
				else if(m_eRankWin[i].Team == _TEAM_.TEAM_RED)
				{
					GUI.DrawTexture(m_retPlayerList[i], m_texResultRedList);
				}
				
				GUI.BeginGroup(m_retPlayerList[i]);
				
				GUI.Label(m_retRank, m_eRankWin[i].Rank,m_StyleResultText);
				
				Matrix4x4 origianlMatrix = GUI.matrix;
				
				float x = m_retResultGroup.x + m_retPlayerList[i].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRankWin[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
				
				GUI.Label(m_retTime, m_eRankWin[i].time,m_StyleResultText);
				GUI.EndGroup();
			}
			
			for(int i=0;i<m_eRankLose.Length;i++)
			{
				if(m_eRankLose[i].Team == _TEAM_.TEAM_BLUE)
				{
					GUI.DrawTexture(m_retPlayerList[i+m_eRankWin.Length], m_texResultBlueList);
				}
				else if(m_eRankLose[i].Team == _TEAM_.TEAM_RED)
				{
					GUI.DrawTexture(m_retPlayerList[i+m_eRankWin.Length], m_texResultRedList);
				}
				
				GUI.BeginGroup(m_retPlayerList[i+m_eRankWin.Length]);
				
				GUI.Label(m_retRank, m_eRankLose[i].Rank,m_StyleResultText);
				
				Matrix4x4 origianlMatrix = GUI.matrix;
				
				float x = m_retResultGroup.x + m_retPlayerList[i+m_eRankWin.Length].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i+m_eRankWin.Length].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRankLose[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
				
				GUI.Label(m_retTime, m_eRankLose[i].time,m_StyleResultText);
				GUI.EndGroup();
			}
		}
		else if(m_eRank != null && m_eRank.Length <= 6)
		{
			for(int i=0;i<m_eRank.Length;i++)
			{
				GUI.DrawTexture(m_retPlayerList[i], m_texResultList);
				
				GUI.BeginGroup(m_retPlayerList[i]);
				
				GUI.Label(m_retRank, m_eRank[i].Rank,m_StyleResultText);

				Matrix4x4 origianlMatrix = GUI.matrix;
				float x = m_retResultGroup.x + m_retPlayerList[i].x + m_retNick.x + (m_retNick.width)/2.0f;
				float y = m_retResultGroup.y + m_retPlayerList[i].y + m_retNick.y + (m_retNick.height)/2.0f;
				
				x*=m_fSizeX;
				y*=m_fSizeY;
				
				x-=x*fFontSize;
				y-=y*fFontSize;
				
				GUI.matrix = Matrix4x4.TRS(new Vector3(x,y,0),Quaternion.identity, new Vector3(fFontSize* m_fSizeX,fFontSize* m_fSizeY,1.0f));
				GUI.Label(m_retNick, m_eRank[i].Nick,m_StyleNickName);
				GUI.matrix = origianlMatrix;
			
				GUI.Label(m_retTime, m_eRank[i].time,m_StyleResultText);
				GUI.EndGroup();
			}
		}

		// Only the career list path sets m_bDrawSingleMode, so the plain player list has no prompt
		// and no key-press advance here.
		if(m_bDrawSingleMode == true)
		{
			if(m_bFlicker)
			{
				GUI.DrawTexture(m_retTouch, m_texTouch);
			}
			
			// A key press is ignored while a message box is open, so it cannot skip the list by
			// accident.
			if(MngGUI.MessageBoxList.Count == 0)
			{
				if(Input.anyKeyDown)
				{
					if(m_pSceneGame != null)
					{
						m_pSceneGame.SetNextStage();
					}
				}
			}
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Centres icount rows of 64 pixels in the 512-high base: the top is 256 - icount*32. For
	/// example 4 rows start at 128, 192, 256 and 320. All six slots are moved, column headers go 25
	/// pixels above the first row, and the WIN label sits 100 pixels to its left.
	/// </summary>
	private void ResetResultPos(int icount)
	{
		float ypos = icount*64;
		
		float ft = ((float)256 - (float)ypos/2);
		if(m_retPlayerList.Length>0)
		{
			for(int i=0;i<m_retPlayerList.Length;i++)
			{
				m_retPlayerList[i].y = ft + (i*64);
			}
			m_retRankName.y = m_retPlayerList[0].y-25;
			m_retNickName.y = m_retPlayerList[0].y-25;
			m_retTimeName.y = m_retPlayerList[0].y-25;
			m_retExpName.y = m_retPlayerList[0].y-25;
			m_retGpName.y = m_retPlayerList[0].y-25;
			
			m_retWinTeam.x = m_retPlayerList[0].x - 100;
			m_retWinTeam.y = m_retPlayerList[0].y;
		}
	}
	
	/// <summary>
	/// Turns m_listRank into display rows. It needs both the list from SetRankingList and the
	/// scene's final result; if either is missing, the earlier rows and team split stay as they
	/// were.
	/// </summary>
	private void SetRanking()
	{
		GS_ST.GC_FinalResult[]	pResult = null;
		if(m_pSceneGame != null)
		{
			pResult = m_pSceneGame.GetFinalResult();
			
			m_TeamResult = m_pSceneGame.GetTeamPrize();
		}

		if(m_listRank!=null && pResult != null)
		{
			ResetResultPos(m_listRank.Count);
			
			m_eRank = new UIRank[m_listRank.Count];
			
			for(int i=0;i<m_listRank.Count;i++)
			{
				GamePlayer pOneRank = m_listRank[i] as GamePlayer;
				// Players who reached the goal show a 1-based rank and a formatted time. Quit or
				// knocked-out players show "-" and OUT, any other state shows "-" and RETIRE, and
				// both get fTime -1.
				if(pOneRank.IsGoal_IN()== true)
				{
					m_eRank[i].Rank = (pOneRank.FinalRank+1).ToString();
					m_eRank[i].Nick = pOneRank.m_strNickName;
					
					m_eRank[i].time = GetTimeRecord(pOneRank.GetFinalRecord());
					
					m_eRank[i].Team = pOneRank.m_eTeam;
					
					m_eRank[i].fTime = pOneRank.GetFinalRecord();
				}
				else if(pOneRank.m_eUserState == USER_STATE.STATE_QUIT || pOneRank.m_eUserState == USER_STATE.STATE_KNOCKDOWN_OUT)
				{
					m_eRank[i].Rank = "-";
					m_eRank[i].Nick = pOneRank.m_strNickName;
					
					m_eRank[i].time = "OUT";
					
					m_eRank[i].Team = pOneRank.m_eTeam;
					
					m_eRank[i].fTime = -1.0f;
				}
				else
				{
					m_eRank[i].Rank = "-";
					m_eRank[i].Nick = pOneRank.m_strNickName;
					
					m_eRank[i].time = "RETIRE";
					
					m_eRank[i].Team = pOneRank.m_eTeam;
					
					m_eRank[i].fTime = -1.0f;
				}
				
				// EXP and GP stay "0" unless a final result entry with the same UID is found; only
				// the first match is used.
				m_eRank[i].Exp = "0";
				m_eRank[i].Gp = "0";
				
				for(int j=0;j<pResult.Length;++j)
				{
					if(pOneRank.m_PlayerUID == pResult[j].uiUID )
					{
						// The local player's rewards are kept apart for the pro race summary in
						// SetBounsCareerInfo.
						if(pOneRank.m_bMySelfPlayer)
						{
							m_iProRaceExp		= pResult[j].iAddExp;  
							m_iProRaceGp		= pResult[j].iAddGP;  
						}
						
						
						m_eRank[i].Exp = pResult[j].iAddExp.ToString();
						m_eRank[i].Gp = pResult[j].iAddGP.ToString();
						break;
					}
				}
				
				// The local player found here is what SetBounsCareerInfo reads for rank, cubes and
				// lives.
				if(pOneRank.m_bMySelfPlayer)
				{
					m_MyPlayer = pOneRank;
				}
			}
			
			// The split needs the team prize from the scene; each row goes to winners when its
			// team, cast to int, equals btWinTeam, and to losers otherwise, keeping the rank order
			// within each side.
			if(m_bTeam && m_TeamResult != null)
			{
				// Both arrays start at full size because the split is unknown ahead of time, and
				// are trimmed to the counts filled after the loop.
				m_eRankWin	= new UIRank[m_eRank.Length];
				m_eRankLose	= new UIRank[m_eRank.Length];
				
				int nWinTeamCount		= 0;
				int nLoseTeamCount		= 0;
				
				for(int i=0;i<m_eRank.Length;i++)
				{
					if(m_TeamResult.btWinTeam == (int)m_eRank[i].Team)
					{
						m_eRankWin[nWinTeamCount]	= m_eRank[i];
						nWinTeamCount++;
					}
					else
					{
						m_eRankLose[nLoseTeamCount]	= m_eRank[i];
						nLoseTeamCount++;
					}
				}
				
				Array.Resize(ref m_eRankWin, nWinTeamCount);
				Array.Resize(ref m_eRankLose, nLoseTeamCount);
			}
		}
	}
	
	/// <summary>
	/// Formats seconds as two-digit minutes, seconds and hundredths. For example 83.456 gives
	/// minute 1, second 23 and hundredths 8345 % 100 = 45, so "01:23:45".
	/// </summary>
	private string GetTimeRecord(float time)
	{
		string recordtime = string.Empty;
		
		int minute	= (int)(time/60);
		int second	= (int)(time%60);
		// Hundredths come from the whole time scaled by 100 and truncated, then the last two
		// digits.
		int sec		= (int)(time*100)%100;
		
		recordtime = (minute/10).ToString()+(minute%10).ToString()+":"
		            +(second/10).ToString()+(second%10).ToString() +":"
					+(sec/10).ToString()+(sec%10).ToString();
		
		return recordtime;
	}
	
	/// <summary>
	/// Formats a time given in hundredths of a second, the unit used by the time-attack best
	/// record, in the same mm:ss:hh form.
	/// </summary>
	private string GetGameCenterRecord(float time)
	{
		string recordtime = string.Empty;
		
		// Negative values and values above 600000 hundredths (100 minutes) give the dash
		// placeholder.
		if(time<0 || time>600000)
		{
			return "--:--:--";
		}
		
		// For example 8345 gives hundredths 45, whole seconds 83, so minute 1 and second 23, shown
		// as "01:23:45".
		int sec = (int)time%100;
		
		double fSec = (time*0.01);
		int nSec = (int)(fSec);
		
		int minute	= nSec/60;
		int second	= nSec%60;
		
		recordtime = (minute/10).ToString()+(minute%10).ToString()+":"
		            +(second/10).ToString()+(second%10).ToString() +":"
					+(sec/10).ToString()+(sec%10).ToString();
		
		return recordtime;
	}
	
	/// <summary>
	/// Must be called before any SetDraw method that builds a ranking, or SetRanking has no players
	/// to show.
	/// </summary>
	public void SetRankingList(ArrayList list)
	{
		m_listRank = list;
	}
}
