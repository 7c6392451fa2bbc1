/*
 * Draws the time-attack menu with Unity's immediate-mode GUI: a back button, a title, and a panel
 * showing the selected track's map picture, name and best record, with arrows to step through
 * tracks and a Race button. Start first runs the GUIResourcesLoad coroutine, which opens three
 * asset bundles and builds the textures and styles. Start then fixes the panel-local rectangles,
 * reads the map list from the SceneTimeAttack scene and sets m_bLoadDone. OnGUI draws nothing
 * until that flag is set, and nothing unless SetDraw(true) was called. After Start, ChangeMap is
 * the only code that moves m_iMapIndex, and it keeps the track name and map picture in step with
 * it.
 */
using UnityEngine;
using System.Collections;

public class TimeAttackGUI : MonoBehaviour
{
	/// <summary>
	/// Screen width the two group rectangles were last laid out for. It starts at 0, which forces
	/// the first layout pass; both position methods skip their work while the width is unchanged.
	/// </summary>
	int           m_CurHorizontalRes;

	bool	m_bDraw = false;
	/// <summary>
	/// Set as the last step of Start, after resources and scene data are in place, so OnGUI never
	/// reaches the drawing code before the textures and styles exist.
	/// </summary>
	bool	m_bLoadDone = false;

	/// <summary>
	/// These are public fields, but the code reassigns them: the first two in the position methods
	/// and the back button in Start.
	/// </summary>
	public  Rect  m_retSceneName;
	public  Rect  m_retBasePlaneGroup;
	public  Rect  m_retBackButton;

	/// <summary>
	/// From m_retBase down, these rectangles are relative to m_retBasePlaneGroup, because
	/// DrawTimeAttack draws them inside GUI.BeginGroup.
	/// </summary>
	public  Rect  m_retBase;
	public  Rect  m_retTrackMap;
	public  Rect  m_retTrackName;
	public  Rect  m_retBestRecord;
	public	Rect  m_retTrackButtonL;
	public  Rect  m_retTrackButtonR;
	public  Rect  m_retRaceButton;

	/// <summary>
	/// Holds every asset under the Resources path GUI/TrackMap. ChangeMap picks one by name, and
	/// m_iTrackIndex points into this array.
	/// </summary>
	Object[]			m_ObjTrackMap;

	Texture2D			m_texTimeAttack;
	Texture2D			m_texBase;

	GUIStyle			m_StyleBackButton;
	GUIStyle			m_StyleRaceButton;
	GUIStyle			m_StyleColorText;
	GUIStyle			m_StyleArrowButton;
	GUIStyle			m_StyleArrowButton2;

	SceneTimeAttack		m_pSceneTimeAttack;

	/// <summary>
	/// Index into m_ObjTrackMap of the picture shown. It keeps its last value when ChangeMap finds
	/// no matching asset.
	/// </summary>
	int					m_iTrackIndex = 0;
	/// <summary>
	/// A position within m_iMapData, not a track id. ChangeMap keeps it between 0 and Length-1.
	/// </summary>
	int					m_iMapIndex = 0;
	/// <summary>
	/// Track ids from the scene. It starts empty, so the Length checks in ChangeMap and
	/// DrawTimeAttack have an array to test before Start fills it.
	/// </summary>
	int[]				m_iMapData = new int[0];
	string				m_strTrackName = string.Empty;

	/// <summary>
	/// Releases the same three bundles that GUIResourcesLoad opened.
	/// </summary>
	void	OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
	}

	IEnumerator	GUIResourcesLoad()
	{
		// Each bundle load is awaited in turn, so the LoadAsset calls below run only after all
		// three have been loaded.
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));

		m_ObjTrackMap = Resources.LoadAll("GUI/TrackMap");

		m_texTimeAttack = AssetBundleMng.LoadAsset("GUI/Home", "menu_timeattack_n") as Texture2D;
		m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;

		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;

		m_StyleRaceButton = new GUIStyle();
		m_StyleRaceButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
		m_StyleRaceButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
		m_StyleRaceButton.font = MngGUI.GetFont(30);
		m_StyleRaceButton.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleRaceButton.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
		m_StyleRaceButton.alignment = TextAnchor.MiddleCenter;

		m_StyleArrowButton = new GUIStyle();
		m_StyleArrowButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_n") as Texture2D;
		m_StyleArrowButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton_c") as Texture2D;

		m_StyleArrowButton2 = new GUIStyle();
		m_StyleArrowButton2.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_n") as Texture2D;
		m_StyleArrowButton2.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/arrowbutton02_c") as Texture2D;
	}

	/// <summary>
	/// Used when MngGUI.GUIRatio() is true: it centres the title and the 1024x512 panel on the real
	/// screen. Example: at 1280x720 the panel goes to x = 640-425 = 215 and y = 360-236 = 124.
	/// </summary>
	void 	ReSetGUIPosition()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			m_retSceneName = new Rect((Screen.width/2)- (180), 10, 512.0f, 64);
			m_retBasePlaneGroup = new Rect((Screen.width/2)-(425), (Screen.height/2)-236, 1024, 512);
		}
	}

	/// <summary>
	/// Used when GUIRatio() is false: the same layout, centred on MngGUI's native resolution
	/// instead of Screen. It still keys on Screen.width, so it runs again only after the width
	/// changes.
	/// </summary>
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes/2-(180), 10, 512.0f, 64);
			m_retBasePlaneGroup = new Rect(MngGUI.m_nativeHorizontalRes/2-(425), (MngGUI.m_nativeVerticalRes/2)-236, 1024, 512);
		}
	}

	/// <summary>
	/// Runs as a coroutine. It waits for GUIResourcesLoad before it sets the rectangles, the car
	/// display and the map data.
	/// </summary>
	IEnumerator	Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());

		m_retBase = new Rect(0,0,1024,512);
		m_retBackButton = new Rect(0,0,128,64);
		m_retTrackMap = new Rect(169, 50, 512, 256);
		m_retTrackName = new Rect(169, 320, 512, 44);
		m_retBestRecord = new Rect(169, 364, 512, 44);
		m_retTrackButtonL =	new Rect(100, 115, 64, 128);
		m_retTrackButtonR = new Rect(685, 115, 64, 128);
		m_retRaceButton = new Rect(550,411, 256, 64);

		// 타임어택은 지금 선택된 차로 달린다.
		TimeAttackStarter pStarter = Util.FindComponent("TimeAttackStarter", typeof(TimeAttackStarter)) as TimeAttackStarter;
		if( pStarter != null )
		{
			pStarter.Initialize();
			pStarter.ShowCar(true);
		}

		// If the scene is not found, m_iMapData stays empty and no track name is set.
		m_pSceneTimeAttack = ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack;
		if( m_pSceneTimeAttack != null )
		{
			m_iMapIndex = m_pSceneTimeAttack.m_SelectedMap;
			m_iMapData = m_pSceneTimeAttack.GetMapData();

			// ChangeMap(0) moves nothing; it clamps the selected map into range and loads its name
			// and picture. Example: m_SelectedMap 5 with 3 entries becomes index 2.
			ChangeMap(0);
		}

		// The TITLE loop is started only when another tune is playing, so a TITLE loop that is
		// already playing does not restart.
		if(SoundGUI.GetCurrentBGMName() != "TITLE")
		{
			SoundGUI.PlayBGM("TITLE", SoundGUI.PlayBGMType.LOOP);
		}

		m_bLoadDone = true;
	}

	public	void	SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}

	void OnGUI()
	{
		if(m_bLoadDone == false)
			return;

		if(m_bDraw == true)
		{
			// Positions are checked on every GUI event; the width test inside each method returns
			// at once when nothing has changed.
			if(MngGUI.GUIRatio() == true)
			{
				ReSetGUIPosition();
			}
			else
			{
				InitGUIPostion();
			}

			if( GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton) )
			{
				SoundGUI.PlayEffect("ButtonClick_Back");
				MoveSceneMng.MoveScene(ESceneID.EScene_Home);
			}

			GUI.DrawTexture(m_retSceneName, m_texTimeAttack);

			DrawTimeAttack();
		}
	}

	void DrawTimeAttack()
	{
		GUI.BeginGroup(m_retBasePlaneGroup);

		GUI.DrawTexture(m_retBase, m_texBase);

		// The bounds check skips the picture when the Resources folder gave no more than
		// m_iTrackIndex assets, for example none at all.
		if( m_ObjTrackMap != null && m_iTrackIndex < m_ObjTrackMap.Length )
			GUI.DrawTexture(m_retTrackMap, (Texture2D)m_ObjTrackMap[m_iTrackIndex]);

		GUI.Label(m_retTrackName, m_strTrackName, m_StyleColorText);
		GUI.Label(m_retBestRecord, "Best " + m_pSceneTimeAttack.GetBestRecordSTR(), m_StyleColorText);

		// The left arrow is greyed on the first map. GUI.enabled is set again before the right
		// arrow and reset to true before the Race button, so the greying does not carry into later
		// controls.
		if( m_iMapIndex == 0 )
			GUI.enabled = false;

		if( GUI.Button(m_retTrackButtonL, string.Empty, m_StyleArrowButton ) )
		{
			SoundGUI.PlayEffect("Slide");
			ChangeMap(-1);
		}

		// The right arrow is greyed when no entry follows. Example: with 3 maps and index 2, 3 <=
		// 3 disables it.
		if( m_iMapData.Length <= m_iMapIndex + 1 )
			GUI.enabled = false;
		else
			GUI.enabled = true;

		if( GUI.Button(m_retTrackButtonR, string.Empty, m_StyleArrowButton2 ) )
		{
			SoundGUI.PlayEffect("Slide");
			ChangeMap(1);
		}

		GUI.enabled = true;

		if( GUI.Button(m_retRaceButton, "Race", m_StyleRaceButton) )
		{
			SoundGUI.PlayEffect("ButtonClick");
			// Passes the track id stored at the selected index, not the index itself.
			m_pSceneTimeAttack.StartTimeAttack( m_iMapData[m_iMapIndex] );
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// Steps the selection by iIndex (callers here pass -1, 0 or +1) and clamps it. It then tells
	/// the scene, refreshes the name and searches for the map picture.
	/// </summary>
	void	ChangeMap(int iIndex)
	{
		// With no maps there is nothing to clamp to, so the index, name and picture stay as they
		// were.
		if( m_iMapData.Length == 0 ) return;

		m_iMapIndex += iIndex;

		if( m_iMapIndex < 0 )
			m_iMapIndex = 0;
		else if( m_iMapIndex >= m_iMapData.Length )
			m_iMapIndex = m_iMapData.Length-1;

		// The scene gets the clamped index before the track lookup, so the scene changes even when
		// the lookup below returns null.
		m_pSceneTimeAttack.ChangeMap(m_iMapIndex);

		TrackInfo TmpTrack = DataMng.GetTrackList().GetTrackInfo(m_iMapData[m_iMapIndex]);
		if( TmpTrack == null ) return;

		m_strTrackName = TmpTrack.TrackName;

		// 트랙 맵 그림은 레벨 이름의 두번째 항목으로 찾는다.
		string[] szCompareTrackName = TmpTrack.LevelName.Split('_');
		// Only the second '_' field of LevelName is compared, against the third field of each
		// asset name: "A_B" matches "x_y_B". A level name without '_' leaves the old picture.
		if( m_ObjTrackMap != null && szCompareTrackName.Length > 1 )
		{
			for( int i=0; i<m_ObjTrackMap.Length; ++i )
			{
				string[] szTrackMapOrg = m_ObjTrackMap[i].name.Split('_');

				// The first match wins. Asset names with fewer than three '_' fields are skipped.
				if( szTrackMapOrg.Length > 2 && szCompareTrackName[1] == szTrackMapOrg[2] )
				{
					m_iTrackIndex = i;
					break;
				}
			}
		}
	}
}
