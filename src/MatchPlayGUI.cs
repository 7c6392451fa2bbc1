/*
 * Shows a waiting screen with a blinking label. Start waits for GUIResourcesLoad to load two asset
 * bundles and their textures, then builds the fixed rects and text style and sets m_bLoadDone.
 * Update toggles m_bDrawText on a timer. OnGUI draws only when both m_bLoadDone and m_bDraw are
 * set. It asks MngGUI.GUIRatio which coordinate space applies, picks the matching layout method,
 * and draws the base texture, logo and label inside one group. OnDestroy unloads the same two
 * bundles.
 */
using UnityEngine;
using System.Collections;


public class MatchPlayGUI : MonoBehaviour
{
	/// <summary>
	/// Screen width the group rect was last computed for; starting at 0 forces the first layout
	/// pass to run.
	/// </summary>
	int m_CurHorizontalRes = 0;
	string m_strText = "Waiting for other players";
	
	bool m_bDraw = false;
	bool m_bDrawText = true;
	bool m_bLoadDone = false;
	
	Rect m_retMainGroup;
	Rect m_retMain;
	public Rect m_retLogo;
	public Rect m_retText;
	
	Texture2D m_texMainBase;
	Texture2D m_texLogo;
	
	GUIStyle m_StyleColorText;
	
	float m_fTime = 0.0f;
	
	void Awake()
	{
	}
	
	void OnDestroy()
	{
		AssetBundleMng.DestroyBundle("GUI/Common.unity3d");
		AssetBundleMng.DestroyBundle("GUI/Garage.unity3d");
	} 
	
	
	IEnumerator GUIResourcesLoad()
	{
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Common.unity3d"));
		yield return StartCoroutine(AssetBundleMng.LoadBundle("GUI/Garage.unity3d"));
		
		m_texMainBase	= AssetBundleMng.LoadAsset("GUI/Garage", "techex_base") as Texture2D;
		m_texLogo		= AssetBundleMng.LoadAsset("GUI/Common", "BackGround/xflogo" ) as Texture2D;
	}
	
	
	void ReSetGUIPosition()
	{
		// Real screen pixels are used because GUIRatio returned true and set no scaling matrix.
		// The 870x512 group is centred with integer division, so at 1280x720 it lands at (205,
		// 104).
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			m_retMainGroup = new Rect(	Screen.width / 2 - 435,
										Screen.height / 2 - 256,
										870, 512 );
		}
	}
	
	void InitGUIPostion()
	{
		// Coordinates here are in the native 960x640 space that GUIRatio's matrix scales to the
		// screen, so the group always sits at (45, 64).
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			m_retMainGroup = new Rect(	(MngGUI.m_nativeHorizontalRes/2)-(870/2),
										(MngGUI.m_nativeVerticalRes/2)-(512/2),
										870, 512 );
		}
	}
	
	
	IEnumerator Start()
	{
 		yield return StartCoroutine(GUIResourcesLoad());

		m_retMain = new Rect( 0, 0, 1024, 512 );
		
		m_retLogo = new Rect( 179, 100, 512, 256 );
		m_retText = new Rect(40, 374, 800, 64);

		m_StyleColorText = new GUIStyle();
		m_StyleColorText.font = MngGUI.GetFont(30);
		m_StyleColorText.normal.textColor = new Color(1,0.6823f,0);
		m_StyleColorText.active.textColor = new Color(1,0.6823f,0);
		m_StyleColorText.alignment = TextAnchor.MiddleCenter;

		m_bLoadDone = true;
	}
	
	void Update()
    {
		// The label stays visible until more than 2 s have passed, then hidden until more than 0.5
		// s have passed, and so on.
		m_fTime += Time.deltaTime;

		if(true == m_bDrawText)
		{
			if(m_fTime > 2.0f)
			{
				m_fTime = 0.0f;
		    	m_bDrawText = false;
			}
		}
		else
		{
			if(m_fTime > 0.5f)
			{
				m_fTime = 0.0f;
		    	m_bDrawText = true;
			}
		}
	} 
	
	
	void OnGUI()
	{
		// Textures and the style stay null until Start's coroutine finishes.
		if(false == m_bLoadDone)
			return;
		
		if(false == m_bDraw)
			return;
		
		if(true == MngGUI.GUIRatio())
			ReSetGUIPosition();
		else
			InitGUIPostion();
		
		DrawWaitMatchPlay();
	}
	
	
	
	void DrawWaitMatchPlay()
	{	
		GUI.BeginGroup( m_retMainGroup );
		
		GUI.DrawTexture( m_retMain, m_texMainBase );
		GUI.DrawTexture( m_retLogo, m_texLogo );
		
		if( true == m_bDrawText )
			GUI.Label( m_retText, m_strText, m_StyleColorText );
		
		GUI.EndGroup();
	}
}
