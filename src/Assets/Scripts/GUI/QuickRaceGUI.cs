/*
 * Drives the quick race setup menu. Start first runs GUIResourcesLoad to load the GUI bundles,
 * textures and styles, then sets the layout rects and copies the saved selections and option lists
 * from the SceneQuickRace scene. OnGUI draws nothing until loading has finished and SetDraw(true)
 * has been called. Each arrow pair calls ChangeMap, ChangeMode, ChangeCar or ChangeLap with -1 or
 * +1. These clamp the index, refresh the label or track image, and write the index back to the
 * scene, which also starts the race and receives the final selections. OnDestroy unloads the same
 * four bundles that GUIResourcesLoad loaded.
 */
using UnityEngine;
using System.Collections;

public class QuickRaceGUI : MonoBehaviour
{
	/// <summary>
	/// Screen width for which the two centered rects were last computed; it starts at 0, so the
	/// first OnGUI pass computes them for any nonzero width.
	/// </summary>
	int           m_CurHorizontalRes;

	/// <summary>
	/// Set only from outside through SetDraw; OnGUI draws the menu only while it is true.
	/// </summary>
	bool	m_bDraw = false;
	/// <summary>
	/// Set as the last step of Start, so OnGUI never touches the textures, styles or data arrays
	/// before they exist.
	/// </summary>
	bool	m_bLoadDone = false;

	/// <summary>
	/// Unlike the rects below, these two are never set in Start; ReSetGUIPosition or InitGUIPostion
	/// assign them from OnGUI.
	/// </summary>
	public  Rect  m_retSceneName;
	public  Rect  m_retBasePlaneGroup;
	public  Rect  m_retBackButton;

	/// <summary>
	/// Rects from here through m_retTrackButtonR, plus m_retRaceButton, are set in Start and drawn
	/// inside the m_retBasePlaneGroup group, so their coordinates are relative to that group's
	/// origin, not the screen.
	/// </summary>
	public  Rect  m_retBase;
	public  Rect  m_retTrackMap;

	public  Rect  m_retMode;
	public  Rect  m_retCar;
	public  Rect  m_retLap;

	public  Rect  m_retModeBase;
	public  Rect  m_retCarBase;
	public  Rect  m_retLapBase;

	public  Rect  m_retModeName;
	public  Rect  m_retCarName;
	public  Rect  m_retLapName;

	public  Rect  m_retModeL;
	public  Rect  m_retModeR;
	public  Rect  m_retCarL;
	public  Rect  m_retCarR;
	public  Rect  m_retLapL;
	public  Rect  m_retLapR;
	public  Rect  m_retRaceButton;

	public	Rect  m_retTrackButtonL;
	public  Rect  m_retTrackButtonR;

	/// <summary>
	/// Every asset under Resources GUI/TrackMap; DrawQuickRace shows the entry at m_iTrackIndex.
	/// </summary>
	Object[]			m_ObjTrackMap;

	Texture2D			m_texQuickRace;

	Texture2D			m_texBase;

	Texture2D			m_texMode;
	Texture2D			m_texCar;
	Texture2D			m_texLap;

	Texture2D			m_texModeBase;
	Texture2D			m_texLapBase;

	GUIStyle			m_StyleBackButton;
	GUIStyle			m_StyleSelectButton;
	GUIStyle			m_StyleSelectButton2;
	GUIStyle			m_StyleRaceButton;
	GUIStyle			m_StyleColorText;
	GUIStyle			m_StyleArrowButton;
	GUIStyle			m_StyleArrowButton2;

	SceneQuickRace		m_pSceneQuickRace;

	/// <summary>
	/// Index into m_ObjTrackMap, worked out by ChangeMap; m_iMapIndex below is instead a position
	/// in m_iMapData.
	/// </summary>
	int					m_iTrackIndex = 0;
	int					m_iMapIndex = 0;
	/// <summary>
	/// The option arrays start empty rather than null, so the Length checks in the Change methods
	/// and arrow logic work even if no scene data arrives.
	/// </summary>
	int[]				m_iMapData = new int[0];

	int					m_iModeIndex = 0;
	string[]			m_strModeName = new string[0];
	string				m_strSelectModeName = string.Empty;

	int					m_iCarIndex = 0;
	int[]				m_iCarData = new int[0];
	string				m_strSelectCarName = string.Empty;

	int					m_iLapIndex = 0;
	string[]			m_strLapData = new string[0];
	string				m_strSelectLapName = string.Empty;


	void	Awake()
	{
	}

	/// <summary>
	/// Unloads the same four bundles that GUIResourcesLoad loads.
	/// </summary>
	void	OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Home.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Career.unity3d");	
		AssetBundleMng.DestroyBundle("GUI/QuickRace.unity3d");
	}

	/// <summary>
	/// Each bundle load is awaited before the next one starts, and all four finish before any
	/// LoadAsset call; the asset lookups use the bundle path without the .unity3d suffix.
	/// </summary>
	IEnumerator	GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Home.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/QuickRace.unity3d"));

		m_ObjTrackMap = Resources.LoadAll("GUI/TrackMap");

		m_texQuickRace = AssetBundleMng.LoadAsset("GUI/Home", "menu_quickrace_n") as Texture2D;

		m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;

		m_texMode = AssetBundleMng.LoadAsset("GUI/QuickRace", "quickrace_mode") as Texture2D;
		m_texCar = AssetBundleMng.LoadAsset("GUI/QuickRace", "quickrace_car") as Texture2D;
		m_texLap = AssetBundleMng.LoadAsset("GUI/QuickRace", "quickrace_lap") as Texture2D;

		m_texModeBase = AssetBundleMng.LoadAsset("GUI/QuickRace", "quickrace_textbase") as Texture2D;
		m_texLapBase = AssetBundleMng.LoadAsset("GUI/QuickRace", "quickrace_laptimebase") as Texture2D;

		m_StyleBackButton = new GUIStyle();
		m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
		m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

		m_StyleSelectButton = new GUIStyle();
		m_StyleSelectButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/quickrace_buttonbase_n") as Texture2D;
		m_StyleSelectButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/quickrace_buttonbase_c") as Texture2D;

		m_StyleSelectButton2 = new GUIStyle();
		m_StyleSelectButton2.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/quickrace_buttonbase02_n") as Texture2D;
		m_StyleSelectButton2.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/quickrace_buttonbase02_c") as Texture2D;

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
	/// Centers the title and panel on the real screen size, only when the width differs from the
	/// last layout. For example, width 1280 puts the panel group at x = 640 - 425 = 215.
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
	/// Same layout as ReSetGUIPosition but centered on MngGUI's native resolution instead of the
	/// live screen size; it shares the same width check and cached width.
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
	/// Runs as a coroutine, so nothing below runs until every resource has loaded.
	/// </summary>
	IEnumerator	Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());

		m_retBase = new Rect(0,0,1024,512);
		m_retBackButton = new Rect(0,0,128,64);
		m_retTrackMap = new Rect(169, 50, 512, 256);
		m_retMode = new Rect(55,350,128,32);
		m_retCar = new Rect(65,415,128,32);
		m_retLap = new Rect(510,350,128,32);
		m_retModeBase = new Rect(245,340,256,64);
		m_retCarBase = new Rect(245,406,256,64);
		m_retLapBase = new Rect(675,330,64,64);
		m_retModeName = new Rect(245+ 0,340,157,44);
		m_retCarName = new Rect(245 + 0,406,157,44);
		m_retLapName = new Rect(675,330,64,64);
		m_retModeL = new Rect(170,329,64,64);
		m_retModeR = new Rect(170+242,329,64,64);
		m_retCarL = new Rect(170,396,64,64);
		m_retCarR = new Rect(170+242,396,64,64);
		m_retLapL = new Rect(421+175,329,64,64);
		m_retLapR = new Rect(421+332,329,64,64);
		m_retTrackButtonL =	new Rect(100, 115, 64, 128);
		m_retTrackButtonR = new Rect(685, 115, 64, 128);
		m_retRaceButton = new Rect(550,411, 256, 64);

		// If the scene is missing, the indices stay 0, the arrays stay empty, every Change method
		// returns at once, and the labels stay empty.
		m_pSceneQuickRace = ClientMain.GetScene(ESceneID.EScene_QuickRace) as SceneQuickRace;
		if( m_pSceneQuickRace != null )
		{
			m_iMapIndex = m_pSceneQuickRace.GetMapIndex();
			m_iModeIndex = m_pSceneQuickRace.GetModeIndex();
			m_iCarIndex = m_pSceneQuickRace.GetCarIndex();
			m_iLapIndex = m_pSceneQuickRace.GetLapIndex();
			m_iMapData = m_pSceneQuickRace.GetMapData();
			m_iCarData = m_pSceneQuickRace.GetCarData();
			m_strModeName = m_pSceneQuickRace.GetModeName();
			m_strLapData = m_pSceneQuickRace.GetLapData();

			// A zero step runs the clamp and display refresh without moving. For example, a stored
			// car index of 5 with 3 cars becomes 2, shows the third car's name, and is written
			// back to the scene.
			ChangeMap(0);
			ChangeCar(0);
			ChangeMode(0);
			ChangeLap(0);
		}
		
		// Starts the looping title music only when a different track is playing, so coming back to
		// this menu does not restart it.
		if(SoundGUI.GetCurrentBGMName() != "TITLE")
		{
			SoundGUI.PlayBGM("TITLE", SoundGUI.PlayBGMType.LOOP);
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			ClientMain.EnableAds();
		}

		m_bLoadDone = true;
	}

	public	void	SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}

	/// <summary>
	/// Unity can call this several times per frame; the layout refresh is cheap because it only
	/// recomputes when the width changes.
	/// </summary>
	void OnGUI()
	{
		if(m_bLoadDone == false)
			return;

		if(m_bDraw == true)
		{
			// MngGUI.GUIRatio chooses between screen-based and native-resolution centering.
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
				BackButton();
			}

			GUI.DrawTexture(m_retSceneName, m_texQuickRace);

			DrawQuickRace();
		}
	}

	void DrawQuickRace()
	{
		// Must be paired with the EndGroup at the end of this method; every rect drawn in between
		// is offset by the group's position.
		GUI.BeginGroup(m_retBasePlaneGroup);

		GUI.DrawTexture(m_retBase, m_texBase);

	

		// m_iTrackIndex comes from ChangeMap and is used directly as the index into the loaded
		// track images.
		GUI.DrawTexture(m_retTrackMap, (Texture2D)m_ObjTrackMap[m_iTrackIndex]);

		// GUI.enabled set to false greys out the next controls and ignores their clicks. The left
		// arrow is disabled at the first entry. The right arrow's if/else then sets the state
		// explicitly, so the left arrow's state does not carry over. Example: with 4 maps at index
		// 3, 4 <= 4 disables the right arrow.
		if( m_iMapIndex == 0 )
			GUI.enabled = false;

		if( GUI.Button(m_retTrackButtonL, string.Empty, m_StyleArrowButton ) )
		{
			SoundGUI.PlayEffect("Slide");
			ChangeMap(-1);
		}

		if( m_iMapData.Length <= m_iMapIndex + 1 )
			GUI.enabled = false;
		else
			GUI.enabled = true;

		if( GUI.Button(m_retTrackButtonR, string.Empty, m_StyleArrowButton2 ) )
		{
			SoundGUI.PlayEffect("Slide");
			ChangeMap(1);
		}

		// Re-enable so the mode controls below start enabled whatever the arrow state was.
		GUI.enabled = true;

	
		GUI.DrawTexture(m_retMode, m_texMode);
		GUI.DrawTexture(m_retModeBase, m_texModeBase);
		GUI.Label(m_retModeName, m_strSelectModeName, m_StyleColorText);

		if( m_iModeIndex == 0 )
			GUI.enabled = false;

		if( GUI.Button(m_retModeL, string.Empty, m_StyleSelectButton2) )
		{
			SoundGUI.PlayEffect("ButtonClick");
			ChangeMode(-1);
		}

		if( m_strModeName.Length <= m_iModeIndex + 1 )
			GUI.enabled = false;
		else
			GUI.enabled = true;

		if( GUI.Button(m_retModeR, string.Empty, m_StyleSelectButton) )
		{
			SoundGUI.PlayEffect("ButtonClick");
			ChangeMode(+1);
		}

		GUI.enabled = true;

		GUI.DrawTexture(m_retCar, m_texCar);
		// The car selector reuses the mode text background texture.
		GUI.DrawTexture(m_retCarBase, m_texModeBase);
		GUI.Label(m_retCarName, m_strSelectCarName, m_StyleColorText);

		if( m_iCarIndex == 0 )
			GUI.enabled = false;

		if( GUI.Button(m_retCarL, string.Empty, m_StyleSelectButton2) )
		{
			SoundGUI.PlayEffect("ButtonClick");
			ChangeCar(-1);
		}

		if( m_iCarData.Length <= m_iCarIndex + 1 )
			GUI.enabled = false;
		else
			GUI.enabled = true;

		if( GUI.Button(m_retCarR, string.Empty, m_StyleSelectButton) )
		{
			SoundGUI.PlayEffect("ButtonClick");
			ChangeCar(+1);
		}

		GUI.enabled = true;

		GUI.DrawTexture(m_retLap, m_texLap);
		GUI.DrawTexture(m_retLapBase, m_texLapBase);
		GUI.Label(m_retLapName, m_strSelectLapName, m_StyleColorText);

		// Same first/last disabling rule as the other selectors, applied to the lap list.
		if( m_iLapIndex == 0 )
			GUI.enabled = false;

		if( GUI.Button(m_retLapL, string.Empty, m_StyleSelectButton2) )
		{
			ChangeLap(-1);
			SoundGUI.PlayEffect("ButtonClick");
		}

		if( m_strLapData.Length <= m_iLapIndex + 1 )
			GUI.enabled = false;
		else
			GUI.enabled = true;

		if( GUI.Button(m_retLapR, string.Empty, m_StyleSelectButton) )
		{
			ChangeLap(+1);
			SoundGUI.PlayEffect("ButtonClick");
		}

		GUI.enabled = true;

		// Only asks the scene to start; the selections were already pushed to it by each Change
		// call.
		if( GUI.Button(m_retRaceButton, "Race", m_StyleRaceButton) )
		{
			if( m_pSceneQuickRace != null )
				m_pSceneQuickRace.SetRaceInfoAndStart();
		}

		GUI.EndGroup();
	}

	/// <summary>
	/// Moves the map index by iIndex, clamped to the ends of m_iMapData, then turns the map value
	/// into a track image index. The value from m_iMapData is used first. If the track's LevelName
	/// splits on '_' into at least two parts, the first asset whose third '_' part equals that
	/// second part replaces it. Example: LevelName "A_B" matches asset "x_y_B". A null track or
	/// empty LevelName returns before SetMapIndex, so the scene keeps its earlier map index.
	/// </summary>
	void	ChangeMap(int iIndex)
	{
		if( m_pSceneQuickRace == null ) return;

		if( m_iMapData.Length > 0 )
		{
			m_iMapIndex += iIndex;

			if( m_iMapIndex < 0 )
				m_iMapIndex = 0;
			else if( m_iMapIndex >= m_iMapData.Length )
				m_iMapIndex = m_iMapData.Length-1;

			m_iTrackIndex = m_iMapData[m_iMapIndex];


			// 맵 정보 테이블에서 맵 데이터를 읽어 해당 맵을 가져오는데 원래는 정수형으로 읽어오므로 오브젝트에 있어야할 이미지가 없을수 있다.
			// 그럴 때 이미지 데이터의 맵 번호를 대입한다. (문자열 하드 코딩, 문자열인 이유는 디자인 문서 때문에 정수형으로 변경시 비효율적)
			TrackInfo TmpTrack = DataMng.GetTrackList().GetTrackInfo(m_iTrackIndex);
			if( TmpTrack == null ) return;

			if( TmpTrack.LevelName == string.Empty ) return;

			string[] szCompareTrackName;
			szCompareTrackName = TmpTrack.LevelName.Split('_');

			if( m_ObjTrackMap != null && szCompareTrackName.Length > 1 )
			{
				for( int i=0; i<m_ObjTrackMap.Length; ++i )
				{
					string[] szTrackMapOrg = m_ObjTrackMap[i].name.Split('_');

					if( szCompareTrackName[1] == szTrackMapOrg[2] )
					{
						m_iTrackIndex = i;
						break;
					}
				}
			}

			m_pSceneQuickRace.SetMapIndex(m_iMapIndex);
		}
	}

	/// <summary>
	/// Clamps the car index and shows the VisualName of the item whose ID is stored in m_iCarData
	/// at that position.
	/// </summary>
	void	ChangeCar(int iIndex)
	{
		if( m_pSceneQuickRace == null ) return;

		if( m_iCarData.Length > 0 )
		{
			m_iCarIndex += iIndex;

			if( m_iCarIndex < 0 )
				m_iCarIndex = 0;
			else if( m_iCarIndex >= m_iCarData.Length )
				m_iCarIndex = m_iCarData.Length-1;

			m_strSelectCarName = DataMng.GetItemMng().GetItemData( (uint)m_iCarData[m_iCarIndex] ).VisualName;
			m_pSceneQuickRace.SetCarIndex(m_iCarIndex);
		}
	}

	/// <summary>
	/// Clamps the mode index to the name list and shows that name, then passes the index to the
	/// scene.
	/// </summary>
	void	ChangeMode(int iIndex)
	{
		if( m_pSceneQuickRace == null ) return;

		if( m_strModeName.Length > 0 )
		{
			m_iModeIndex += iIndex;

			if( m_iModeIndex < 0 )
				m_iModeIndex = 0;
			else if( m_iModeIndex >= m_strModeName.Length )
				m_iModeIndex = m_strModeName.Length-1;

			m_strSelectModeName = m_strModeName[m_iModeIndex];
			m_pSceneQuickRace.SetModeIndex(m_iModeIndex);
		}
	}

	/// <summary>
	/// Steps forward one lap option and wraps past the end back to 0. For example, with 3 options
	/// index 2 becomes 0. The int overload clamps instead of wrapping.
	/// </summary>
	void	ChangeLap()
	{
		if( m_pSceneQuickRace == null ) return;

		if( m_strLapData.Length > 0 )
		{
			m_iLapIndex++;

			if( m_iLapIndex >= m_strLapData.Length )
				m_iLapIndex = 0;

			m_strSelectLapName = m_strLapData[m_iLapIndex];
			m_pSceneQuickRace.SetLapIndex(m_iLapIndex);
		}
	}

	/// <summary>
	/// Clamping lap selector used by the arrows. Example: -1 at index 0 stays 0.
	/// </summary>
	void	ChangeLap(int iIndex)
	{
		if( m_pSceneQuickRace == null ) return;

		if( m_strLapData.Length > 0 )
		{
			m_iLapIndex += iIndex;

			if( m_iLapIndex < 0 )
				m_iLapIndex = 0;
			else if( m_iLapIndex >= m_strLapData.Length )
				m_iLapIndex = m_strLapData.Length-1;

			m_strSelectLapName = m_strLapData[m_iLapIndex];
			m_pSceneQuickRace.SetLapIndex(m_iLapIndex);
		}
	}

	/// <summary>
	/// Plays the back sound, then hands the switch to the home scene to MoveSceneMng.
	/// </summary>
	void	BackButton()
	{
		SoundGUI.PlayEffect("ButtonClick_Back");

		MoveSceneMng.MoveScene(ESceneID.EScene_Home);
	}
}
