/*
 * Shows the loading screen: a grey full-screen background with horizontal stripes, a track map
 * chosen from the level name, a tooltip and an optional career stage explanation. For the first
 * four seconds an animated loading text with dots is shown. After that, single play shows a
 * flickering touch prompt and waits for a key or mouse release, while network play ends at once.
 * Awake loads the textures, Start sets the rects and texts, and other code polls GetEndLoading and
 * calls DestroyLoading.
 */
using UnityEngine;

public class LoadingGUI : MonoBehaviour {
    private bool m_bDraw = true;
    private int m_CurHorizontalRes = 0;
    /// <summary>
    /// Becomes true when the screen may close, either on network play after the dots or on an input
    /// release in single play.
    /// </summary>
    private bool m_bEndLoading = false;
    
    public Rect m_retBack;
    public Rect m_retGroup;
    public Rect m_retBase;
    public Rect m_retTouch;
    public Rect m_retMap;
    public Rect[] m_retBasePattern;
    public Rect m_retLoading;
    public Rect[] m_retLoadingDot;
    public Rect m_retLoadGroupNormal;
    public Rect m_retLoadGroupUp;
    public Rect m_retLoadingTooltip;
    public Rect m_retTrackExplain;

    private Texture2D m_texBase;
    private Texture2D m_texTouch;
    private Texture2D m_texBack;
    /// <summary>
    /// Every asset under GUI/TrackMap; DrawLoading casts the one at m_iTrackIndex to Texture2D.
    /// </summary>
    private Object[] m_texMap;    
    private Texture2D m_texBasePattern;
    private Texture2D m_texLoading;
    private Texture2D m_texLoadingDot;
    private GUIStyle m_StyleNormalText;

    /// <summary>
    /// Stays 0 when no map name matches the current level.
    /// </summary>
    private int m_iTrackIndex = 0;
    private float m_fDotTime = 0.0f;
    private float m_fLoadingTime = 0.0f;
    private bool m_bLoading = true;
    /// <summary>
    /// Number of dots drawn, from 0 to 5; it starts at 5 and wraps from 5 back to 0.
    /// </summary>
    private int m_iDotCount = 5;
    private float m_fFlicker = 0.0f;
    private bool m_bFlicker = false;
    /// <summary>
    /// False for network play, where loading ends without waiting for input.
    /// </summary>
    private bool m_bSingle = true;

    /// <summary>
    /// Set when a key or mouse press is seen in OnGUI, so that the following release can end
    /// loading.
    /// </summary>
    public bool m_bAnyKeyDown = false;
    public string m_strTooltip = string.Empty;
    public string m_strTrackExplain = string.Empty;

	/// <summary>
	/// Stops the current BGM and loads the textures before Start runs, because Start searches
	/// m_texMap.
	/// </summary>
	void Awake () {
        SoundGUI.StopBGM();
        GUIResourcesLoad();
	}

    // 리소스 로드
    void GUIResourcesLoad()
    {
        m_texBack = Resources.Load("GUI/Loading/greybase", typeof(Texture2D)) as Texture2D;
        m_texBase = Resources.Load("GUI/Loading/techex_base", typeof(Texture2D)) as Texture2D;
        m_texTouch = Resources.Load("GUI/Loading/touch", typeof(Texture2D)) as Texture2D;
        m_texMap = Resources.LoadAll("GUI/TrackMap");
        m_texBasePattern = Resources.Load("GUI/Loading/basepattern", typeof(Texture2D)) as Texture2D;
        m_texLoading = Resources.Load("GUI/Loading/loadingtext", typeof(Texture2D)) as Texture2D;
        m_texLoadingDot = Resources.Load("GUI/Loading/loadingdot", typeof(Texture2D)) as Texture2D;

        m_StyleNormalText = new GUIStyle();
        m_StyleNormalText.font = MngGUI.GetFont(24);
        m_StyleNormalText.normal.textColor = Color.white;
        m_StyleNormalText.active.textColor = Color.white;
        m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
        m_StyleNormalText.wordWrap = true;
    }

    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            // The 1024x512 group starts 435 pixels left of the screen centre, and its top is at
            // 2.857% of the screen height; on a 1280x720 screen it lands at (205, about 20.6).
            m_retGroup = new Rect(Screen.width / 2 - 435, Screen.height * 0.02857f, 1024, 512);
            m_retBack = new Rect(0, 0, Screen.width, Screen.height);
           
            m_retLoadingTooltip = new Rect(0, Screen.height - 100, 960, 100);
            m_retBasePattern = null;
            // One 4-pixel stripe every 8 pixels down the screen; a 720-pixel screen gives 90
            // stripes.
            m_retBasePattern = new Rect[Screen.height / 8];

            for (int ii = 0; ii < Screen.height / 8; ii++)
                m_retBasePattern[ii] = new Rect(0, 8 * ii, Screen.width, 4);       
        }
    }

    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;
			
            m_retGroup = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 435, MngGUI.m_nativeVerticalRes * 0.02857f, 1024, 512);
            m_retBack = new Rect(0, 0, MngGUI.m_nativeHorizontalRes, MngGUI.m_nativeVerticalRes);

			m_retLoadingTooltip = new Rect(0, MngGUI.m_nativeVerticalRes-100, 960, 100);
            m_retBasePattern = null;
            // Same stripe layout, computed from the native height instead of the screen height.
            m_retBasePattern = new Rect[(int)(MngGUI.m_nativeVerticalRes / 8)];

            for (int ii = 0; ii < MngGUI.m_nativeVerticalRes / 8; ii++)
                m_retBasePattern[ii] = new Rect(0, 8 * ii, MngGUI.m_nativeHorizontalRes, 4);
        }
    }

	void Start () {
        // These rects are relative to m_retGroup or to the inner load groups, not to the screen.
        m_retBase = new Rect(0, 0, 1024, 512);
        m_retTouch = new Rect(0, 20, 512, 64);
        m_retMap = new Rect(177, 73, 512, 256);
        m_retLoading = new Rect(100, 18, 256, 64);
        m_retLoadingDot = new Rect[5];
        m_retLoadingDot[0] = new Rect(350, 60, 16, 16);
        m_retLoadingDot[1] = new Rect(380, 60, 16, 16);
        m_retLoadingDot[2] = new Rect(410, 60, 16, 16);
        m_retLoadingDot[3] = new Rect(440, 60, 16, 16);
        m_retLoadingDot[4] = new Rect(470, 60, 16, 16);
        m_retLoadGroupNormal = new Rect(177, 340, 512, 100);
        m_retLoadGroupUp = new Rect(177, 145, 512, 100);
        m_retTrackExplain = new Rect(50, 345, 760, 76);

        // 트랙 이미지를 결정
        string[] strMap = DataMng.GetTrackList().GetCurrentTrackInfo().LevelName.Split('_');
        // The second underscore-separated part of the level name is compared with the third part
        // of each map asset name. For example, a level named A_B selects the first map named
        // X_Y_B.
        if (strMap.Length >= 2)
        {
            for (int ii = 0; ii < m_texMap.Length; ii++)
            {
                string[] strMapName = m_texMap[ii].name.Split('_');
                if (strMapName.Length >= 3 && strMap[1] == strMapName[2])
                {
                    m_iTrackIndex = ii;
                    break;
                }
            }
        }

        // 싱글인지 멀티인지
        switch (ClientMain.PLAYMODE)
        {
            // 멀티
            case (_PlayMode_.PLAY_NETWORK):
                m_bSingle = false;
                break;

            // 캐리어
            case (_PlayMode_.PLAY_CAREER):
                // Career play gets a career tooltip and, unless the current tree is a boss battle,
                // the explanation of the stage linked at the current sub-index.
                m_strTooltip = DataMng.m_LoadToolTip.GetRandomToolTipCareer();
                CareerMng CareerMng = DataMng.GetCareerMng();
                if (CareerMng != null)
                {
                    if (CareerMng.GetCareerTreeData(CareerMng.GetCurrentTreeIndex()).GetTreeType() != CareerTreeType.Type_BossBattle)
                    {
                        m_strTrackExplain = DataMng.GetCareerMng().GetCareerStageData(CareerMng.GetCurTree().LinkedStage[CareerMng.GetCurrentTreeSubIndex()]).GetStageExplain();
                    }
                }
                break;

            default:
                // All other modes get a general tooltip and no explanation, so DrawLoading uses
                // the lower group.
                m_strTooltip = DataMng.m_LoadToolTip.GetRandomToolTipAll();
                m_strTrackExplain = string.Empty;
                break;
        }
	}
	
	void Update () {
        if (m_bLoading)
        {
            m_fLoadingTime += Time.deltaTime;
            m_fDotTime += Time.deltaTime;
            // The dot count advances every 0.8 s, and the loading text phase ends after 4 s in
            // total.
            if (m_fDotTime > 0.8f)
            {
                m_fDotTime = 0;
                m_iDotCount++;
                if (m_iDotCount > 5)
                    m_iDotCount = 0;
            }

            if (m_fLoadingTime > 4f)
            {
                m_fLoadingTime = 0;
                m_bLoading = false;
            }
        }
        else
        {
            // Drives the touch prompt: it stays hidden for the first 1.2 s, then shows for about
            // 0.7 s and hides until the timer passes 1.2 s again and resets.
            m_fFlicker += Time.deltaTime;
            if (m_fFlicker > 0.7f && m_bFlicker == true)
                m_bFlicker = false;
            else if (m_fFlicker > 1.2f)
            {
                m_fFlicker = 0;
                m_bFlicker = true;
            }
        }
	}

    void OnGUI()
    {
        if (!m_bDraw) return;

        if (MngGUI.GUIRatio())
        {
            ReSetGUIPosition();
        }
        else
        {
            InitGUIPostion();
        }

        GUI.DrawTexture(m_retBack, m_texBack);
        // Stripes are drawn after the background so they sit on top of it.
        for (int ii = 0; ii < m_retBasePattern.Length; ii++)    GUI.DrawTexture(m_retBasePattern[ii], m_texBasePattern);                
        DrawLoading();
    }

    void DrawLoading()
    {
        GUI.BeginGroup(m_retGroup);
        GUI.DrawTexture(m_retBase, m_texBase);
        GUI.DrawTexture(m_retMap, (Texture2D)m_texMap[m_iTrackIndex]);

        // Without an explanation, the loading widgets sit in the lower group. With one, the text
        // is drawn left-aligned near the bottom of the main group and the widgets move up into the
        // higher group.
        if (m_strTrackExplain == string.Empty)  GUI.BeginGroup(m_retLoadGroupNormal);
        
        else
        {
            m_StyleNormalText.alignment = TextAnchor.MiddleLeft;
            GUI.Label(m_retTrackExplain, m_strTrackExplain, m_StyleNormalText);
            // Restored to centre because the tooltip below is drawn with the same style.
            m_StyleNormalText.alignment = TextAnchor.MiddleCenter;
            GUI.BeginGroup(m_retLoadGroupUp);
        }
        
        if (m_bLoading)
        {
            GUI.DrawTexture(m_retLoading, m_texLoading);
            if (m_iDotCount <= 5)
            {
                for (int ii = 0; ii < m_iDotCount; ii++)
                    GUI.DrawTexture(m_retLoadingDot[ii], m_texLoadingDot);
            }
        }
        else
        {
            if (m_bSingle)
            {
                if (m_bFlicker)  GUI.DrawTexture(m_retTouch, m_texTouch);
            }
            else
                m_bEndLoading = true;
        }
        // Closes the inner load group first and then the outer m_retGroup.
        GUI.EndGroup();
        GUI.EndGroup();

        GUI.Label(m_retLoadingTooltip, m_strTooltip, m_StyleNormalText);

        // A press seen in any earlier event, even during the dots, arms m_bAnyKeyDown. Once the
        // dots are over in single play, the next key or mouse release ends loading.
        if (!m_bLoading && m_bSingle && m_bAnyKeyDown)
        {
            if (UnityEngine.Event.current.type == EventType.keyUp || UnityEngine.Event.current.type == EventType.mouseUp)
            {
                m_bAnyKeyDown = false;
                m_bEndLoading = true;
            }
        }
        else if (UnityEngine.Event.current.type == EventType.keyDown || UnityEngine.Event.current.type == EventType.mouseDown)
            m_bAnyKeyDown = true;
    }

    /// <summary>
    /// Destroys the whole GameObject that carries this component, not just the component.
    /// </summary>
    public void DestroyLoading()
    {
        UnityEngine.Object.DestroyObject(this.gameObject);
    }

    public bool GetEndLoading()
    {
        return m_bEndLoading;
    }
}
