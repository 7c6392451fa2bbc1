/*
 * Draws two HUD gauge panels with Unity's immediate-mode GUI: a left panel with a booster fill and
 * a speed fill, and a right panel with a hyper fill and a speed fill. Start waits for the HUD
 * textures to load from an asset bundle, sets fixed local rectangles, reads the team colour and
 * any infinity mode, then sets m_bLoadDone. OnGUI draws nothing until both that flag and m_bDraw
 * (set through SetDraw) are true. The Set*Gauge methods clamp a fraction to 0..1 and resize or
 * shift clipping groups, so that only part of each full-size texture shows. Update drives a blink
 * of the fill while an infinity mode is on.
 */
using UnityEngine;
using System.Collections;

public class DashBoardGUI : MonoBehaviour
{
	//GUI상의 임시 포즈값
	private int		m_CurHorizontalRes;
	
	//하이퍼그룹 
	public Rect		m_retHyperGroup;
	
	//부스터그룹
	public Rect		m_retBoosterGroup;
	//헬퍼바닥
	private Rect	m_retBoosterBase;
	//하이퍼게이지
	private Rect	m_retHyperGauge;
	//스피드게이지
	private Rect	m_retHyperSpeedGauge;
	//게이지 그룹 1
	private Rect	m_retHyperGaugeGroup1;
	//게이지 그룹 2
	private Rect	m_retHyperGaugeGroup2;
	//스피드 그룹 1
	private Rect	m_retHyperSpeedGaugeGroup1;
	//스피드 그룹 2
	private Rect	m_retHyperSpeedGaugeGroup2;

	//부스터게이지
	private Rect	m_retBoosterGauge;
	//부스터 스피드 게이지
	private Rect	m_retBoosterSpeedGauge;
	//게이지 크기 조정을 위한 그룹제작
	private Rect	m_retBoosterGaugeGroup;
	/// <summary>
	/// Clipping group for the booster-side speed fill; SetSpeedGauge changes its width, and the
	/// group's width controls how much of the speed texture shows.
	/// </summary>
	private Rect	m_retBoosterSpeedGaugeGroup;
	
	private Texture2D	m_texMainBase;
	private Texture2D	m_texBoosterGauge_n;
	private Texture2D	m_texBoosterGauge_h;
	private Texture2D	m_texSpeedGauge_n;
	private Texture2D	m_texHyperGauge_n;
	private Texture2D	m_texHyperGauge_h;
	
	private Texture2D	m_texRedBase;
	private Texture2D	m_texBlueBase;
	
	private bool	m_bDraw = false;
	
	private bool	m_bLoadDone = false;
	
	private bool	m_bHyperMode = false;
	
	/// <summary>
	/// Full gauge width in pixels (256, set in Start); every Set*Gauge method scales its fraction
	/// by this value.
	/// </summary>
	private float	m_fGaugeSize;
	
	private bool	m_bTeam = false;
	
	private bool	m_bTeamType = false;
	
	/// <summary>
	/// Clamped booster fraction, kept only so DrawBoosterGauge can switch to the _h texture once it
	/// reaches 1.
	/// </summary>
	private float	m_fBoosterPer;     
	
	public Rect     m_retHyperInfinity;
	public Rect     m_retBoosterInfinity;

    private Texture2D m_texInfinity;

    private bool m_bHyperInfinity;
    private bool m_bBoosterInfinity;

    /// <summary>
    /// Blink timer for infinity modes; Update adds frame time and resets it to 0 on each toggle of
    /// m_bDrawGauge.
    /// </summary>
    private float m_fDrawGaugeTime = 0.0f;
    private bool m_bDrawGauge = true;
	//==============================================================================================//
	//		함 수 들
	//==============================================================================================//

	//==============================================================================================//
	void Awake ()
	{
	}

	//==============================================================================================//
	void OnDestroy ()
	{
		// Releases the bundle that GUIResourcesLoad opened.
		AssetBundleMng.DestroyBundle("GUI/HUD.unity3d");
	}
	
	//==============================================================================================//
	IEnumerator GUIResourcesLoad()
	{
		// The bundle must finish loading before any LoadAsset call below, so this yield comes
		// first.
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/HUD.unity3d"));
		
		m_texMainBase 			= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_base") as Texture2D;
		m_texBoosterGauge_n 	= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_booster") as Texture2D;
		m_texBoosterGauge_h 	= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_booster_r") as Texture2D;
		m_texSpeedGauge_n 		= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_speed") as Texture2D;
		m_texHyperGauge_n 		= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_hyper") as Texture2D;
		m_texHyperGauge_h 		= AssetBundleMng.LoadAsset("GUI/HUD", "hud_gauge_hyper_r") as Texture2D;
		
		m_texRedBase 			= AssetBundleMng.LoadAsset("GUI/HUD", "hud_redgauge_base") as Texture2D;
		m_texBlueBase 			= AssetBundleMng.LoadAsset("GUI/HUD", "hud_bluegauge_base") as Texture2D;

        m_texInfinity = AssetBundleMng.LoadAsset("GUI/HUD", "hud_infinity") as Texture2D;  
	}
	
	//==============================================================================================//
	void ReSetGUIPosition()
	{
		// Screen-relative layout: the hyper panel sits 10 px from the right edge and both panels
		// sit at 54.68% of screen height. Example: at 1920x1080 the hyper panel x is 1920 - 266 =
		// 1654 and y is about 590.5.
		if (m_CurHorizontalRes != Screen.width) {
			m_CurHorizontalRes = Screen.width;

			float		fRightCorX = (float)Screen.width - (256.0f + 10.0f);
			float		fRightCorY = (float)Screen.height * 0.5468f;
			m_retHyperGroup = new Rect(fRightCorX, fRightCorY, 256.0f, 128.0f);
			
			float		fLeftCorX = 10.0f;
			float		fLeftCorY = (float)Screen.height * 0.5468f;
			m_retBoosterGroup = new Rect(fLeftCorX, fLeftCorY, 256.0f, 128.0f);
		}
	}
	
	//==============================================================================================//
	void InitGUIPostion()
	{
		// Fixed layout for a 1024-wide reference: hyper panel x = 1024 - 266 = 758, both panels y
		// = 350.
		if (m_CurHorizontalRes != Screen.width) {
			m_CurHorizontalRes = Screen.width;
			
			float		fRightCorX = 1024.0f - (256.0f + 10.0f);
			float		fRightCorY = 350.0f;
			m_retHyperGroup = new Rect(fRightCorX, fRightCorY, 256.0f, 128.0f);
			
			float		fLeftCorX = 10.0f;
			float		fLeftCorY = 350.0f;
			m_retBoosterGroup = new Rect(fLeftCorX, fLeftCorY, 256.0f, 128.0f);
		}
	}

	//==============================================================================================//
	IEnumerator Start ()
	{
		yield return StartCoroutine(GUIResourcesLoad());
		
		//---- 좌표 지정 ------------------------------------------------------------------------------
		//헬퍼바닥
		m_retBoosterBase = new Rect(256.0f, 0.0f, -256.0f, 128.0f);
		//하이퍼게이지
		m_retHyperGauge = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		//스피드게이지
		m_retHyperSpeedGauge = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		//게이지 그룹 1
		m_retHyperGaugeGroup1 = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		//게이지 그룹 2
		m_retHyperGaugeGroup2 = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		//스피드 그룹 1
		m_retHyperSpeedGaugeGroup1 = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		//스피드 그룹 2
		m_retHyperSpeedGaugeGroup2 = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		
		//부스터게이지
		m_retBoosterGauge = new Rect(256.0f, 0.0f, -256.0f, 128.0f);
		//부스터 스피드 게이지
		m_retBoosterSpeedGauge = new Rect(256.0f, 0.0f, -256.0f, 128.0f);
		//게이지 크기 조정을 위한 그룹제작
		m_retBoosterGaugeGroup = new Rect(0.0f, 0.0f, 256.0f, 128.0f);
		m_retBoosterSpeedGaugeGroup = new Rect(0.0f, 0.0f, 256.0f, 128.0f);

		// Full gauge width; until Start runs this is 0, so Set*Gauge calls made earlier produce
		// zero-size groups.
		m_fGaugeSize = 256.0f;

        // Infinity icon rectangles are in panel-local coordinates, because they are drawn inside
        // each panel's group.
        m_retHyperInfinity = new Rect(142, 45, 128, 64);
        m_retBoosterInfinity = new Rect(-15, 45, 128, 64);
		//---------------------------------------------------------------------------------------------
		//팀 모드시 필요
		if (ClientMain.PLAYMODE != _PlayMode_.PLAY_PRACTICE)
		{
			// Team data is read only outside practice mode. If the ready scene or member data is
			// missing, the flags stay false, and the panels use the main base texture.
			SceneReady pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
			if (pSceneReady != null)
			{
				RoomMemberMng pRoomMemberMng = pSceneReady.GetRoomMemberMng();
				if (pRoomMemberMng != null)
				{
					GS_ST.GC_RoomMemberList MyInfo = pRoomMemberMng.GetMySelfInfo();
					if (MyInfo != null)
					{
						// btTeam 0 maps to the blue base texture; any other value maps to red.
						if (MyInfo.btTeam == 0)
						{
							//블루팀
							m_bTeamType = true;
						}
						else
						{
							//레드팀
							m_bTeamType = false;
						}
					}
				}

				// Set even when the member info is null, so m_bTeamType may stay at its default of
				// red.
				m_bTeam = pSceneReady.IsTeamGame();
			}
		}

        // Infinity flags are set only in career or pro race. Thunderbolt blinks the hyper fill and
        // burnout blinks the booster fill. Other modes leave both false.
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER || ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
        {
            if (PlayMng.GetGameMode() == _GameMode_.MODE_THUNDERBOLT)
            {
                m_bHyperInfinity = true;
            }
            else if (PlayMng.GetGameMode() == _GameMode_.MODE_BURNOUT)
            {
                m_bBoosterInfinity = true;
            }
        }
		
		// Set last so that OnGUI never draws with unloaded textures or unset rectangles.
		m_bLoadDone = true;
	}

    void Update()
    {
        // Blink cycle: the fill shows until the timer passes 1 s, then hides until it passes 0.2
        // s. Time beyond each threshold is discarded on reset.
        if (m_bHyperInfinity || m_bBoosterInfinity)
        {
            m_fDrawGaugeTime += Time.deltaTime;

            if (m_bDrawGauge)
            {
                if (m_fDrawGaugeTime > 1.0f)
                {
                    m_fDrawGaugeTime = 0.0f;

                    m_bDrawGauge = false;
                }
            }
            else
            {
                if (m_fDrawGaugeTime > 0.2f)
                {
                    m_fDrawGaugeTime = 0.0f;

                    m_bDrawGauge = true;
                }
            }
        }
    }
	//==============================================================================================//

	void OnGUI()
	{
		if (!m_bLoadDone)
        {
            return;
        }

		if (!m_bDraw)
        {
            return;
        }

		// GUIRatio picks between the screen-relative layout and the fixed 1024-wide layout.
		if (MngGUI.GUIRatio()) {
			ReSetGUIPosition();
		}
		else {
			InitGUIPostion();	
		} 
		
		// The booster panel is drawn before the hyper panel.
		DrawBoosterGauge();
		
		DrawHyperGauge();
	}
	
	//==============================================================================================//
	public void SetSpeedGauge(float fPer)
	{
		// Out-of-range fractions are clamped, so a gauge never fills past empty or full.
		if (fPer < 0.0f)
			fPer = 0.0f;
		else if (fPer > 1.0f)
			fPer = 1.0f;

		// The booster-side speed fill grows from the panel's left edge. Example: fPer 0.25 gives
		// width 64, so only the leftmost 64 px of the mirrored texture show.
		m_retBoosterSpeedGaugeGroup.width = m_fGaugeSize * fPer;
		
		// The right-panel fill grows from the right edge. The outer group starts at 256 - 256*fPer
		// and is clipped by the 256-wide panel; the inner group shifts back by the same amount, so
		// the texture stays in place and only its right part shows. Example: fPer 0.3 gives 179.2,
		// truncated to 179, and the inner group sits at -179.
		m_retHyperSpeedGaugeGroup1.x = (int)(m_fGaugeSize - (m_fGaugeSize * fPer));
		m_retHyperSpeedGaugeGroup2.x = -(int)(m_retHyperSpeedGaugeGroup1.x);
	}
	
	//==============================================================================================//
	public void SetBoosterGauge(float fPer)
	{
		if (fPer < 0f) fPer = 0f;
		if (fPer > 1f) fPer = 1f;
		
		// Stored before the width update so the draw code can tell a full bar from a partial one.
		m_fBoosterPer = fPer;
		m_retBoosterGaugeGroup.width = m_fGaugeSize * fPer;
	}
	
	//==============================================================================================//
	public void SetHyperGauge(float fPer)
	{
		if (fPer < 0.0f)
			fPer = 0.0f;
		else if (fPer > 1.0f)
			fPer = 1.0f;

		// Same two-group offset scheme as the hyper-side speed fill in SetSpeedGauge.
		m_retHyperGaugeGroup1.x = (int)(m_fGaugeSize - (m_fGaugeSize * fPer));
		m_retHyperGaugeGroup2.x = -(int)(m_retHyperGaugeGroup1.x);
	}

	//==============================================================================================//
	public void SetHyperMode(bool bMode)
	{
		// Chooses between the _h and _n hyper textures in DrawHyperGauge.
		m_bHyperMode = bMode;
	}
	
	//==============================================================================================//
	private void DrawBoosterGauge()
	{
        // Everything drawn until the matching EndGroup uses coordinates local to the booster panel
        // and is clipped to it.
        GUI.BeginGroup(m_retBoosterGroup);
        //바깥
        if (m_bTeam)
        {
            if (m_bTeamType)
            {
                GUI.DrawTexture(m_retBoosterBase, m_texBlueBase);
            }
            else
            {
                GUI.DrawTexture(m_retBoosterBase, m_texRedBase);
            }
        }
        else
        {
            GUI.DrawTexture(m_retBoosterBase, m_texMainBase);
        }

        // In burnout infinity mode, the booster fill is drawn only in the visible phase of the
        // blink. The base and speed fill are always drawn.
        if (m_bBoosterInfinity)        
        {            
            if (m_bDrawGauge)
            {
                //게이지용 그룹
                GUI.BeginGroup(m_retBoosterGaugeGroup);
                //내부 게이지
                if (m_fBoosterPer < 1.0f)
                {
                    GUI.DrawTexture(m_retBoosterGauge, m_texBoosterGauge_n);
                }
                else
                {
                    GUI.DrawTexture(m_retBoosterGauge, m_texBoosterGauge_h);
                }
                GUI.EndGroup();
            }
        }
        else
        {
            //게이지용 그룹
            GUI.BeginGroup(m_retBoosterGaugeGroup);
            //내부 게이지
            if (m_fBoosterPer < 1.0f)
            {
                GUI.DrawTexture(m_retBoosterGauge, m_texBoosterGauge_n);
            }
            else
            {
                GUI.DrawTexture(m_retBoosterGauge, m_texBoosterGauge_h);
            }
            GUI.EndGroup();
        }

        //게이지용 그룹
        GUI.BeginGroup(m_retBoosterSpeedGaugeGroup);
        //내부 스피드 게이지
        GUI.DrawTexture(m_retBoosterSpeedGauge, m_texSpeedGauge_n);
        GUI.EndGroup();

        if (m_bBoosterInfinity)
        {
            // The icon is drawn after the fills, so it appears on top of them.
            GUI.DrawTexture(m_retBoosterInfinity, m_texInfinity);
        }

        GUI.EndGroup();
	}
	
	//==============================================================================================//
	private void DrawHyperGauge()
	{
		// The hyper base is drawn in screen coordinates, using the panel rectangle itself, before
		// the group is opened. It is not mirrored, unlike the booster base.
		if (m_bTeam)
		{
			if (m_bTeamType)
			{
				GUI.DrawTexture(m_retHyperGroup, m_texBlueBase);
			}
			else
			{
				GUI.DrawTexture(m_retHyperGroup, m_texRedBase);
			}
		}
		else
		{
			GUI.DrawTexture(m_retHyperGroup, m_texMainBase);
		}
		
		//그부분에만 리소스를 출력하기 위한 그룹생성
		GUI.BeginGroup(m_retHyperGroup);

        // In thunderbolt infinity mode, the hyper fill blinks in step with m_bDrawGauge.
        if (m_bHyperInfinity)
        {
            if (m_bDrawGauge)
            {
                //게이지용 그룹
                GUI.BeginGroup(m_retHyperGaugeGroup1);
                GUI.BeginGroup(m_retHyperGaugeGroup2);
                if (m_bHyperMode)
                {
                    GUI.DrawTexture(m_retHyperGauge, m_texHyperGauge_h);
                }
                else
                {
                    GUI.DrawTexture(m_retHyperGauge, m_texHyperGauge_n);
                }
                GUI.EndGroup();
                GUI.EndGroup();
            }
        }
        else
        {
            //게이지용 그룹
            GUI.BeginGroup(m_retHyperGaugeGroup1);
            GUI.BeginGroup(m_retHyperGaugeGroup2);
            if (m_bHyperMode)
            {
                GUI.DrawTexture(m_retHyperGauge, m_texHyperGauge_h);
            }
            else
            {
                GUI.DrawTexture(m_retHyperGauge, m_texHyperGauge_n);
            }
            GUI.EndGroup();
            GUI.EndGroup();
        }
	
		
		//스피드 게이지
		//게이지용 그룹
		GUI.BeginGroup(m_retHyperSpeedGaugeGroup1);
		GUI.BeginGroup(m_retHyperSpeedGaugeGroup2);
		GUI.DrawTexture(m_retHyperSpeedGauge, m_texSpeedGauge_n);
		GUI.EndGroup();
		GUI.EndGroup();
		

        // The infinity icon is drawn last, so it sits above the hyper and speed fills.
        if (m_bHyperInfinity)
        {
            GUI.DrawTexture(m_retHyperInfinity, m_texInfinity);
        }
		GUI.EndGroup();
	}


	//==============================================================================================//
	//		외부 사용
	//--------------------------------------------------------------------------------------------------------
	// 출력에 대한 자료형
	//	1. bool 형
	//		시작시 혹은 이벤트 등을 통해 출력할지 유무
	//--------------------------------------------------------------------------------------------------------

	//==============================================================================================//
	public void SetDraw(bool bDraw)
	{
		// External on/off switch checked by OnGUI. Drawing also still waits for loading to finish.
		m_bDraw = bDraw;
	}
}
