/*
 * Draws the track minimap with one icon per racer, scaled from a 960x640 design resolution to the
 * current screen. Start loads the HUD bundle and the minimap textures, reads placement and icon
 * size from the scene's MiniMap script, and only then sets m_bLoadDone. Callers feed icon
 * positions through MiniMapUserPos and the player list through SetRankList. OnGUI draws once
 * SetDraw(true) has been called and the minimap texture loaded.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GUIscripts/Play/MiniMap_Type1")]
public class MiniMap_Type1 : MonoBehaviour
{
	//----------멤버변수
	//Ratio
	private float m_nativeHorizontalRes;
	private float m_nativeVerticalRes;
	private bool m_bDraw = false;
	
	private bool m_bLoadDone		= false;
	//그림
	private MiniMap m_MiniMap;
	private Texture m_texMiniMap;
	private Texture m_MyPlayerTex;
	private Texture m_OtherPlayerTex;
	private Texture2D m_texBluePlayer;
	private Texture2D m_texRedPlayer;
	//위치정보
	public Rect m_retMiniMapGroup;
	private Rect m_retMiniMapBG;			//배경그림의 위치를 지정
	/// <summary>
	/// Indexed by player slot, so slot indices must fall in 0 to 7.
	/// </summary>
	private Rect[] m_retMiniMapUser = new Rect[8];			//유저그림의 위치를 지정
	private float[] playerAngle = new float[8];
	private float m_fPosX;
	private float m_fPosY;
	private ArrayList m_listRank = null;
	
	//----------내부함수
	public void SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}
	
	private void SetGroupPos(float fPosX, float fPosY)
	{
		m_fPosX = fPosX;
		m_fPosY = fPosY;
	}
	
	private void Awake()
	{
		
	}
	
	//상대좌표와 위치 할당
	IEnumerator Start()
	{
		yield return StartCoroutine(GUIResourcesLoad());
		
		m_nativeHorizontalRes = 960f;
		m_nativeVerticalRes = 640;
		
		m_MiniMap = Util.GetMiniMapScript();
		
		// Without the MiniMap script the coroutine ends before m_bLoadDone is set, so OnGUI
		// returns on every frame.
		if(m_MiniMap == null)
			yield break;
		
		m_fPosX = m_MiniMap.GuiPos.x;
		m_fPosY = m_MiniMap.GuiPos.y;
		
		m_retMiniMapGroup = new Rect(m_fPosX, 
									m_fPosY,
                          			m_MiniMap.Textrue_Width, 
										m_MiniMap.Textrue_Height);
		
		m_retMiniMapBG = new Rect(0,
								  0,
                          		  m_MiniMap.Textrue_Width,
                          		  m_MiniMap.Textrue_Height);
		
		for(int i=0; i<m_retMiniMapUser.Length; ++i)
		{
			m_retMiniMapUser[i] = new Rect(0,
									 					    0, 
				  						   m_MiniMap.GetPlayerTexSize().x,
				  						   m_MiniMap.GetPlayerTexSize().y);
		}
		
		for(int i=0; i<8; ++i)
			playerAngle[i] = 0.0f;
		
		SetFadeMode(0.0f);
		
		m_bLoadDone = true;
	}
	
	/// <summary>
	/// Scales position and size by the ratio of screen to native size. At 1920x1280 the factor is
	/// 2, so (10, 20, 100, 50) becomes (20, 40, 200, 100). Rects drawn inside the group are scaled
	/// too, since their coordinates are relative to the group.
	/// </summary>
	private Rect RatioRectangle(Rect ret)
	{
		Rect tmpRect = new Rect();
		
		tmpRect.x = ret.x *  (Screen.width / m_nativeHorizontalRes);
		tmpRect.y = ret.y *  (Screen.height / m_nativeVerticalRes);
		tmpRect.width = ret.width * (Screen.width / m_nativeHorizontalRes);
		tmpRect.height = ret.height * (Screen.height / m_nativeVerticalRes);
		
		return tmpRect;
	}
	
	void OnGUI()
	{		
		if( !m_bLoadDone ) return ;
		
		if( m_bDraw && m_texMiniMap != null)
		{
			GUI.BeginGroup(RatioRectangle(m_retMiniMapGroup));
			{
				GUI.DrawTexture(RatioRectangle(m_retMiniMapBG), m_texMiniMap);
				
				//유저와 다른 플레이어수를 반복하면서 위치를 표시함.
				if( m_listRank != null )
				{	
					GamePlayer MyUser = null;
					
					for(int i=0; i<m_listRank.Count; ++i)
					{
						GamePlayer user = m_listRank[i] as GamePlayer;
						
						if( user.m_bMySelfPlayer == false )
						{
							if (user.m_eUserState == USER_STATE.STATE_KNOCKDOWN_OUT || user.m_eUserState == USER_STATE.STATE_QUIT)
							{
								continue;
							}
							
							Matrix4x4 SaveMatrix = GUI.matrix;
					  
							switch( user.m_eTeam )
							{
								case _TEAM_.TEAM_BLUE:
									GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[user.m_SlotIndex]), m_texBluePlayer);
									break;
								case _TEAM_.TEAM_RED:
									GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[user.m_SlotIndex]), m_texRedPlayer);
									break;
								case _TEAM_.TEAM_NONE:
									GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[user.m_SlotIndex]), m_OtherPlayerTex);
									break;
							}
							
							GUI.matrix = SaveMatrix;
						}
						else
						{
							MyUser = m_listRank[i] as GamePlayer;
						}
					}
					
					if( MyUser != null )
					{
						Matrix4x4 SaveMatrix = GUI.matrix;
						GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[MyUser.m_SlotIndex]), m_MyPlayerTex);
						GUI.matrix = SaveMatrix;
					}
				}
				else
				{
					for(int i=0; i<m_retMiniMapUser.Length; ++i)
					{	
						Matrix4x4 SaveMatrix = GUI.matrix;

						if(i == 0)
							GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[i]), m_MyPlayerTex);
						else
							GUI.DrawTexture(RatioRectangle(m_retMiniMapUser[i]), m_OtherPlayerTex);
						
						GUI.matrix = SaveMatrix;
					}
				}
			}
			GUI.EndGroup();
		}
	}
	
	private void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/HUD.unity3d");
	}
	
	//-----------------public
	//gui 텍스츄어를 읽어옴.
	private IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/HUD.unity3d"));
		
		//미니맵 그림을 로딩함.
		string PathFileName;
		
		// Networked play names the minimap after the selected track's level; stand-alone play uses
		// the loaded scene's name.
		if(ClientMain.PLAYMODE > PLAY_MODE.STAND_ALONE)
		{
			TrackInfo pTrackInfo = DataMng.GetTrackList().GetCurrentTrackInfo();
			PathFileName = "Minimap/" + pTrackInfo.LevelName +"_minimap";	
		}
		else
		{
			PathFileName = "Minimap/" + Application.loadedLevelName +"_minimap";	
		}
		
		m_texMiniMap = AssetBundleMng.LoadAsset("GUI/HUD", PathFileName) as Texture ;
		m_MyPlayerTex = AssetBundleMng.LoadAsset("GUI/HUD", "minimap_icon_me") as Texture;
		m_OtherPlayerTex = AssetBundleMng.LoadAsset("GUI/HUD", "minimap_icon_other") as Texture;
		m_texBluePlayer = AssetBundleMng.LoadAsset("GUI/HUD", "minimap_icon_blue") as Texture2D;
		m_texRedPlayer = AssetBundleMng.LoadAsset("GUI/HUD", "minimap_icon_red") as Texture2D;
	}
	
	//fPercent는 최대 1을 넘지 않아야함.
	private void SetFadeMode( float fPercent )
	{
		// Slides the group horizontally from its configured x (0) toward the native right edge
		// (1). With posX 700 and 0.5, x becomes 700 + 0.5 * 260 = 830.
		float fWidth;
		 
		if ( fPercent < 0 ) fPercent = 0;
		if ( fPercent > 1 ) fPercent = 1;
		
		fWidth = m_nativeHorizontalRes - m_fPosX;
		m_retMiniMapGroup.x = m_fPosX + fPercent * fWidth;
	}
	
	//PlayGui.cs에서 m_retMiniMapGroupRect값을 변경 해 줄 시점에 호출 해 줘야 한다.
	public void MiniMapUserPos(PlayGUI.MiniMapUser user)
	{
		// Centres the icon on x and flips y, because the incoming position counts up from the
		// texture's bottom; the icon is then raised by 0.7 of its height. With texture height 256,
		// Pos.y 100 and icon height 32, y = 156 - 22.4 = 133.6. Indices outside the slot array are
		// ignored.
		if( m_MiniMap == null || m_texMiniMap == null )
			return ;
		
		if( user.iIndex>=0 && user.iIndex<m_retMiniMapUser.Length )
		{
			m_retMiniMapUser[user.iIndex].x = user.Pos.x - (m_MiniMap.GetPlayerTexSize().x * 0.5f);
			m_retMiniMapUser[user.iIndex].y = (m_texMiniMap.height - user.Pos.y) - (m_MiniMap.GetPlayerTexSize().y * 0.7f);
			playerAngle[user.iIndex] = user.fAngle;
		}
	}
	
	public void SetRankList(ArrayList list)
	{	
		m_listRank = list;
	}

}
