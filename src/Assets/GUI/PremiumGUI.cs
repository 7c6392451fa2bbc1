/*
 * Shows a premium package screen with Unity's immediate-mode GUI. The Start coroutine loads three
 * asset bundles, then textures and styles, then layout rectangles and message strings, and finally
 * sets m_bLoadDone. Update and OnGUI do nothing until that flag is set. After that, Update
 * advances the car and track icon indices once per second, and OnGUI draws a back button, a title
 * and a grouped panel that shows the current icons. The back button loads the home scene, and
 * OnDestroy unloads the same three bundles.
 */
using UnityEngine;
using System.Collections;

// 이 Script는 'Premium' 화면 GUI관련 Script입니다
public class PremiumGUI : MonoBehaviour
{
    /// <summary>
    /// Starts at 0, so the first OnGUI pass after loading computes the two centered rects. Both
    /// positioning methods share this cache and recompute only when Screen.width changes.
    /// </summary>
    int m_CurHorizontalRes;                 // 현재 화면의 가로 픽셀(화면회전 대처)
    /// <summary>
    /// Set only at the end of Start, so Update and OnGUI never touch textures or styles that are
    /// still null.
    /// </summary>
    bool m_bLoadDone;                       // 리소스를 읽어들였나?


    public Rect m_retSceneName;             // SceneName 좌표
    /// <summary>
    /// The rects below it, except the back button, are drawn inside this group, so their
    /// coordinates are relative to its top-left corner.
    /// </summary>
    public Rect m_retBasePlaneGroup;        // BasePlane 의 Group 좌표
    public Rect m_retBackButton;            // Back 버튼/ box 좌표
    public Rect m_retBase;                  // base 좌표
    public Rect m_retCarIcon;               // 차량 아이콘 좌표
    public Rect m_retTrackIcon;             // 트랙 아이콘 좌표
    public Rect m_retInfo;                  // 프리미엄팩 정보
    public Rect m_retBuyButton;             // 구매버튼 좌표
    public Rect m_retBuyInfo;               // 구매정보

    Texture2D m_texBase;                    // 기반화면 Texture
    Texture2D[] m_texCarIcon;               // 차량 아이콘 텍스쳐
    Texture2D[] m_texTrackIcon;             // 트랙 아이콘 텍스쳐
    GUIStyle m_StyleNormalText;             // 일반 Text Style
    GUIStyle m_StyleColorText;              // 강조하기위한 Color
    GUIStyle m_StyleBackButton;             // Back Button
    GUIStyle m_StyleBuyButton;              // 구매버튼 Style
    
    bool m_bDraw = true;                    // 화면 draw on/off
    int m_iCarIconIndex = 0;                // 차량 아이콘 인덱스
    int m_iTrackIconIndex = 0;              // 트랙 아이콘 인덱스

    /// <summary>
    /// Accumulates Time.deltaTime in seconds and resets to zero when the icons advance.
    /// </summary>
    float m_fMoveTime;                      // 아이콘 변경 타임

    string m_strInfo = string.Empty;        // 프리미엄팩 정보
    string m_strBuyInfo = string.Empty;


    void Awake()
    {
    }

    void OnDestroy()
    {
        // Releases the same three bundles that GUIResourcesLoad loads.
        AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Career.unity3d");
        AssetBundleMng.DestroyBundle("GUI/Premium.unity3d");
    }


    // GUI관련 리소스 Loading
    IEnumerator GUIResourcesLoad()
    {        
        // Each bundle load is awaited in turn, so the LoadAsset calls below only run once all
        // three bundles are ready. Assets are then looked up by the bundle name without its
        // extension.
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Career.unity3d"));
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Premium.unity3d"));
        
        m_texBase = AssetBundleMng.LoadAsset("GUI/Career", "ui_base") as Texture2D;

        m_StyleBackButton = new GUIStyle();
        m_StyleBackButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_n") as Texture2D;
        m_StyleBackButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/backbutton_c") as Texture2D;

        m_StyleBuyButton = new GUIStyle();
        m_StyleBuyButton.normal.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_n") as Texture2D;
        m_StyleBuyButton.active.background = AssetBundleMng.LoadAsset("GUI/Common", "Button/shop_button_c") as Texture2D;
        m_StyleBuyButton.font = MngGUI.GetFont(30);
        m_StyleBuyButton.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
        m_StyleBuyButton.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
        m_StyleBuyButton.alignment = TextAnchor.MiddleCenter;

        //Car Icon
        m_texCarIcon = new Texture2D[6];
        // The length of this array (6) sets how many steps the car icon cycles through in Update.
        m_texCarIcon[0] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car01") as Texture2D;
        m_texCarIcon[1] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car02") as Texture2D;
        m_texCarIcon[2] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car03") as Texture2D;
        m_texCarIcon[3] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car04") as Texture2D;
        m_texCarIcon[4] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car05") as Texture2D;
        m_texCarIcon[5] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_car06") as Texture2D;

        // Track Icon
        m_texTrackIcon = new Texture2D[2];
        m_texTrackIcon[0] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_map01") as Texture2D ;
        m_texTrackIcon[1] = AssetBundleMng.LoadAsset("GUI/Premium", "premium_map02") as Texture2D;

        m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(30);
        m_StyleNormalText.normal.textColor = new Color(1.0f, 1.0f, 1.0f);
        m_StyleNormalText.active.textColor = new Color(1.0f, 1.0f, 1.0f);
        m_StyleNormalText.alignment = TextAnchor.MiddleLeft;

        m_StyleColorText = new GUIStyle();
        m_StyleColorText.font = MngGUI.GetFont(40);
        m_StyleColorText.normal.textColor = new Color(1.0f, 0.6823f, 0.0f);
        m_StyleColorText.active.textColor = new Color(1.0f, 0.6823f, 0.0f);
        m_StyleColorText.alignment = TextAnchor.MiddleCenter;
    }

    // 화면회전이 일어났을 경우 GUI를 보정해준다.
    void ReSetGUIPosition()
    {
        // Uses the real screen size. For 1280x720, the title x is 640-256=384, and the group is at
        // x=640-425=215, y=360-236=124. The group is centered as if it were 850x472, although its
        // rect is 1024x512.
        if (m_CurHorizontalRes != Screen.width)
        {            
            m_CurHorizontalRes = Screen.width;

            m_retSceneName = new Rect(Screen.width / 2 - (512 / 2), 10, 512, 64);
            m_retBasePlaneGroup = new Rect((Screen.width / 2) - (850 / 2), (Screen.height / 2) - (472 / 2), 1024, 512);
        }
    }

    void InitGUIPostion()
    {
        // Does the same centering as ReSetGUIPosition but against MngGUI's native resolution. The
        // recompute is still triggered by a change in Screen.width. OnGUI picks between the two
        // methods based on MngGUI.GUIRatio().
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
            m_retSceneName = new Rect(MngGUI.m_nativeHorizontalRes / 2 - (512 / 2), 10, 512, 64);
            m_retBasePlaneGroup = new Rect((MngGUI.m_nativeHorizontalRes / 2) - (850 / 2), (MngGUI.m_nativeVerticalRes / 2) - (472 / 2), 1024, 512);
        }
    }

    IEnumerator Start()
    {
        // Layout and strings are set only after every resource has loaded.
        yield return StartCoroutine(GUIResourcesLoad());

        // These rects stay fixed. Only the scene-name and group rects are recomputed on a width
        // change.
        m_retBase = new Rect(0, 0, 1024, 512 );
        m_retBackButton = new Rect(0, 0, 128, 64 );
        m_retCarIcon = new Rect(190, 20, 512, 256); 
        m_retTrackIcon = new Rect(80, 270, 256, 128);
        m_retBuyButton = new Rect(550, 416, 256, 64);

        m_retInfo = new Rect(360, 270, 480, 128);
        m_retBuyInfo = new Rect(70, 420, 480, 64);

        m_strInfo = DataMng.m_StringTable.GetMsgString("GUI_PREMIUM_INFO");
        m_strBuyInfo = DataMng.m_StringTable.GetMsgString("GUI_PREMIUM_BUY");

        // Ads are enabled on Android only.
        if (Application.platform == RuntimePlatform.Android)
            ClientMain.EnableAds();
        // Set last, so drawing starts only after every field above has been assigned.
        m_bLoadDone = true;
    }


    void Update()
    {
        if (!m_bLoadDone)
            return;

        m_fMoveTime +=Time.deltaTime;
        // At about 60 fps, this fires roughly every 60 frames. The car index cycles 0 to 5 and the
        // track index cycles 0 to 1, both on the same tick. Any time beyond one second is
        // discarded by the reset.
        if(m_fMoveTime >= 1 )
        {
            m_iCarIconIndex++;
            if(m_iCarIconIndex >= m_texCarIcon.Length )
                m_iCarIconIndex = 0;
            
            m_iTrackIconIndex++;
            if(m_iTrackIconIndex >= m_texTrackIcon.Length )
                m_iTrackIconIndex = 0;

            m_fMoveTime = 0.0f;
        }
    }


    void OnGUI()
    {
        if (!m_bLoadDone) 
            return;
        
        // 화면 그림 시작
        if (m_bDraw)
        {
            // 화면회전 대처
            if (MngGUI.GUIRatio())
                ReSetGUIPosition();
            else
                InitGUIPostion();

            // Drawn outside the group, so it sits at the screen's top-left corner.
            if (GUI.Button(m_retBackButton, string.Empty, m_StyleBackButton))
            {
                // The scene change is requested before the click sound plays.
                BackButton();
                SoundGUI.PlayEffect("ButtonClick_Back");
            }

            GUI.Label(m_retSceneName, "Premium Package", m_StyleColorText);
         
            DrawPremiumPackage();
        }
    }

    void DrawPremiumPackage()
    {
        // Everything up to EndGroup is offset by and clipped to this rect.
        GUI.BeginGroup(m_retBasePlaneGroup);
        GUI.DrawTexture(m_retBase, m_texBase);

        // Guards the indexed draws in case either icon array is unset.
        if(m_texCarIcon != null && m_texTrackIcon != null )
        {
            GUI.DrawTexture(m_retCarIcon, m_texCarIcon[m_iCarIconIndex]);
            GUI.DrawTexture(m_retTrackIcon, m_texTrackIcon[m_iTrackIconIndex]);
        }
        GUI.Label(m_retInfo, m_strInfo, m_StyleNormalText);
        GUI.Label(m_retBuyInfo, m_strBuyInfo, m_StyleColorText);

      
        // Pressing this button plays a click sound, and nothing else happens in this code.
        if (GUI.Button(m_retBuyButton, "Buy Now", m_StyleBuyButton))
        {
            SoundGUI.PlayEffect("ButtonClick");

        }

        GUI.EndGroup();
    }


    void BackButton()
    {
        // The scene is changed through MoveSceneMng. OnDestroy then unloads the bundles when this
        // object is destroyed.
        MoveSceneMng.MoveScene(ESceneID.EScene_Home);
    }
}
