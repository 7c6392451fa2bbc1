/*
 * Shows the player's profile screen with Unity's immediate-mode GUI. Start first waits for
 * GUIResourcesLoad to load the asset bundles, textures and styles. It then lays out rectangles in
 * a 1024x512 panel space, asks DataMng for user info and sets m_bLoadDone, and OnGUI draws nothing
 * until that flag is set. SetProFile receives a driver profile and, through SetMyInfo, turns it
 * into cached display strings and a gauge width, so OnGUI mostly just draws them. OnDestroy
 * unloads the same six bundles that GUIResourcesLoad loaded.
 */
using System.Collections;
using UnityEngine;

public class ProfileGUI : MonoBehaviour
{
	/// <summary>
	/// Checked in OnGUI together with m_bLoadDone; both must be true before anything is drawn.
	/// </summary>
	private bool m_bDraw = true;

	/// <summary>
	/// Index into m_objGradeIcon found by GetGradeIndex; -1 makes DrawPrfile skip the grade icon.
	/// </summary>
	private int m_iGradeIconIndex = -1;

	private string m_strGradeText = string.Empty;

	private string m_strNickName = string.Empty;

	private string m_strCurLevel = string.Empty;

	private string m_strMaxLevel = string.Empty;

	private string m_strGP = string.Empty;

	private string m_strCash = string.Empty;

	private string m_strTP = string.Empty;

	private string m_strMedalGold = string.Empty;

	private string m_strMedalSilver = string.Empty;

	private string m_strMedalBronze = string.Empty;

	private string m_strTrophyGold = string.Empty;

	private string m_strTrophysilver = string.Empty;

	private string m_strTrophyBronze = string.Empty;

	private string m_strCareerProgress = string.Empty;

	private string m_strMasterLevel = string.Empty;

	/// <summary>
	/// Screen width the current layout was computed for; it starts at 0, so the first OnGUI after
	/// loading always computes a layout.
	/// </summary>
	private int m_CurHorizontalRes;

	private bool m_bLoadDone;

	private GS_ST.GC_DriverProfile m_MyProfile;

	private CareerMng m_pCareerMng;

	public Rect m_retSceneName;

	public Rect m_retBasePlaneGroup;

	public Rect m_retBackButton;

	public Rect m_retBase;

	public Rect m_retInfoBase1;

	public Rect m_retInfoBase2;

	public Rect m_retCareerText;

	public Rect m_retProRaceText;

	public Rect m_retMatchText;

	public Rect m_retTimeText;

	public Rect m_retCareerTotal;

	public Rect m_retProRaceTotal;

	public Rect m_retMatchTotal;

	public Rect m_retTimeTotal;

	public Rect m_retMedal1;

	public Rect m_retMedal2;

	public Rect m_retMedal3;

	public Rect m_retTrophy1;

	public Rect m_retTrophy2;

	public Rect m_retTrophy3;

	public Rect m_retGradeIcon;

	public Rect m_retGradeText;

	public Rect m_retNickName;

	public Rect m_retLevelBase;

	public Rect m_retLevelGroup;

	public Rect m_retLevelGauge;

	public Rect m_retCurLevel;

	public Rect m_retCenLevel;

	public Rect m_retMaxLevel;

	public Rect m_retMyGp;

	public Rect m_retMyCash;

	public Rect m_retMyTp;

	public Rect m_retGp;

	public Rect m_retCash;

	public Rect m_retTp;

	public Rect m_retMedalGoldCnt;

	public Rect m_retMedalSilverCnt;

	public Rect m_retMedalBronzeCnt;

	public Rect m_retTrophyGoldCnt;

	public Rect m_retTrophySilverCnt;

	public Rect m_retTrophyBronzeCnt;

	public Rect m_retMasterLevel;

	private Texture2D m_texProfile;

	private Texture2D m_texBase;

	private Texture2D m_texInfoBase;

	private Object[] m_objGradeIcon;

	private Texture2D[] m_texMedal;

	private Texture2D[] m_texTrophy;

	private Texture2D m_texLevelGaugeBase;

	private Texture2D m_texLevelGauge;

	private GUIStyle m_StyleBackButton;

	private GUIStyle m_StyleColorText;

	private GUIStyle m_StyleNormalText;

	private GUIStyle m_StyleNickName;

	public Font m_FontNickName;

	/// <summary>
	/// Ratio of the real screen size to MngGUI's native resolution; set to 1 by ReSetGUIPosition
	/// and used only to place the scaled nickname.
	/// </summary>
	private float m_fSizeX;

	private float m_fSizeY;

	/// <summary>
	/// Extra scale applied to the nickname label around its own center in DrawPrfile.
	/// </summary>
	public float fFontSize = 2f;

	private void Awake()
	{
	}

	/// <summary>
	/// Releases exactly the bundle paths loaded in GUIResourcesLoad.
	/// </summary>
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Profile.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
		AssetBundleMng.DestroyBundle("GUI/GradeIconS.unity3d");
	}

	/// <summary>
	/// Each bundle load is awaited in turn before any asset is taken from it. Bundles are loaded by
	/// their ".unity3d" path, but assets are looked up by the same path without the extension.
	/// </summary>
	private IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Profile.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/GradeIconS.unity3d"));
		m_texProfile = AssetBundleMng.LoadAsset("GUI/Home", "menu_profile_n") as Texture2D;
		m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;
		m_texInfoBase = AssetBundleMng.LoadAsset("GUI/Profile", "profilebase") as Texture2D;
		// Loads every asset of the grade icon bundle; GetGradeIndex later finds an entry by its
		// name.
		m_objGradeIcon = AssetBundleMng.LoadAllAsset("GUI/GradeIconS");
		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = (AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D);
		m_StyleBackButton.active.background = (AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D);
		// Slots 0, 1 and 2 hold gold, silver and bronze, the same order DrawPrfile pairs with the
		// count labels.
		m_texMedal = new Texture2D[3];
		m_texMedal[0] = (AssetBundleMng.LoadAsset("GUI/Career", "career_medal_gold") as Texture2D);
		m_texMedal[1] = (AssetBundleMng.LoadAsset("GUI/Career", "career_medal_silver") as Texture2D);
		m_texMedal[2] = (AssetBundleMng.LoadAsset("GUI/Career", "career_medal_bronze") as Texture2D);
		m_texTrophy = new Texture2D[3];
		m_texTrophy[0] = (AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_gold") as Texture2D);
		m_texTrophy[1] = (AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_silver") as Texture2D);
		m_texTrophy[2] = (AssetBundleMng.LoadAsset("GUI/Career", "career_trophy_bronze") as Texture2D);
		m_texLevelGaugeBase = (AssetBundleMng.LoadAsset("GUI/Garage", "profile_levelbase") as Texture2D);
		m_texLevelGauge = (AssetBundleMng.LoadAsset("GUI/Garage", "profile_levelgauge") as Texture2D);
		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor = new Color(1f, 0.6823f, 0f);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;
		m_StyleNormalText = new GUIStyle();
		m_StyleNormalText.font = MngGUI.GetFont(30);
		m_StyleNormalText.normal.textColor = Color.white;
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		// The nickname font comes from Resources, not from a bundle, so OnDestroy does not release
		// it.
		m_FontNickName = (Resources.Load("Fonts/gulim", typeof(Font)) as Font);
		m_StyleNickName = new GUIStyle();
		m_StyleNickName.font = m_FontNickName;
		m_StyleNickName.normal.textColor = Color.white;
		m_StyleNickName.alignment = TextAnchor.MiddleCenter;
		// Localized text drawn in place of the exp numbers once the level reaches 55.
		m_strMasterLevel = DataMng.m_StringTable.GetMsgString("GUI_PROFILE_MSG_0");
	}

	/// <summary>
	/// Used when MngGUI.GUIRatio() is true: it centres the panel on the real screen in pixels at
	/// scale 1. With a 1280x720 screen the group starts at (215, 124); Screen.width / 2 is integer
	/// division. It recomputes only when the width changes.
	/// </summary>
	private void ReSetGUIPosition()
	{
		if (m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_retSceneName = new Rect((float)(Screen.width / 2 - 118), 10f, 256f, 64f);
			m_retBasePlaneGroup = new Rect((float)(Screen.width / 2 - 425), (float)(Screen.height / 2 - 236), 1024f, 512f);
			m_fSizeX = 1f;
			m_fSizeY = 1f;
		}
	}

	/// <summary>
	/// Centres the panel on MngGUI's native resolution and stores the scale to the real screen. A
	/// 1920x1080 screen over a 1280x720 native size gives m_fSizeX = m_fSizeY = 1.5. Like
	/// ReSetGUIPosition, it reacts only to a change in width.
	/// </summary>
	private void InitGUIPostion()
	{
		if (m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 118f, 10f, 256f, 64f);
			m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2f - 425f, MngGUI.m_nativeVerticalRes / 2f - 236f, 1024f, 512f);
			m_fSizeX = (float)Screen.width / MngGUI.m_nativeHorizontalRes;
			m_fSizeY = (float)Screen.height / MngGUI.m_nativeVerticalRes;
		}
	}

	/// <summary>
	/// Runs as a coroutine so the rectangles are set only after every texture and style exists.
	/// Most rectangles are relative to m_retBasePlaneGroup, because DrawPrfile draws them inside
	/// that group.
	/// </summary>
	private IEnumerator Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());
		m_retBase = new Rect(0f, 0f, 1024f, 512f);
		m_retBackButton = new Rect(0f, 0f, 128f, 64f);
		m_retInfoBase1 = new Rect(37f, 30f, 1024f, 256f);
		m_retInfoBase2 = new Rect(37f, 265f, 1024f, 256f);
		m_retCareerText = new Rect(40f, 310f, 128f, 64f);
		m_retProRaceText = new Rect(46f, 370f, 150f, 64f);
		m_retTimeText = new Rect(22f, 359f, 233f, 64f);
		m_retMatchText = new Rect(11f, 400f, 256f, 64f);
		m_retCareerTotal = new Rect(245f, 330f, 110f, 32f);
		m_retProRaceTotal = new Rect(245f, 390f, 110f, 32f);
		m_retTimeTotal = new Rect(245f, 376f, 110f, 32f);
		m_retMatchTotal = new Rect(245f, 415f, 110f, 32f);
		m_retMedal1 = new Rect(340f, 300f, 128f, 64f);
		m_retMedal2 = new Rect(495f, 300f, 128f, 64f);
		m_retMedal3 = new Rect(640f, 300f, 128f, 64f);
		m_retTrophy1 = new Rect(370f, 380f, 64f, 64f);
		m_retTrophy2 = new Rect(525f, 380f, 64f, 64f);
		m_retTrophy3 = new Rect(670f, 380f, 64f, 64f);
		m_retGradeIcon = new Rect(80f, 80f, 128f, 64f);
		m_retGradeText = new Rect(75f, 150f, 128f, 64f);
		m_retNickName = new Rect(297f, 68f, 256f, 64f);
		m_retLevelBase = new Rect(300f, 130f, 256f, 16f);
		// Starts at the same place and size as m_retLevelBase. SetMyInfo narrows its width, and
		// the group clips the full-width m_retLevelGauge inside it to form the gauge fill.
		m_retLevelGroup = new Rect(300f, 130f, 256f, 16f);
		m_retLevelGauge = new Rect(0f, 0f, 256f, 16f);
		m_retCurLevel = new Rect(250f, 160f, 160f, 32f);
		m_retCenLevel = new Rect(410f, 160f, 32f, 32f);
		m_retMaxLevel = new Rect(450f, 160f, 160f, 32f);
		m_retMyGp = new Rect(560f, 60f, 160f, 32f);
		m_retMyCash = new Rect(560f, 120f, 160f, 32f);
		m_retMyTp = new Rect(560f, 180f, 160f, 32f);
		m_retGp = new Rect(730f, 60f, 64f, 32f);
		m_retCash = new Rect(730f, 120f, 80f, 32f);
		m_retTp = new Rect(730f, 180f, 64f, 32f);
		m_retMedalGoldCnt = new Rect(450f, 315f, 64f, 32f);
		m_retMedalSilverCnt = new Rect(605f, 315f, 64f, 32f);
		m_retMedalBronzeCnt = new Rect(750f, 315f, 64f, 32f);
		m_retTrophyGoldCnt = new Rect(450f, 400f, 64f, 32f);
		m_retTrophySilverCnt = new Rect(605f, 400f, 64f, 32f);
		m_retTrophyBronzeCnt = new Rect(750f, 400f, 64f, 32f);
		m_retMasterLevel = new Rect(172f, 155f, 512f, 32f);
		// Sends the request for the UID stored in DataMng.m_UserInfo.
		DataMng.AskForUserInfo(DataMng.m_UserInfo.uiUID);
		if (Application.platform == RuntimePlatform.Android)
		{
			ClientMain.EnableAds();
		}
		// Set last, so OnGUI never touches a texture or style before it has been assigned.
		m_bLoadDone = true;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Layout is refreshed before any drawing, so a change in width takes effect in the same frame.
	/// The title texture is drawn outside the panel group.
	/// </summary>
	private void OnGUI()
	{
		if (m_bLoadDone)
		{
			if (m_bDraw)
			{
				if (MngGUI.GUIRatio())
				{
					ReSetGUIPosition();
				}
				else
				{
					InitGUIPostion();
				}
				// GUI.Button returns true in the frame of the click, and BackButton then changes
				// the scene straight away.
				if (GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton))
				{
					BackButton();
				}
				GUI.DrawTexture(m_retSceneName, m_texProfile);
				DrawPrfile();
			}
		}
	}

	/// <summary>
	/// Everything between BeginGroup and the final EndGroup uses coordinates relative to the panel.
	/// </summary>
	private void DrawPrfile()
	{
		GUI.BeginGroup(m_retBasePlaneGroup);
		GUI.DrawTexture(m_retBase, m_texBase);
		GUI.DrawTexture(m_retInfoBase1, m_texInfoBase);
		if (m_iGradeIconIndex != -1)
		{
			GUI.DrawTexture(m_retGradeIcon, (Texture2D)m_objGradeIcon[m_iGradeIconIndex]);
		}
		GUI.Label(m_retGradeText, m_strGradeText, m_StyleColorText);
		// Saved so that only the nickname is drawn under the scaling matrix.
		Matrix4x4 matrix = GUI.matrix;
		// The pivot is the nickname's centre in screen space, and the translation is pivot × (1 −
		// fFontSize), so that centre stays fixed while the label grows. For example, with the
		// group at (215, 124), scale 1 and fFontSize 2, the pivot is (640, 224) and the
		// translation is (−640, −224); −640 + 2 × 640 puts the centre back at 640.
		float fPivotX = m_retBasePlaneGroup.x + m_retNickName.x + m_retNickName.width / 2f;
		float fPivotY = m_retBasePlaneGroup.y + m_retNickName.y + m_retNickName.height / 2f;
		fPivotX *= m_fSizeX;
		fPivotY *= m_fSizeY;
		fPivotX -= fPivotX * fFontSize;
		fPivotY -= fPivotY * fFontSize;
		GUI.matrix = Matrix4x4.TRS(new Vector3(fPivotX, fPivotY), Quaternion.identity, new Vector3(fFontSize * m_fSizeX, fFontSize * m_fSizeY, 1f));
		GUI.Label(m_retNickName, m_strNickName, m_StyleNickName);
		// Restores the saved matrix; without this, every later element would be scaled too.
		GUI.matrix = matrix;
		GUI.DrawTexture(m_retLevelBase, m_texLevelGaugeBase);
		// The inner group clips the gauge texture to the width that SetMyInfo computed.
		GUI.BeginGroup(m_retLevelGroup);
		GUI.DrawTexture(m_retLevelGauge, m_texLevelGauge);
		GUI.EndGroup();
		// At level 55 or more, one master label replaces the current/max exp pair.
		if (DataMng.m_UserInfo.GetLevel() >= 55)
		{
			GUI.Label(m_retMasterLevel, m_strMasterLevel, m_StyleColorText);
		}
		else
		{
			// The same GUIStyle objects are shared by many labels across frames. Alignment is
			// changed for each label and put back to MiddleCenter, which later labels and the next
			// frame rely on.
			m_StyleColorText.alignment = TextAnchor.MiddleRight;
			GUI.Label(m_retCurLevel, m_strCurLevel, m_StyleColorText);
			m_StyleColorText.alignment = TextAnchor.MiddleLeft;
			GUI.Label(m_retMaxLevel, m_strMaxLevel, m_StyleColorText);
			m_StyleColorText.alignment = TextAnchor.MiddleCenter;
			GUI.Label(m_retCenLevel, " / ", m_StyleColorText);
		}
		m_StyleNormalText.alignment = TextAnchor.MiddleRight;
		GUI.Label(m_retMyGp, m_strGP, m_StyleNormalText);
		GUI.Label(m_retMyCash, m_strCash, m_StyleNormalText);
		GUI.Label(m_retMyTp, m_strTP, m_StyleNormalText);
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		m_StyleColorText.alignment = TextAnchor.MiddleLeft;
		GUI.Label(m_retGp, "GP", m_StyleColorText);
		GUI.Label(m_retCash, "TQ", m_StyleColorText);
		GUI.Label(m_retTp, "TP", m_StyleColorText);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;
		GUI.DrawTexture(m_retInfoBase2, m_texInfoBase);
		GUI.Label(m_retCareerText, "Career", m_StyleColorText);
		GUI.Label(m_retCareerTotal, m_strCareerProgress, m_StyleNormalText);
		GUI.Label(m_retProRaceText, "Pro Race", m_StyleColorText);
		// Unlike the other figures, this total is read from DataMng on every frame rather than
		// cached.
		GUI.Label(m_retProRaceTotal, DataMng.m_GameRecord.m_RecordData.GetTotalProrRceCount().ToString(), m_StyleNormalText);
		m_StyleNormalText.alignment = TextAnchor.MiddleLeft;
		GUI.DrawTexture(m_retMedal1, m_texMedal[0]);
		GUI.Label(m_retMedalGoldCnt, m_strMedalGold, m_StyleNormalText);
		GUI.DrawTexture(m_retMedal2, m_texMedal[1]);
		GUI.Label(m_retMedalSilverCnt, m_strMedalSilver, m_StyleNormalText);
		GUI.DrawTexture(m_retMedal3, m_texMedal[2]);
		GUI.Label(m_retMedalBronzeCnt, m_strMedalBronze, m_StyleNormalText);
		GUI.DrawTexture(m_retTrophy1, m_texTrophy[0]);
		GUI.Label(m_retTrophyGoldCnt, m_strTrophyGold, m_StyleNormalText);
		GUI.DrawTexture(m_retTrophy2, m_texTrophy[1]);
		GUI.Label(m_retTrophySilverCnt, m_strTrophysilver, m_StyleNormalText);
		GUI.DrawTexture(m_retTrophy3, m_texTrophy[2]);
		GUI.Label(m_retTrophyBronzeCnt, m_strTrophyBronze, m_StyleNormalText);
		m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
		GUI.EndGroup();
	}

	/// <summary>
	/// Stores the profile and rebuilds every cached display value; until it is called, the labels
	/// show empty strings and no grade icon is drawn.
	/// </summary>
	public void SetProFile(GS_ST.GC_DriverProfile sProFile)
	{
		m_MyProfile = sProFile;
		SetMyInfo();
	}

	private void SetMyInfo()
	{
		// The level comes from DataMng.m_UserInfo, not from the profile passed in.
		m_strGradeText = "LV. " + DataMng.m_UserInfo.GetLevel();
		m_iGradeIconIndex = GetGradeIndex(DataMng.m_UserInfo.GetLevel());
		m_strNickName = NetMng.GetByteToString(DataMng.m_UserInfo.sNickname);
		// The gauge fill is the progress within the current grade. With min 1000, max 1500 and exp
		// 1250, the width is 250 / 500 × 256 = 128. Exp at or below the minimum, or past the
		// maximum, gives 0, and level 55+ gives 255.
		if (DataMng.m_UserInfo.GetLevel() >= 55)
		{
			m_retLevelGroup.width = 255f;
		}
		else if (m_MyProfile.iExp - m_MyProfile.iGradeMinExp > 0 && m_MyProfile.iExp - m_MyProfile.iGradeMinExp <= m_MyProfile.iGradeMaxExp - m_MyProfile.iGradeMinExp)
		{
			m_retLevelGroup.width = (float)(m_MyProfile.iExp - m_MyProfile.iGradeMinExp) / (float)(m_MyProfile.iGradeMaxExp - m_MyProfile.iGradeMinExp) * m_retLevelBase.width;
		}
		else
		{
			m_retLevelGroup.width = 0f;
		}
		// The numbers show progress inside the grade, exp − min over max − min, rather than total
		// exp.
		m_strCurLevel = (m_MyProfile.iExp - m_MyProfile.iGradeMinExp).ToString();
		m_strMaxLevel = (m_MyProfile.iGradeMaxExp - m_MyProfile.iGradeMinExp).ToString();
		m_strGP = m_MyProfile.iGP.ToString();
		m_strCash = m_MyProfile.uiCash.ToString();
		// TP is shown as spent over remaining, where spent is iTotalTP minus iRemainTP.
		m_strTP = (m_MyProfile.iTotalTP - m_MyProfile.iRemainTP).ToString() + " / " + m_MyProfile.iRemainTP;
		m_pCareerMng = DataMng.GetCareerMng();
		// If no career manager is returned, the medal, trophy and progress strings keep their
		// earlier values, which are empty on the first call.
		if (m_pCareerMng != null)
		{
			// Each medal total adds career medals to the pro-race medal counts from three records,
			// using index 0/1/2 for gold/silver/bronze. Trophy totals come from the career manager
			// alone.
			m_strMedalGold = (m_pCareerMng.GetAllMedalCount((int)eCareerPrizeType.Prize_GOLD) + DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.ProRaceTotalMedalCount[0] + DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.ProRaceTotalMedalCount[0] + DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.ProRaceTotalMedalCount[0]).ToString();
			m_strMedalSilver = (m_pCareerMng.GetAllMedalCount((int)eCareerPrizeType.Prize_SILVER) + DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.ProRaceTotalMedalCount[1] + DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.ProRaceTotalMedalCount[1] + DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.ProRaceTotalMedalCount[1]).ToString();
			m_strMedalBronze = (m_pCareerMng.GetAllMedalCount((int)eCareerPrizeType.Prize_Copper) + DataMng.m_GameRecord.m_RecordData.EF1_ProRaace.ProRaceTotalMedalCount[2] + DataMng.m_GameRecord.m_RecordData.EF3_ProRaace.ProRaceTotalMedalCount[2] + DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.ProRaceTotalMedalCount[2]).ToString();
			m_strTrophyGold = m_pCareerMng.GetAllTrophyCount((int)eCareerPrizeType.Prize_GOLD).ToString();
			m_strTrophysilver = m_pCareerMng.GetAllTrophyCount((int)eCareerPrizeType.Prize_SILVER).ToString();
			m_strTrophyBronze = m_pCareerMng.GetAllTrophyCount((int)eCareerPrizeType.Prize_Copper).ToString();
			// Truncates the progress to hundredths of a percent: 0.123456 becomes 1234 and is
			// shown as 12.34%.
			int iProgress = (int)(m_pCareerMng.GetCareerProgress() * 10000f);
			m_strCareerProgress = iProgress * 0.01f + "%";
		}
	}

	/// <summary>
	/// Returns -1 for levels below 1, clamps levels above 55 to 55, and builds a two-digit name, so
	/// level 7 looks for "smallgradeicon_07" and level 23 for "smallgradeicon_23". It returns the
	/// first asset whose name matches, or -1 if there is no match or the icons have not been
	/// loaded.
	/// </summary>
	private int GetGradeIndex(int iLevel)
	{
		if (iLevel < 1)
		{
			return -1;
		}
		if (iLevel > 55)
		{
			iLevel = 55;
		}
		if (m_objGradeIcon != null)
		{
			string strPrefix = "smallgradeicon_";
			strPrefix = ((iLevel >= 10) ? "smallgradeicon_" : "smallgradeicon_0");
			string name = strPrefix + iLevel;
			for (int i = 0; i < m_objGradeIcon.Length; i++)
			{
				if (m_objGradeIcon[i].name == name)
				{
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Plays the back-click sound, then asks MoveSceneMng to load the home scene.
	/// </summary>
	private void BackButton()
	{
		SoundGUI.PlayEffect("ButtonClick_Back");
		MoveSceneMng.MoveScene(ESceneID.EScene_Home);
	}
}
