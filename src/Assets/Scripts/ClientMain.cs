/*
 * Unity behaviour that boots the client and then drives it every frame through static managers.
 * Awake runs InitClientMain, which initialises data, local server and network, registers every
 * scene, settles the UI language and hooks the messenger and update delegates. Update then pumps
 * the network, the current scene and the global update list, and OnGUI forwards to the scene.
 * Incoming packets go to the scene manager first and fall back to the global packet handler.
 * Static helpers expose the managers, pause through the time scale, show string-table messages and
 * call into the Android activity through JNI.
 */
using System;
using UnityEngine;

public class ClientMain : MonoBehaviour
{
    // ¹öÀü
    public static ushort GAME_VERSION = 0;

    // °ÔÀÓ ½ÇÇà ¸ðµå
    public static _PlayMode_ PLAYMODE = _PlayMode_.PLAY_NONE;

    // ·Î±× Ãâ·Â Ç¥½Ã
    public static bool DISPLAY_LOG = false;

    // ·ÎÄÃ¼­¹ö Á¢¼Ó ¿©ºÎ
    public static bool LOCALSERVER = true;

    // ¾ð¾î ¼±ÅÃ
    public static _LANGUAGETYPE_ LANGUAGETYPE = _LANGUAGETYPE_.en;

	// ¸Þ½ÃÁö ¸Å´ÏÀú
	private static MessengerMng m_MsgMng = new MessengerMng();
	// ÆÐÅ¶ÇÁ·Ï½Ã »óÆÐ
	private static GlobalPacketProc m_GPacketProc = new GlobalPacketProc();
	// ÃÖ»óÀ§ ¾÷µ¥ÀÌÆ® °ü¸®ÀÚ
	private static GlobalUpdateMng m_GUpdateMng = new GlobalUpdateMng();
    
	/// <summary>
	/// Static and created once in RegisterScene, so it is null until the first Awake; only GetScene
	/// checks for that.
	/// </summary>
	private static SceneMgr	m_SceneMgr;
    public EFLocalServer m_LocalServer;

    public static bool m_bAutoStart = false;

    public static string m_LastDebugStr = string.Empty;

    public void Awake()
	{
        // Keeps this object alive across Unity scene loads, since the whole client runs from its
        // Update and OnGUI.
        UnityEngine.Object.DontDestroyOnLoad(this);
        InitClientMain();

		// È­¸é ÃÊ·Ï Çàµ¿ Çã¿ë
		Application.runInBackground = true;
	}

    public void Start()
    {
        // A first-time user is always sent to the local server, whatever LOCALSERVER held.
        if (LocalDataMng.m_bFirstUser)
            LOCALSERVER = true;
    }
    ~ClientMain()
	{
    }
	void OnDestroy()
	{
        // Releases every asset bundle when this object goes away.
        AssetBundleMng.DestroyAllBundle();
	}

	public static void PushTransitScene(ESceneID eSceneID)
	{
		m_SceneMgr.PushTransitScene(eSceneID);
	}

	public static bool ReceiveProcess( byte btType, byte[] bData, EPacketOrder PacketOrder )
	{
        try
        {
            // The current scene gets the packet first; if it does not claim it, or it throws, the
            // global handler with the messenger delegate gets it.
            if (m_SceneMgr.ReceiveProcess(btType, bData, PacketOrder))
                return true;
        }
        catch(Exception ex)
        {
            WarningMsg(ex.ToString());
        }

        return m_GPacketProc.ReceiveProcess(btType, bData, PacketOrder);
	}

    public static void ExitClientMain()
    {
        // Lets the home scene react to the disconnect, then returns there unless the quick-race
        // mode is running.
        SceneHome sceneHome = GetScene(ESceneID.EScene_Home) as SceneHome;
        if (sceneHome != null)
            sceneHome.OnDisconnectNetwork();

        if (PLAYMODE != _PlayMode_.PLAY_QUICKRACE)
            PushTransitScene(ESceneID.EScene_Home);
    }

    public static void DisconnectNetWork()
    {
        m_SceneMgr.OnDisconnectNetwork();
        // ExitClientMain runs only after the player presses OK on the message.
        ShowMessageOK("IPHONE_COMMON_MSG_0", new MngGUI.dele(ExitClientMain));
    }

    public static void EnableAds()
    {
        // The thread must be attached to the Java VM before any JNI lookup.
        JavaVM.AttachCurrentThread();

        IntPtr unityPlayerClass = JNI.FindClass("com/unity3d/player/UnityPlayer");
        int contextFID = JNI.GetStaticFieldID(unityPlayerClass, "currentActivity", "Landroid/app/Activity;");
        // Fetches UnityPlayer.currentActivity, then calls the named method only if that activity
        // is an instance of the app's own activity class.
        IntPtr contextObj = JNI.GetStaticObjectField(unityPlayerClass, contextFID);

        IntPtr tempObj = JNI.FindClass("com/MELVARO/EFAndroid/AdMobTestActivity");
        int method_id = JNI.GetMethodID(tempObj, "EnableAds", "()V");

        if (JNI.IsInstanceOf(contextObj, tempObj) != 0)
        {
            JNI.CallVoidMethod(contextObj, method_id);
        }
    }

    public static void DisableAds()
    {
        // Same JNI lookup as EnableAds, calling DisableAds instead.
        JavaVM.AttachCurrentThread();

        IntPtr unityPlayerClass = JNI.FindClass("com/unity3d/player/UnityPlayer");
        int contextFID = JNI.GetStaticFieldID(unityPlayerClass, "currentActivity", "Landroid/app/Activity;");
        IntPtr contextObj = JNI.GetStaticObjectField(unityPlayerClass, contextFID);

        IntPtr tempObj = JNI.FindClass("com/MELVARO/EFAndroid/AdMobTestActivity");
        int method_id = JNI.GetMethodID(tempObj, "DisableAds", "()V");

        if (JNI.IsInstanceOf(contextObj, tempObj) != 0)
        {
            JNI.CallVoidMethod(contextObj, method_id);
        }
    }

    public string GetLocale()
    {
        JavaVM.AttachCurrentThread();

        IntPtr unityPlayerClass = JNI.FindClass("com/unity3d/player/UnityPlayer");
        int contextFID = JNI.GetStaticFieldID(unityPlayerClass, "currentActivity", "Landroid/app/Activity;");
        IntPtr contextObj = JNI.GetStaticObjectField(unityPlayerClass, contextFID);

        IntPtr tempObj = JNI.FindClass("com/MELVARO/EFAndroid/AdMobTestActivity");
        int method_id = JNI.GetMethodID(tempObj, "GetLocale", "()Ljava/lang/String;");

        if (JNI.IsInstanceOf(contextObj, tempObj) != 0)
        {
            IntPtr strObj = JNI.CallObjectMethod(contextObj, method_id);
            // The Java string is read as UTF chars, copied into a managed string and released
            // before returning. If the activity is not the expected class, the result is "en".
            IntPtr str = JNI.GetStringUTFChars(strObj, 0);

            string ret = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(str);

            JNI.ReleaseStringUTFChars(strObj, str);

            return ret;
        }

        return "en";
    }

	public void InitClientMain()
	{
        // È­¸é Å©±â¸¦ ¾ÆÀÌÆùÀ¸·Î °íÁ¤½ÃÅ´.
        if ((ClientApp.eClientPlatform)Application.platform == ClientApp.eClientPlatform.AndroidPlayer)
        {
            // ¾Èµå·ÎÀÌµå¿¡¼­´Â °¡¿îµ¥Á¤·Ä ÇÔ.
            Screen.SetResolution(960, 640, false);
        }

        PLAYMODE = _PlayMode_.PLAY_RUNNING;

		// Data, local server and network are initialised before scenes are registered, and option
		// data must be loaded before the language check below.
		DataMng.Init();
        EFLocalServer.Init();
		NetMng.Init();

		RegisterScene();

        // LanguageType -1 means no language has been chosen yet. The device locale then picks one:
        // both Chinese scripts map to cn and any unlisted locale to en. The choice is written
        // back, so later launches take the else branch.
        if (DataMng.m_GameOption.m_OptionData.LanguageType == -1)
        {
            //¾ð¾î À§Ä¡¸¦ È®ÀÎÇØ¼­ ÇØ´ç À§Ä¡¿¡ ¸Â´Â ¾ð¾î¸¦ ÀÜ°áÇÑ´Ù.
            string locale = GetLocale();

            switch (locale)
            {
                case "en":				// ¿µ¾î
                    LANGUAGETYPE = _LANGUAGETYPE_.en;
                    break;
                case "ja":				// ÀÏº»¾î
                    LANGUAGETYPE = _LANGUAGETYPE_.jp;
                    break;
                case "ko":				// ÇÑ±Û
                    LANGUAGETYPE = _LANGUAGETYPE_.kr;
                    break;
                case "ru":				// ·¯½Ã¾Æ
                    LANGUAGETYPE = _LANGUAGETYPE_.ru;
                    break;
                case "zh-Hans":			// °£Ã¼ ÁßÀ¯
                    LANGUAGETYPE = _LANGUAGETYPE_.cn;
                    break;
                case "zh-Hant":			// ¹øÃ¼ ÁßÀ¯
                    LANGUAGETYPE = _LANGUAGETYPE_.cn;
                    break;
                case "de":
                    LANGUAGETYPE = _LANGUAGETYPE_.de;
                    break;
                case "es":
                    LANGUAGETYPE = _LANGUAGETYPE_.es;
                    break;
                case "fr":
                    LANGUAGETYPE = _LANGUAGETYPE_.fr;
                    break;
                case "it":
                    LANGUAGETYPE = _LANGUAGETYPE_.it;
                    break;
                default:
                    LANGUAGETYPE = _LANGUAGETYPE_.en;
                    break;
            }
            
            // °ÔÀÓ ½ÃÀÛ½Ã ÇÏ³ªÀÇ ¾ð¾î Å¸ÀÔÀ¸·Î °íÁ¤ÇÑ´Ù.
            DataMng.m_GameOption.m_OptionData.LanguageType = (int)LANGUAGETYPE;

            DataMng.m_GameOption.WriteOption();

            MngGUI.ChangeLanguage(LANGUAGETYPE);
        }
        else
        { // ¿É¼Ç¿¡ µ¥ÀÌÅÍ°¡ Àû¿ëµÇÀÖ´Ù¸é ¼¼ÆÃ
            MngGUI.ChangeLanguage((_LANGUAGETYPE_)DataMng.m_GameOption.m_OptionData.LanguageType);
        }

		// Packets that no scene claims reach the messenger through this delegate.
		m_GPacketProc.AddDelegateFunc(new delReceiveProcess(m_MsgMng.MsgReceiveProcess));

		// These run every frame through m_GUpdateMng.Update in Update.
		m_GUpdateMng.AddDelegateFunc(new delUpdate(DataMng.GetAchiveMng().UpdateAchive));
        m_GUpdateMng.AddDelegateFunc(new delUpdate(EFLocalServer.Update));

        BoResourceManager.Initialize(false);
        BoVisualEntityManager.Initialize();

        Screen.orientation = ScreenOrientation.LandscapeLeft;
        iPhoneSettings.screenCanDarken = false;
        iPhoneKeyboard.autorotateToPortrait = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeRight = false;
	}

	private void RegisterScene()
	{
   		// The null check keeps a second Awake from registering the scenes twice or restarting at
   		// Init.
   		if(m_SceneMgr == null)
   		{
   			m_SceneMgr = new SceneMgr();
   			
  			m_SceneMgr.RegisterScene(new SceneInit(ESceneID.EScene_Init));		// ÃÊ±âÈ­ ÀÛ¾÷ 
  			m_SceneMgr.RegisterScene(new SceneLogo(ESceneID.EScene_Logo));		// ·Î°í È­¸é
 			m_SceneMgr.RegisterScene(new SceneHome(ESceneID.EScene_Home));		// È®
 			m_SceneMgr.RegisterScene(new SceneMatchPlay(ESceneID.EScene_MatchPlay));	// ¸ÅÄ¡ ÇÃ·¹ÀÌ(ºêÀÌ È­¸é)
			m_SceneMgr.RegisterScene(new SceneGarage(ESceneID.EScene_Garage));	// °¡·¯Áö
			m_SceneMgr.RegisterScene(new SceneWait(ESceneID.EScene_Wait));
			m_SceneMgr.RegisterScene(new SceneReady(ESceneID.EScene_Ready));	// Get Ready Áö¿ªÀÇ Àü ÀÏ·ÃÀÇ Áø¼Ç
			m_SceneMgr.RegisterScene(new SceneLoading(ESceneID.EScene_Loading));// ·Îµù (°ÔÀÓ Áö¿ªÀÇ ¸®¼Ò½º·Îµù)
			m_SceneMgr.RegisterScene(new SceneGame(ESceneID.EScene_Game));		// °ÔÀÓÁ¸(Áö¿ª + ·¹ÀÌ½ºÁø¼Ç)
			m_SceneMgr.RegisterScene(new SceneResult(ESceneID.EScene_Result));	// °á°ú È­¸é
			m_SceneMgr.RegisterScene(new SceneShop(ESceneID.EScene_Shop));		// »óÁ¡ È­¸é
			m_SceneMgr.RegisterScene(new SceneCareer(ESceneID.EScene_Career));	// Ä¿¸® È­¸é
			m_SceneMgr.RegisterScene(new SceneNewUser(ESceneID.EScene_NewUser));	// ´Ð³×ÀÓ °áÁ¤ È­¸é
			m_SceneMgr.RegisterScene(new SceneQuickRace(ESceneID.EScene_QuickRace));	// Äü·¹ÀÌ½º È­¸é
			m_SceneMgr.RegisterScene(new SceneTimeAttack(ESceneID.EScene_TimeAttack));	// Å¸ÀÓ¾îÅÃ È­¸é
			m_SceneMgr.RegisterScene(new SceneAchivement(ESceneID.EScene_Achivement));	// ¾÷ÀûÀåÈ­¸é
			m_SceneMgr.RegisterScene(new SceneOption(ESceneID.EScene_Option));			// ¿É¼Ç ¼³Á¤È­¸é			
			m_SceneMgr.RegisterScene(new SceneProfile(ESceneID.EScene_Profile));		// ÇÁ·ÎÇÊ È­¸é
			m_SceneMgr.RegisterScene(new SceneProRace(ESceneID.EScene_ProRace));		// ÇÁ·Î Æ¯¼öÀü È­¸é
			m_SceneMgr.RegisterScene(new ScenePremium(ESceneID.EScene_Premium));        // Çªµû ÇÁ¸®¹Ì¾ö

            // The client always starts in the Init scene.
            m_SceneMgr.PushTransitScene(ESceneID.EScene_Init);
		}
	}

	void Update()
	{
        try
        {
            // Network first, then the scene, then global updates. An exception skips the remaining
            // steps for that frame only.
            NetMng.UpdateProcess();

            m_SceneMgr.Update();
            m_GUpdateMng.Update();
        }
        catch (Exception ex)
        {
            WarningMsg(ex.ToString());
        }
	}

    void OnGUI()
    {
        try
        {
            m_SceneMgr.OnGUI();
        }
        catch (Exception ex)
        {
            WarningMsg(ex.ToString());
        }
    }

	public static SceneRoot GetScene(ESceneID eSceneID)
	{
		if(m_SceneMgr != null)
		{
			return m_SceneMgr.GetSceneByID(eSceneID);
		}
		return null;
	}

	public static SceneMgr GetSceneMgr()
	{
		return m_SceneMgr;
	}

    public static MessengerMng GetMsgMng()
    {
        return m_MsgMng;
    }

    public static GlobalUpdateMng GetGUpdateMng()
    {
        return m_GUpdateMng;
    }

    public static void PauseClient()
    {
        // Pausing sets Time.timeScale to 0, which Unity uses to stop time-based updates;
        // IsPauseClient treats any value at or below 0 as paused.
        Time.timeScale = 0f;
    }

    public static void UnPauseClient()
    {
        Time.timeScale = 1f;
    }

    public static bool IsPauseClient()
    {
        if (Time.timeScale <= 0f)
            return true;

        return false;
    }

    // Çªµû Ãß°¡
    void OnApplicationPause(bool pause)
    {
    }

    void OnApplicationFocus(bool bFocus)
    {
    }

    void OnApplicationQuit()
    {
        NetMng.DebugMsg("OnApplicationQuit");
        // Closes the network connection when the application quits.
        NetMng.DisConnectNet();
    }
	public static void DebugMsg(object strMsg)
	{
	}

	public static void WarningMsg(object strMsg)
	{
	}

	public static void ErrorMsg(object strMsg)
	{
	}

	public static void Break()
	{
	}

	public static void Assert(bool bRet, string strMsg)
	{
		if (!bRet)
		{
		}

	}

	// ¸Þ½ÃÁö Ãâ·Â
	public static void ShowMessage( string strTypeString )
	{
		// Each ShowMessage variant looks up the key in the string table and passes the text to
		// MngGUI; they differ only in the timeout or button callbacks.
		MngGUI.MessageBox(DataMng.m_StringTable.GetMsgString(strTypeString));
	}

	public static void ShowMessageTimeClose( string strTypeString, float fTime )
	{
		MngGUI.MessageBox(DataMng.m_StringTable.GetMsgString(strTypeString), fTime);
	}
    public static void ShowMessageYesNo(string strTypeString, MngGUI.dele Func_Yes, MngGUI.dele Func_NO)
    {
        MngGUI.MessageBox(DataMng.m_StringTable.GetMsgString(strTypeString), Func_Yes, Func_NO);
    }

    public static void ShowMessageOK(string strTypeString, MngGUI.dele Func_OK)
    {
        MngGUI.MessageBox(DataMng.m_StringTable.GetMsgString(strTypeString), Func_OK);
    }

    protected void FixedUpdate()
    {
    }
}
