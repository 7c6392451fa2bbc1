/*
 * Draws markers for other racers. Rank badges float over cars that are ahead of the local player
 * and on screen, and size-scaled icons with a distance label line the bottom edge for cars behind.
 * Start waits for the HUD bundle textures, takes the game scene outside the tutorial and sets the
 * base rectangles, then sets m_bLoadDone. PlayGUI creates this component, switches it through
 * SetDraw and pushes the shared ranking list through SetRankList. On each GUI pass, OnGUI calls
 * the forward and back drawers whose flags are set.
 */
using UnityEngine;
using System.Collections;

public	class	PlayerPosGUI : MonoBehaviour {
	//Member Field
	//
	private	int	m_CurHorizontalRes;
	private	int m_CurVerticalRes;
	private	int	m_iTempWidth;
	private	int m_iTempHeight;
	
	private	bool m_bDraw = false;
	
	/// <summary>
	/// Ranking order as received; index i also picks the rank badge.
	/// </summary>
	private	ArrayList	m_listRank;
	
	//처음 로딩을 위한 것.. Attach 해주어야 한다.. 임시적 해결법...
	private bool m_bLoadDone = false;
	
	//배경 이미지. 만든다.
	Vector2 		m_vec2PosMaxSize;
	/// <summary>
	/// Back-marker size shrinks from the max size by the min size times the offset distance.
	/// </summary>
	Vector2 		m_vec2PosMinSize;
	
	private	Rect	m_retPos;
	
	public	Rect 	m_retDistance;
	
	//배경 텍스쳐
	private	Texture2D	m_texUser;
	
	private Texture2D	m_texUserBlue;
	private	Texture2D	m_texUserRed;
	
	/// <summary>
	/// Five badges, index 0 to 4 for places 1 to 5; the red and blue sets reuse the plain 4th and
	/// 5th badges.
	/// </summary>
	private Texture2D[] m_texForwardUser;
	
	private Texture2D[] m_texForwardUserRed;
	private Texture2D[] m_texForwardUserBlue;
	
	private	SceneGame	m_pSceneGame;
	/// <summary>
	/// Cars behind are drawn only when their offset distance lies strictly between 0 and this
	/// limit.
	/// </summary>
	public	float		m_fLimitScore = 1.0f;
	
	private	BackWardCarInfo[]		m_BackPlayerList;
	
	private bool m_bDrawBackPlayerPos = true;
	private bool m_bDrawForwardPlayerPos = true;
	
	public void SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}
	
	// Load Resource
	void	Awake()
	{

	}

	void OnDestroy()
	{
		AssetBundleMng.DestroyBundle( "GUI/HUD.unity3d" );	
	}
	
	IEnumerator		GUIResourcesLoad()
	{
		yield return StartCoroutine( AssetBundleMng.LoadBundle( "GUI/HUD.unity3d" ) );

		m_texUser			= AssetBundleMng.LoadAsset("GUI/HUD", "hud_showuser") as Texture2D;	
		m_texUserBlue		= AssetBundleMng.LoadAsset("GUI/HUD", "hud_showuser_blue") as Texture2D;
		m_texUserRed		= AssetBundleMng.LoadAsset("GUI/HUD", "hud_showuser_red") as Texture2D;
		
		// Sized 5, so racers placed sixth or lower get no badge.
		m_texForwardUser = new Texture2D[5];
	
		m_texForwardUser[0] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_1st") as Texture2D;
		m_texForwardUser[1] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_2nd") as Texture2D;
		m_texForwardUser[2] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_3rd") as Texture2D;
		m_texForwardUser[3] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_4th") as Texture2D;
		m_texForwardUser[4] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_5th") as Texture2D;
		
		m_texForwardUserRed = new Texture2D[5];
		m_texForwardUserRed[0] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_1st_red") as Texture2D;
		m_texForwardUserRed[1] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_2nd_red") as Texture2D;
		m_texForwardUserRed[2] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_3rd_red") as Texture2D;
		m_texForwardUserRed[3] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_4th") as Texture2D;
		m_texForwardUserRed[4] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_5th") as Texture2D;
		
		m_texForwardUserBlue = new Texture2D[5];
		m_texForwardUserBlue[0] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_1st_blue") as Texture2D;
		m_texForwardUserBlue[1] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_2nd_blue") as Texture2D;
		m_texForwardUserBlue[2] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_3rd_blue") as Texture2D;
		m_texForwardUserBlue[3] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_4th") as Texture2D;
		m_texForwardUserBlue[4] = AssetBundleMng.LoadAsset("GUI/HUD", "hud_rank_5th") as Texture2D;
	}
	

	
	//Set GUI Position
	//
	void ReSetGUIPosition()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_CurVerticalRes = Screen.height;
			m_iTempWidth = m_CurHorizontalRes;
			m_iTempHeight = m_CurVerticalRes;
		}
	}
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			m_CurVerticalRes = Screen.height;
			
			m_iTempWidth = (int)MngGUI.m_nativeHorizontalRes;
			m_iTempHeight = (int)MngGUI.m_nativeVerticalRes;
		}
	}
	
	//Start
	IEnumerator	Start()
	{
		yield return StartCoroutine( GUIResourcesLoad() );
		
		if(ClientMain.PLAYMODE != _PlayMode_.PLAY_TUTORIAL)
		{
			// Left null in the tutorial, so DrawBackPlayerPos draws nothing there.
			m_pSceneGame = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
		}
		
		// No forward badges until SetRankList supplies a list.
		m_listRank = null;
		
		m_retPos		= new Rect(0,0,128,64);
		m_vec2PosMaxSize	= new Vector2(128, 64);
		m_vec2PosMinSize	= new Vector2(64,  32);
		m_retDistance		= new Rect(0, 0, 40, 22);	
		
		m_bLoadDone = true;
	}
	
	//fade out
	public void SetFadeMode(float fPercent)
	{
	}
	
	public void SetDrawForwardPos( bool bDraw )
	{
		m_bDrawForwardPlayerPos = bDraw;
	}
	
	public void SetDrawBackPos( bool bDraw )
	{
		m_bDrawBackPlayerPos = bDraw;
	}
	
	//ArrayList
	//
	public void SetRankList( ArrayList list )
	{
		m_listRank = list;
	}
	
	//OnGUI
	void OnGUI()
	{
		if( m_bLoadDone == false ) return;

		if( m_bDraw == true )
		{
			
			if( m_bDrawForwardPlayerPos == true )
				DrawForwardPlayerPos();
				
			if(m_bDrawBackPlayerPos == true )
				DrawBackPlayerPos();
		}

	}
	
	void	DrawForwardPlayerPos()
	{
		if( m_listRank != null)
		{
			for(int i = 0; i < m_listRank.Count; i++)
			{
				// The loop stops at the local player, so only racers ranked ahead of them get
				// badges.
				GamePlayer gamePlayer = m_listRank[i] as GamePlayer;
				
				if( DataMng.m_UserInfo.uiUID == gamePlayer.m_PlayerUID)
					break;
				
				if( Camera.main != null && gamePlayer.m_eUserState != USER_STATE.STATE_QUIT)
				{	
					if( gamePlayer.GetCarPtr() != null)
					{
						Vector3 vec3ScreenPos = Camera.main.WorldToScreenPoint(gamePlayer.GetCarPtr().transform.position );
						
						// A non-positive z means the car is behind the camera, and it is skipped.
						if(vec3ScreenPos.z > 0)
						{
							// Screen y grows upward and GUI y downward, hence the Screen.height
							// flip.
							Vector2 vec2Pos = GUIUtility.ScreenToGUIPoint(new Vector2( vec3ScreenPos.x, Screen.height - vec3ScreenPos.y));
							
							if(i < m_texForwardUser.Length)
							{
								switch( gamePlayer.m_eTeam )
								{
									case _TEAM_.TEAM_NONE:
										// A 64x64 badge whose left edge sits on the car's screen
										// point, 80 px above it.
										GUI.DrawTexture( new Rect(vec2Pos.x, vec2Pos.y - 80, 64, 64 ), m_texForwardUser[i]);
										break;
									case _TEAM_.TEAM_BLUE:
										GUI.DrawTexture( new Rect(vec2Pos.x, vec2Pos.y - 80, 64, 64 ), m_texForwardUserBlue[i]);
										break;
									case _TEAM_.TEAM_RED:
										GUI.DrawTexture( new Rect(vec2Pos.x, vec2Pos.y - 80, 64, 64 ), m_texForwardUserRed[i]);	
										break;
								}
									
							}
							
						}
					}
				}
			}
		}
	}
	
	
	//
	void	DrawBackPlayerPos()
	{
		if(m_pSceneGame != null)
		{
			if( MngGUI.GUIRatio() ) //  해상도 비율
				ReSetGUIPosition();
			else // 일정한 비율
				InitGUIPostion();
			
			// Fetched anew on every draw, so the markers follow the current offsets.
			m_BackPlayerList = m_pSceneGame.GetOffsetValueToBackWordCar();

			if(m_BackPlayerList != null)
			{
				for(int i = 0; i < m_BackPlayerList.Length; i++)
				{
					//거리 계산?
					if(m_BackPlayerList[i].OffSetDistacne > 0 && m_BackPlayerList[i].OffSetDistacne < m_fLimitScore)
					{
						//사이즈 계산
						m_retPos.width = m_vec2PosMaxSize.x - m_vec2PosMinSize.x * m_BackPlayerList[i].OffSetDistacne;
						
						m_retPos.height =  m_vec2PosMaxSize.y - m_vec2PosMinSize.y * m_BackPlayerList[i].OffSetDistacne;
						m_retPos.y =  m_iTempHeight - m_retPos.height;
					}
					else
						continue;
					
					
					//오른쪽 왼쪽 계산
					float fCenterPosX =  m_iTempWidth/2;
					// RightOffSet scales from the centre: at 1280 wide, -0.5 gives 640 - 320 =
					// 320. The clamp below keeps the whole icon inside the width.
					m_retPos.x = fCenterPosX +  fCenterPosX * m_BackPlayerList[i].RightOffSet;
					//그려주기
					
					if(m_retPos.x < 0)
					{
						m_retPos.x = 0;
					}
					else if((m_retPos.x + m_retPos.width) > m_iTempWidth)
					{
						m_retPos.x = m_iTempWidth-m_retPos.width;
					}
					
					//Distanc Rect
					m_retDistance.x = m_retPos.x + m_retPos.width/2 - m_retDistance.width/2;
					m_retDistance.y = m_retPos.y - m_retDistance.height;
					
					
					// The label shows the offset times 1000 with an m suffix: 0.25 becomes "250m".
					int iDistance = (int)(m_BackPlayerList[i].OffSetDistacne*1000);
					 
					GUI.Label( m_retDistance, iDistance.ToString()+"m");
					
			
					// The label is drawn even for a team value with no case here; only the icon is
					// then missing.
					switch( m_BackPlayerList[i].eTeam)
					{
						case _TEAM_.TEAM_NONE:		GUI.DrawTexture(m_retPos, m_texUser); break;
						case _TEAM_.TEAM_BLUE:	GUI.DrawTexture(m_retPos, m_texUserBlue); break;
						case _TEAM_.TEAM_RED:		GUI.DrawTexture(m_retPos, m_texUserRed); break;
					}
						
				}
			}
		}
	}
}
