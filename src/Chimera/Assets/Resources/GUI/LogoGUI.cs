using System.Collections;
using UnityEngine;

public class LogoGUI : MonoBehaviour {
    private bool m_bLoadDone = false;
    private bool m_bDraw = true;
    private int m_CurHorizontalRes = 0;

    public Rect m_retTouch;
    public Rect m_retLogoBase;
    public Rect m_retIntroMovie;

    private Texture2D m_texTouch;
    private Texture2D m_texLogoBase;
    
    private bool m_bTouch = false;
    private bool m_bFlicker = false;
    private bool m_bDelay = true;
    private float m_fFlicker = 0.0f;
    private float m_fDelay = 0.0f;
    
	void Awake () {
	}

    void OnDestroy() {
        AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
    }

    IEnumerator GUIResourcesLoad()
    {
        yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
        m_texTouch = AssetBundleMng.LoadAsset("GUI/Common", "touch") as Texture2D;
        m_texLogoBase = AssetBundleMng.LoadAsset("GUI/Common", "maintitle") as Texture2D;
    }

    void ReSetGUIPosition()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retTouch = new Rect(Screen.width / 2 - 256, Screen.height - 96, 512, 64);
            m_retLogoBase = new Rect(Screen.width / 2 - 480, Screen.height / 2 - 320, 960, 640);
            m_retIntroMovie = new Rect(Screen.width / 2 - 320, Screen.height / 2 - 180, 640, 360);
        }
    }

    void InitGUIPostion()
    {
        if (m_CurHorizontalRes != Screen.width)
        {
            m_CurHorizontalRes = Screen.width;

            m_retTouch = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 256, MngGUI.m_nativeVerticalRes - 96, 512, 64);
            m_retLogoBase = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 480, MngGUI.m_nativeVerticalRes / 2 - 320, 960, 640);
            m_retIntroMovie = new Rect(MngGUI.m_nativeHorizontalRes / 2 - 320, MngGUI.m_nativeVerticalRes / 2 - 180, 640, 360);
        }
    }

    IEnumerator Start()
    {
		#if !UNITY_WEBPLAYER
		{
			iPhoneUtils.PlayMovie("xfintro.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch, iPhoneMovieScalingMode.AspectFill);
		}
		#endif
        yield return StartCoroutine(GUIResourcesLoad());
        m_bLoadDone = true;
	}

    void Update()
    {
        if (m_bDelay)
        {
            m_fDelay += Time.deltaTime;
            if (m_fDelay >= 0f)
            {
                m_bTouch = true;
                m_bDelay = false;
            }
        }
        if (m_bTouch)
        {
            m_fFlicker += Time.deltaTime;
            if (m_fFlicker > 0.7f && m_bFlicker == true)    m_bFlicker = false;
            else if (m_fFlicker > 1.2f)
            {
                m_fFlicker = 0;
                m_bFlicker = true;
            }
        }
    }

    void OnGUI()
    {
        if (!m_bLoadDone) return;
        if (m_bDraw == false) return;

        GUI.skin.font = MngGUI.GetFont(18);

        if (MngGUI.GUIRatio())
        {
            ReSetGUIPosition();
        }
        else
        {
            InitGUIPostion();
        }

        if (m_bTouch)
        {
            GUI.DrawTexture(m_retLogoBase, m_texLogoBase);

            if (m_bFlicker)
                GUI.DrawTexture(m_retTouch, m_texTouch);            
        }

        if (Input.anyKeyDown)
        {
            MoveSceneMng.MoveScene(ESceneID.EScene_Home);
        }
    }
}
