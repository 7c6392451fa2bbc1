/*
 * Draws the on-screen driving controls (pause, camera, hyper, drift, brake, and a steering wheel
 * or two arrow buttons) with Unity's immediate-mode GUI, and hands their screen-space touch areas
 * to the player's BOCar. Start waits for the HUD asset bundle, builds the button styles and then
 * sets m_bLoadDone; OnGUI lays out and draws only after that and after SetDraw(true). Layout is
 * recomputed only when the screen width changes, using either the real screen size or fixed native
 * coordinates depending on MngGUI.GUIRatio(). Other code drives the display through the public
 * setters for steering angle, brake position, hyper mode and handle type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerGUI : MonoBehaviour 
{
	#region Member Variables
	/// <summary>
	/// Screen width the current layout was built for. It starts at 0, so the first OnGUI pass
	/// always builds a layout and replaces the rects set in Start.
	/// </summary>
	int m_CurHorizontalRes;
	bool m_bDraw = false;
	bool m_bLoadDone = false;
	/// <summary>
	/// Stays true until SetControllerRect has found a BOCar and passed it the touch areas; while it
	/// is true, OnGUI retries the lookup on every call.
	/// </summary>
	bool m_bConnetCar = true;

	Rect m_retPauseButton  = new Rect();
	Rect m_retCameraButton = new Rect();
	Rect m_retHyperButton = new Rect();
	Rect m_retDriftButton = new Rect();
	Rect m_retBrakeButton = new Rect();
	Rect m_retHandle = new Rect();
	public  Rect m_retButtonHandle_L = new Rect();
	public  Rect m_retButtonHandle_R = new Rect();
	
	// 버튼 스타일.
	GUIStyle m_StylePause;
	GUIStyle m_StyleCamera;
	GUIStyle m_StyleHyper;
	GUIStyle m_StyleDrift;
	GUIStyle m_StyleBrake;
	GUIStyle m_StyleButtonHandle_L;
	GUIStyle m_StyleButtonHandle_R;

	// 핸들 텍스쳐.
	Texture2D	m_texHandle;

	bool m_bHyperMode = false;
	bool m_bBrake = false;
	Handle_Type m_eHandleType = Handle_Type.BType;

	/// <summary>
	/// Screen-space corners (from GUIUtility.GUIToScreenPoint) of each control, combined with the
	/// m_f*Size values into the rects sent to the car. vec2Brake is different: it is a screen point
	/// set from outside, and the brake image is centred on it.
	/// </summary>
	Vector2 vec2Pos  = new Vector2();
	Vector2 vec2Drift   = new Vector2();
	Vector2 vec2Hyper   = new Vector2();
	Vector2 vec2Handle  = new Vector2();
	Vector2 vec2Brake  	= new Vector2();
	Vector2 vec2Camera  = new Vector2();
	Vector2 vec2ButtonHandel_L = new Vector2();
	Vector2 vec2ButtonHandel_R = new Vector2();
	/// <summary>
	/// Steering angle in degrees, applied by GUIUtility.RotateAroundPivot when the BType wheel is
	/// drawn.
	/// </summary>
	float m_fHandleAngle = 0.0f;

	float m_fButtonSize = 0.0f;
	float	m_fHandleSize = 0.0f;
	float	m_fCameraSize = 0.0f;
	float	m_fButtonHandleSize_L = 0.0f;
	float	m_fButtonHandleSize_R = 0.0f;

	/// <summary>
	/// Looked up once in Start; DrawPauseMenu does nothing while it is null.
	/// </summary>
	PlayGUI m_pPlayGUI = null;
	/// <summary>
	/// Remembers that Escape went down, so the pause menu opens once, on release.
	/// </summary>
	bool m_bEscKey = false;

	bool m_bStartGame = false;
	
	#endregion // MEMBER VARIABLES
	
	#region Functions
	private void Awake() 
	{
	}

	void OnDestroy()
	{
			// Unloads the bundle that GUIResourcesLoad loaded; the style textures come from it.
			AssetBundleMng.DestroyBundle( "GUI/HUD.unity3d" );
	}
	
	/// <summary>
	/// Waits until the HUD bundle has loaded, then builds one GUIStyle per control with a normal
	/// texture and an active texture that shows while the button is held.
	/// </summary>
	IEnumerator GUIResourcesLoad() 
	{
			yield return StartCoroutine(AssetBundleMng.LoadBundle( "GUI/HUD.unity3d" ));

			m_StylePause = new GUIStyle();
			m_StylePause.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_pause_n") as Texture2D;
			m_StylePause.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_pause_c") as Texture2D;
		
			m_StyleCamera = new GUIStyle();
			m_StyleCamera.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_camera_n") as Texture2D;
			m_StyleCamera.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_camera_c") as Texture2D;
		
			m_StyleHyper = new GUIStyle();
			m_StyleHyper.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_hyper_n") as Texture2D;
			m_StyleHyper.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_hyper_c") as Texture2D;
		
			m_StyleDrift = new GUIStyle();
			m_StyleDrift.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_drift_n") as Texture2D;
			m_StyleDrift.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_drift_c") as Texture2D;
		
			m_StyleBrake = new GUIStyle();
			// The brake gets only a normal texture because DrawController draws it with
			// GUI.DrawTexture, not as a button.
			m_StyleBrake.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_brakepedal") as Texture2D;
		
			m_texHandle = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_handle") as Texture2D;
		
			m_StyleButtonHandle_L = new GUIStyle();
			m_StyleButtonHandle_L.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_leftarrow_n") as Texture2D;
			m_StyleButtonHandle_L.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_leftarrow_c") as Texture2D;
		
			m_StyleButtonHandle_R = new GUIStyle();
			m_StyleButtonHandle_R.normal.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_rightarrow_n") as Texture2D;
			m_StyleButtonHandle_R.active.background = AssetBundleMng.LoadAsset( "GUI/HUD", "hud_rightarrow_c") as Texture2D;
		}
	
	
	void ReSetGUIPosition()
	{
		// Layout from the real screen size: right-hand controls sit at width-128, so their
		// 128-wide rects touch the right edge. On a 1280x720 screen the camera is at x 1152, hyper
		// at y 720*0.5468-51 ≈ 342.7, brake at y 326, drift at y 592, and the wheel at y 602,
		// partly below the screen.
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;
			float tempWidth = Screen.width-128;
			float tempHeigth = Screen.height;

			m_retPauseButton 	= new Rect(0,0,128,64);
			m_retCameraButton   = new Rect(tempWidth,0,128,64);

			// Screen.height/2 is integer division, so an odd height loses half a pixel before 34
			// is subtracted.
			tempHeigth = Screen.height/2-34;
			m_retHyperButton   = new Rect(tempWidth,Screen.height*0.5468f-(128/2-26/2),128,128);
			m_retBrakeButton   = new Rect(0,tempHeigth,256,128);

			tempHeigth = Screen.height-128;
			m_retDriftButton   = new Rect(tempWidth,tempHeigth,128,128);

			tempHeigth = Screen.height-118;
			m_retHandle   	= new Rect(64,tempHeigth,256,256);

			tempHeigth = Screen.height-128;

			m_retButtonHandle_L = new Rect(40, tempHeigth,128,128); 
			m_retButtonHandle_R = new Rect(228,tempHeigth,128,128);

			vec2Drift = GUIUtility.GUIToScreenPoint(new Vector2(m_retDriftButton.x, m_retDriftButton.y));
			vec2Hyper = GUIUtility.GUIToScreenPoint(new Vector2(m_retHyperButton.x, m_retHyperButton.y));
			// The wheel's touch area starts 64 left of and 32 above the drawn wheel and is
			// width+128 square. For the 256 wheel that gives a 384x384 square reaching 64 past its
			// right edge and 96 past its bottom.
			vec2Handle = GUIUtility.GUIToScreenPoint(new Vector2(m_retHandle.x-64, m_retHandle.y-32));
		
			vec2Camera = GUIUtility.GUIToScreenPoint(new Vector2(m_retCameraButton.x, m_retCameraButton.y));
		
			// The arrow touch areas use x 0 and 208 with size 208, so together they cover a strip
			// from 0 to 416 with no gap, wider than the drawn 128-wide buttons.
			vec2ButtonHandel_L = GUIUtility.GUIToScreenPoint(new Vector2(0.0f, m_retButtonHandle_L.y));
			vec2ButtonHandel_R = GUIUtility.GUIToScreenPoint(new Vector2(208.0f, m_retButtonHandle_R.y));

			m_fButtonSize = m_retDriftButton.width;
			m_fHandleSize = (m_retHandle.width+128);
			m_fCameraSize = m_retCameraButton.width;
			m_fButtonHandleSize_L = 208.0f;
			m_fButtonHandleSize_R = 208.0f;
			

			// Pushes the new areas to the car at once, whether or not m_bConnetCar is still set.
			SetControllerRect();
		}
	}
	
	void InitGUIPostion()
	{
			// Layout in fixed native coordinates, where the right-hand controls at x 832 with
			// width 128 end at 960. Positions pass through GUIToScreenPoint, so any GUI.matrix in
			// effect during OnGUI is applied.
			if (m_CurHorizontalRes != Screen.width) 
			{
					m_CurHorizontalRes = Screen.width;

					m_retPauseButton   	= new Rect(0,0,128,64);
					m_retCameraButton   = new Rect(832,0,128,64);
					m_retHyperButton   = new Rect(832,MngGUI.m_nativeVerticalRes*0.5468f-(128/2-26/2),128,128);
					m_retBrakeButton   = new Rect(0,190,256,128);
					m_retDriftButton   = new Rect(832,512,128,128);
					m_retHandle   = new Rect(64,522,256,256);
					m_retButtonHandle_L = new Rect(40, 512,128,128); 
					m_retButtonHandle_R = new Rect(228,512,128,128);

					vec2Drift = GUIUtility.GUIToScreenPoint(new Vector2(m_retDriftButton.x, m_retDriftButton.y));
					vec2Hyper = GUIUtility.GUIToScreenPoint(new Vector2(m_retHyperButton.x, m_retHyperButton.y));
					vec2Handle = GUIUtility.GUIToScreenPoint(new Vector2(m_retHandle.x-64, m_retHandle.y-32));

					vec2Camera = GUIUtility.GUIToScreenPoint(new Vector2(m_retCameraButton.x, m_retCameraButton.y));

					vec2ButtonHandel_L = GUIUtility.GUIToScreenPoint(new Vector2(0.0f, m_retButtonHandle_L.y));
					vec2ButtonHandel_R = GUIUtility.GUIToScreenPoint(new Vector2(208.0f, m_retButtonHandle_R.y));

					// Unlike the positions, the sizes here are scaled by
					// Screen.width/MngGUI.m_nativeHorizontalRes. For example, a 1920-wide screen
					// with a native width of 960 makes the drift area 256.
					m_fButtonSize = m_retDriftButton.width*(Screen.width/MngGUI.m_nativeHorizontalRes);
					m_fHandleSize = (m_retHandle.width+128)*(Screen.width/MngGUI.m_nativeHorizontalRes);
					m_fCameraSize = m_retCameraButton.width*(Screen.width/MngGUI.m_nativeHorizontalRes);
					m_fButtonHandleSize_L = 208.0f*(Screen.width/MngGUI.m_nativeHorizontalRes);
					m_fButtonHandleSize_R = 208.0f*(Screen.width/MngGUI.m_nativeHorizontalRes);
			

					SetControllerRect();
			}
	}
	
	/// <summary>
	/// Runs as a coroutine. The rects set here are replaced by the first OnGUI layout, and
	/// m_bLoadDone is set only after GUIResourcesLoad finishes, so OnGUI does not draw before the
	/// styles are built.
	/// </summary>
	IEnumerator Start () 
	{
			yield return StartCoroutine(GUIResourcesLoad());

			m_retPauseButton 	= new Rect(0,0,128,64);
			m_retCameraButton   = new Rect(832,0,128,64);
			m_retHyperButton   = new Rect(832,224,128,128);
			m_retBrakeButton   = new Rect(0,190,256,128);
			m_retDriftButton   = new Rect(832,512,128,128);
			m_retHandle   = new Rect(-60,500,400,400);

			m_pPlayGUI = Util.FindComponent("PlayGUI", typeof ( PlayGUI ) ) as PlayGUI;

			m_bLoadDone = true;
		}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event. The layout methods return
	/// early on repeat calls because the width has not changed.
	/// </summary>
	void OnGUI()
	{
		if(m_bLoadDone == false)
		{
			return;
		}
				
		if(m_bDraw == false)
		{
			return;
		}
		
		if(MngGUI.GUIRatio())
		{
			ReSetGUIPosition();
		}else
		{
			InitGUIPostion();
		}

		// Retries until a car exists; SetControllerRect clears the flag once it finds one.
		if( m_bConnetCar == true )
		{
			SetControllerRect();
		}

		DrawController();
	}

	void DrawPauseMenu()
	{
		if( m_pPlayGUI != null )
		{
			m_pPlayGUI.DrawPauseGUI( true );
		}
	}

	void DrawController()
	{
			// On mobile, pause and camera are buttons; on PC, Escape opens the pause menu instead.
			// The camera button's click is not acted on here.
			if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE) 
			{
				if (GUI.Button(m_retPauseButton, "", m_StylePause)) 
				{
					DrawPauseMenu();
				}
			
				if (GUI.Button(m_retCameraButton, "", m_StyleCamera)) 
				{
				}
			}else if(MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_PC)
			{
				// Escape is tracked from key-down to key-up. OnGUI runs for several events in the
				// frame where GetKeyUp is true, so clearing m_bEscKey on the first of them limits
				// DrawPauseMenu to one call per press.
				if (m_bEscKey == true) 
				{
					if (Input.GetKeyUp(KeyCode.Escape)) 
					{
						m_bEscKey = false;
						DrawPauseMenu();
					}
				}else
				{
					if (Input.GetKeyDown(KeyCode.Escape)) 
					{
						m_bEscKey = true;
					}
				}
			}

			// 카메라 버튼 포지션 갱신.
			vec2Camera = GUIUtility.GUIToScreenPoint(new Vector2(m_retCameraButton.x, m_retCameraButton.y));

			// Shown only while hyper mode is on; its click result is not used here.
			if (m_bHyperMode == true) 
			{
				GUI.Button(m_retHyperButton, "", m_StyleHyper);
			}
		
			if (m_bBrake == true) 
			{
				// vec2Brake is in screen space, so it is converted back to GUI space and the
				// 256x128 image is centred on it.
				Vector2 vec2 = GUIUtility.ScreenToGUIPoint(vec2Brake);
				m_retBrakeButton.x = vec2.x - m_retBrakeButton.width / 2.0f; 
				m_retBrakeButton.y = vec2.y - m_retBrakeButton.height / 2.0f;
		
				GUI.DrawTexture(m_retBrakeButton, m_StyleBrake.normal.background);
			}

			// Refreshes the screen-space corners from the current rects; the car receives them
			// only on the next SetControllerRect. The arrow corners here use the rects' own x (40
			// and 228), not the 0 and 208 used by the layout methods.
			vec2Drift = GUIUtility.GUIToScreenPoint(new Vector2(m_retDriftButton.x, m_retDriftButton.y));
			vec2Hyper = GUIUtility.GUIToScreenPoint(new Vector2(m_retHyperButton.x, m_retHyperButton.y));
			vec2ButtonHandel_L = GUIUtility.GUIToScreenPoint(new Vector2(m_retButtonHandle_L.x, m_retButtonHandle_L.y));
			vec2ButtonHandel_R = GUIUtility.GUIToScreenPoint(new Vector2(m_retButtonHandle_R.x, m_retButtonHandle_R.y));

			if (MngGUI.GUIPLATFORMTYPE == GUI_PLATFORMTYPE.TYPE_MOBILE) 
			{
				switch( m_eHandleType )
				{
				case Handle_Type.BType:
					 vec2Pos = new Vector2(m_retHandle.x+m_retHandle.width/2.0f, m_retHandle.y+m_retHandle.height/2.0f);
					 vec2Pos = GUIUtility.GUIToScreenPoint(vec2Pos);
		
					 // Rotates the GUI matrix about the wheel's centre, draws, then rotates back
					 // by the same angle so the drift button and any later GUI are not turned.
					 GUIUtility.RotateAroundPivot(m_fHandleAngle, vec2Pos);
					 GUI.DrawTexture(m_retHandle, m_texHandle);
					 GUIUtility.RotateAroundPivot(-m_fHandleAngle, vec2Pos);
					 break;
				// AType draws no steering control.
				case Handle_Type.AType:
					break;
				case Handle_Type.CType:
					 GUI.Button(m_retButtonHandle_L, "", m_StyleButtonHandle_L);
					 GUI.Button(m_retButtonHandle_R, "", m_StyleButtonHandle_R);
					 break;
				}
		
				GUI.Button(m_retDriftButton, "", m_StyleDrift);
			}
	}

	public void SetGameStart( bool bStart )
	{
		m_bStartGame = bStart;
	}
	
	public void SetHandle(float fAngle)
	{
		m_fHandleAngle = fAngle;
	}

	public void SetBrakeButtonPos(Vector2 pos)
	{
		vec2Brake = pos;
	}
	
	public void DrawBrakeButton(bool bDraw)
	{
		m_bBrake = bDraw;
	}
	
	/// <summary>
	/// Finds the player's car through BoVisualEntityManager, falling back to a scene object named
	/// "BOCar", and passes it every touch area built from the stored corners and sizes. The camera
	/// area is twice as wide as it is high, matching its 128x64 button.
	/// </summary>
	void SetControllerRect()
	{
		GameObject	pObject = null;

		BoVisualEntity entity = BoVisualEntityManager.GetPlayerVisualEntity();

		if( entity != null )
		{
			pObject = entity.GetCarGameObject();
		}else
		{
			pObject = GameObject.Find("BOCar");
		}

		if ( pObject != null)
		{
			BOCar pCar = pObject.GetComponent("BOCar") as BOCar;
			if(pCar != null)
			{
				pCar.SetHandleRect(new Rect(vec2Handle.x, vec2Handle.y, m_fHandleSize, m_fHandleSize));
				pCar.SetDriftButtonRect(new Rect(vec2Drift.x, vec2Drift.y, m_fButtonSize, m_fButtonSize));
				pCar.SetHyperButtonRect(new Rect(vec2Hyper.x, vec2Hyper.y, m_fButtonSize, m_fButtonSize));
				pCar.SetCameraButtonRect(new Rect(vec2Camera.x, vec2Camera.y, m_fCameraSize, m_fCameraSize/2.0f));
			
				pCar.SetTwoButtonHandleRect(new Rect(vec2ButtonHandel_L.x, vec2ButtonHandel_L.y, m_fButtonHandleSize_L, m_fButtonHandleSize_L), 
												new Rect(vec2ButtonHandel_R.x, vec2ButtonHandel_R.y, m_fButtonHandleSize_R, m_fButtonHandleSize_R));	
				
				// Cleared only when a BOCar component was found, so OnGUI keeps retrying
				// otherwise.
				m_bConnetCar = false;
			}
		}
	}
	
	public void SetHyperMode(bool bMode)
	{
		m_bHyperMode = bMode;
	}

	/// <summary>
	/// Stores the type for drawing and forwards the type and sensitivity to the car, found the same
	/// way as in SetControllerRect. If no car is found, only the drawing changes.
	/// </summary>
	public void SetHandleOption( Handle_Type eType, float sense )
	{
		m_eHandleType = eType;

		GameObject	pObject = null;
		
		BoVisualEntity entity = BoVisualEntityManager.GetPlayerVisualEntity();
		
		if( entity != null )
		{
			pObject = entity.GetCarGameObject();
		}else
		{
			pObject = GameObject.Find("BOCar");
		}
		
		if ( pObject != null)
		{
			BOCar pCar = pObject.GetComponent("BOCar") as BOCar;
			if(pCar != null)
			{
				pCar.SetHandleOption( m_eHandleType, sense );
			}
		}
	}

	public void SetDraw(bool bDraw)
	{
		m_bDraw = bDraw;
	}
	#endregion // FUNCTIONS
}
