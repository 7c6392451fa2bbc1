/*
 * Drives the shop's car showcase: a cylinder found in the scene carries the shown car, and Update
 * runs a per-frame state machine over EnumSpinPaneState. In the idle states the cylinder spins on
 * its own, or a held click on the car switches to a drag state that turns it until release.
 * ChangeCar arms a change that plays the descend clip, rebuilds the car through LocateCar once the
 * clip passes 60 percent, and returns to idle when it stops. Initialize must run before the car is
 * clicked, and m_pUserCarInfo is shared by the car builders, ChangeParts and the colour restore
 * methods.
 */
using System;
using System.Timers;
using UnityEngine;


[AddComponentMenu ("Starter/ShopStarter")]
public class ShopStarter : MonoBehaviour
{
    /// <summary>
    /// Names of the clips last started on ChangeDownAnimation and ChangeGroundAnimation; the DOWN
    /// state reads the progress of m_strCurrentDownAnimation, so the start-change step must set it
    /// first.
    /// </summary>
    private string m_strCurrentGroundAnimation = string.Empty;
    private string m_strCurrentDownAnimation = string.Empty;

    /// <summary>
    /// Public and not set in this class; they play the descend clip and the floor light clips
    /// during a car change and are used without null checks.
    /// </summary>
    public Animation ChangeDownAnimation;
    public Animation ChangeGroundAnimation;

    /// <summary>
    /// m_vecCurrentEuler is the cylinder pose this class writes each frame, m_vecSavedEuler the
    /// pose captured when a drag begins, and m_vecInitRotateEuler the pose at Start that
    /// ResetRotatePane restores.
    /// </summary>
    private Vector3 m_vecCurrentEuler = Vector3.zero;
    private Vector3 m_vecSavedEuler = Vector3.zero;
    private Vector3 m_vecInitRotateEuler = Vector3.zero;

    private float m_rTimeValue = 0.0f;
    private GameObject m_pRotateGoPointer = null;
    private float m_rSavedAniTime = 0.0f;
    // 그루브 시스템으로 수정
    // 차량 위치지점에 대한 값 가져오기
    private GameObject m_pCarPositionGoPointer = null;

    /// <summary>
    /// Starts as NONE, which matches no branch in Update, so only floor placement runs until Start
    /// sets ROTATE.
    /// </summary>
    private EnumSpinPaneState m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_NONE;
    /// <summary>
    /// True while the user's own selected car is shown unchanged; ChangeCar uses it to ignore a
    /// repeat request for type 0, and colour or parts edits clear it.
    /// </summary>
    private bool m_bIsDefaultCar = false;
    /// <summary>
    /// Car type built when the descend clip passes 60 percent; ChangeCar also compares against it
    /// to skip a type already queued or shown.
    /// </summary>
    private EnumCarGameObjectType m_eNextCarType = EnumCarGameObjectType.CAR_GAME_OBJECT_TYPE_VATACK;
    /// <summary>
    /// Visual info for the shown car, created by LocateCurrentSelectedCar and then updated in place
    /// by ChangeParts and by the other-car branch of LocateCar.
    /// </summary>
    private BoUserCarVisualInfo m_pUserCarInfo = null;
    private BoVisualEntity m_pShowVisualEntity = null;

    private Color m_colSaved = Color.red;
    public float ZoomInSpeed = 0.1f;
    public float MaxZoomIn = -4.5f;
    public float MaxZoomOut = -10.5f;
    public float SensitiveRotateSpeed = 250.5f;

    #region Parts View
    private GameObject m_pMainCameraPointer = null;
    private Camera m_pCurrentPartsCameraPointer = null;

    /// <summary>
    /// Each PARTS_VIEW state mirrors a normal one so the shared Update branches return to the right
    /// idle state: ROTATE and PARTS_VIEW_INIT are idle, the two DRAG states follow a held click,
    /// and START, DOWN and END run a car change in that order.
    /// </summary>
    public enum EnumSpinPaneState
    {
        SPIN_PANE_STATE_NONE = 0,
        SPIN_PANE_STATE_ROTATE = 1,
        SPIN_PANE_STATE_STOP = 2,
        SPIN_PANE_STATE_CAR_DRAG = 3,
        SPIN_PANE_STATE_START_CAR_CHANGE = 4,
        SPIN_PANE_STATE_DOWN = 5,
        SPIN_PANE_STATE_AVAILABLE_CHANGE_CAR = 6,
        SPIN_PANE_STATE_END_CAR_CHANGE = 7,
        SPIN_PANE_STATE_PARTS_VIEW_INIT = 8,
        SPIN_PANE_STATE_PARTS_VIEW_START_CHANGE_CAR = 9,
        SPIN_PANE_STATE_PARTS_VIEW_DOWN = 10,
        SPIN_PANE_STATE_PARTS_VIEW_END_CHANGE_CAR = 11,
        SPIN_PANE_STATE_PARTS_VIEW_DRAG = 12,
    }

    public EnumSpinPaneState GetCurrentSpinState()
    {
        return m_eSpinPaneState;
    }

    public BoVisualEntity GetCurrentVisualEntity()
    {
        return m_pShowVisualEntity;
    }

    /// <summary>
    /// Changes are allowed only from the two idle states, so a request during a drag or a running
    /// change reports false.
    /// </summary>
    public bool IsAvailableChangeCar()
    {
        if( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_ROTATE || 
            m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// m_vecCurrentEuler is left as it was, so in ROTATE the next auto-spin frame writes the
    /// tracked angle back over this reset.
    /// </summary>
    public void ResetRotatePane()
    {
        if(m_pRotateGoPointer == null)
            return;

        m_pRotateGoPointer.transform.rotation = Quaternion.Euler( m_vecInitRotateEuler );
    }

    /// <summary>
    /// Only pauses the auto-spin in ROTATE; drags and car changes still run.
    /// </summary>
    private bool m_bStopAutoRotatePane = false;
    public void StopAutoRotatePane()
    {
        m_bStopAutoRotatePane = true;
    }

    public void StartAutoRotatePane()
    {
        m_bStopAutoRotatePane = false;
    }

    /// <summary>
    /// Sets the state directly; the camera is kept only for the two parts-view states listed, where
    /// it replaces the main camera for click hit-testing, and the tracked angles are reset to zero.
    /// </summary>
    public void ForceChangeRotatePaneState( EnumSpinPaneState eState, Camera pCameraPtr )
    {
        m_eSpinPaneState = eState;

        if( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT ||
            m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_START_CHANGE_CAR )
        {
            m_pCurrentPartsCameraPointer = pCameraPtr;
            m_vecCurrentEuler = Vector3.zero;
        }

    }
    #endregion Parts View

    // Use this for initialization
    void Start()
    {
        // for Parts View.
        m_pMainCameraPointer = GameObject.Find( "Car Camera" );

        // Found by name with no null check; its own clip is stopped here and again when a drag
        // begins, leaving its rotation to this class.
        m_pRotateGoPointer = GameObject.Find( "Shop_cylinder_all_L" );
        m_pRotateGoPointer.animation.Stop();
        // The starting local pose seeds both the tracked angle and the pose ResetRotatePane
        // restores.
        m_vecCurrentEuler = m_pRotateGoPointer.transform.localEulerAngles;
        m_vecInitRotateEuler = m_vecCurrentEuler;

        // 처음에는 회전으로 시작.
        m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_ROTATE;

        // 그루브 시스템 수정
        // 차량 위치지점에 대한 값 가져오기
        m_pCarPositionGoPointer = GameObject.Find("car_position");
    }

	void OnGUI()
	{
	}

    // Update is called once per frame
	void Update()
	{
		// Idle states: a held button may begin a drag, otherwise ROTATE spins at 25 degrees per
		// second, one full turn in 14.4 seconds; PARTS_VIEW_INIT never spins on its own.
		if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_ROTATE ||
			 m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT )
		{
			bool bMouseTouchDown = Input.GetMouseButton( 0 );

			if ( bMouseTouchDown == true )
			{
				//	마우스로 모델링을 클릭하면 현재 상태가 납작하게 눕히기 상태인 "SPIN_PANE_STATE_CAR_DRAG"로 바꿔준다.
				string strNameForCheck = m_pShowVisualEntity.GetCarGameObject().name;

				Vector3 vMousPos = Input.mousePosition;

				Camera pCurCamera = m_pMainCameraPointer.camera;

				// In parts view the camera given to ForceChangeRotatePaneState casts the ray
				// instead of the main car camera.
				if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT )
				{
					pCurCamera = m_pCurrentPartsCameraPointer;
				}

				Ray vecRay = pCurCamera.ScreenPointToRay( vMousPos );

				// RaycastAll returns every collider along the ray, not only the nearest, so the
				// car is found even behind other colliders.
				RaycastHit[] vHits = Physics.RaycastAll( vecRay );

				if ( vHits != null )
				{
					for ( int i = 0; i < vHits.Length; ++i )
					{
						RaycastHit pHit = vHits[ i ];

						if ( pHit.collider != null && pHit.collider.gameObject != null &&
							pHit.collider.gameObject.name.CompareTo( strNameForCheck ) == 0 )
						{
							// Captures the current pose and the rotate clip's time before stopping
							// the clip, so the drag continues from where the cylinder stands
							// instead of jumping.
							m_vecSavedEuler = m_pRotateGoPointer.transform.localEulerAngles;
							var st = m_pRotateGoPointer.animation[ "Shop_cylinder_all_rotate" ];
							m_rSavedAniTime = st.time;
							m_pRotateGoPointer.animation.Stop();
							m_vecCurrentEuler.x = m_vecSavedEuler.x;
							m_vecCurrentEuler.y = m_vecSavedEuler.y;
							m_vecCurrentEuler.z = m_vecSavedEuler.z;

							if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT )
							{
								m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_DRAG;
							}
							else
							{
								m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_CAR_DRAG;
							}

							break;
						}
					}

				}
			}
			else if ( m_bStopAutoRotatePane == false &&
					  m_eSpinPaneState != EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT )
			{
				// At 60 frames per second deltaTime is about 0.0167, adding about 0.42 degrees per
				// frame; y is never wrapped and keeps growing.
				m_vecCurrentEuler.y += Time.deltaTime * 25f;
				m_pRotateGoPointer.transform.localEulerAngles = m_vecCurrentEuler;
			}
		}
		else if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_CAR_DRAG ||
				  m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_DRAG )
		{ //	현재 상태가 납작하게 눕히기 상태라면 마우스 무브인지 검사
			bool bMouseTouchDown = Input.GetMouseButton( 0 );

			if ( bMouseTouchDown == true )
			{
				//	y축 회전..drag
				float rDeltaAxisX = Input.GetAxis( "Mouse X" );
				float rDeltaAxisY = Input.GetAxis( "Mouse Y" );

				// Movement over 0.0001 on either axis rewrites the pose, but only X beyond 0.05
				// changes yaw, in the opposite sense: moving right lowers y. At the default speed
				// of 250.5 and 0.0167 s per frame each frame turns about 4.2 degrees, however far
				// the mouse moved.
				if ( rDeltaAxisX > 0.0001f || rDeltaAxisX < -0.0001f ||
					 rDeltaAxisY > 0.0001f || rDeltaAxisY < -0.0001f )
				{
					if ( rDeltaAxisX > 0.05f )
					{
						m_vecCurrentEuler.y -= Time.deltaTime * SensitiveRotateSpeed;
					}
					else if ( rDeltaAxisX < -0.05f )
					{
						m_vecCurrentEuler.y += Time.deltaTime * SensitiveRotateSpeed;
					}

					m_pRotateGoPointer.transform.localEulerAngles = m_vecCurrentEuler;
				}
			}
			else
			{
				// On release the mode's idle state returns; the cylinder keeps its dragged pose,
				// and ROTATE resumes spinning from it.
				if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_CAR_DRAG )
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_ROTATE;
				}
				else
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT;
				}
			}
		}

		//	차량 교체 상태 판별 및 세부 동작
		else if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_START_CAR_CHANGE ||
				  m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_START_CHANGE_CAR )
		{
			// Stores the rotate clip's current time in m_rTimeValue before the name switches to
			// the descend clip that the DOWN state polls.
			m_strCurrentDownAnimation = "Shop_cylinder_all_rotate";
			var st = ChangeDownAnimation[ "Shop_cylinder_all_rotate" ];
			m_rTimeValue = st.time;

			m_strCurrentDownAnimation = "Shop_cylinder_all";
			// Descend and floor light clips start together; this branch runs for one frame only,
			// since it moves straight to a DOWN state.
			ChangeDownAnimation.Play( m_strCurrentDownAnimation );

			m_strCurrentGroundAnimation = "Shop_bottom_ground_light_all_change";
			ChangeGroundAnimation.Play( m_strCurrentGroundAnimation );

			if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_START_CAR_CHANGE )
			{
				m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_DOWN;
			}
			else
			{
				m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_DOWN;
			}
		}
		else if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_DOWN ||
				  m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_DOWN )
		{
			var st = ChangeDownAnimation[ m_strCurrentDownAnimation ];

			// The car is rebuilt once the descend clip passes 60 percent of its length, and only
			// once, because the state changes in the same frame.
			if ( st.normalizedTime > 0.6f )
			{
				LocateCar( m_eNextCarType, true );

				if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_DOWN )
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_END_CAR_CHANGE;
				}
				else
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_END_CHANGE_CAR;
				}
			}
		}
		else if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_END_CAR_CHANGE ||
				  m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_END_CHANGE_CAR )
		{
			// When the descend clip stops, the floor lights go back to their idle clip and the
			// idle state resumes, so IsAvailableChangeCar is true again.
			if ( ChangeDownAnimation.isPlaying == false )
			{
				m_strCurrentGroundAnimation = "Shop_bottom_ground_light_all";
				ChangeGroundAnimation.Play( m_strCurrentGroundAnimation );

				if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_END_CAR_CHANGE )
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_ROTATE;
				}
				else
				{
					m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_INIT;
				}
			}
		}
		else if ( m_eSpinPaneState == EnumSpinPaneState.SPIN_PANE_STATE_STOP )
		{
		}

		// 차량의 기초 바닥 자동 설정작업을 한다.
		if ( m_pShowVisualEntity != null )
		{
			// Runs every frame after the state machine and overrides any local pose: the car sits
			// at the y of GetFrontTireRadius's result minus 0.303869, centred on x and z, with
			// zero rotation. A returned y of 0.35 gives a local y of 0.046131.
			Vector3 vecPos = Vector3.zero;

			vecPos = BoResourceManager.GetFrontTireRadius( m_pShowVisualEntity );
			vecPos.y -= 0.303869f;
			vecPos.x = vecPos.z = 0.0f;
			m_pShowVisualEntity.SetLocalPosition( ref vecPos );
			m_pShowVisualEntity.SetLocalRotation( 0.0f, 0.0f, 0.0f );
		}
	}

    #region Car Visual
    /// <summary>
    /// Parents the shown car under the car position object inside the cylinder so it turns with it,
    /// zeroes its local pose, and turns off the booster and lens flares; every CreateUserCar call
    /// here is followed by this.
    /// </summary>
    private void LocateCurrentShowVisualEntity()
    {
        GameObject pGoParent = GameObject.Find( "Ani Object/Shop_cylinder_all_L/car_position" );
        Vector3 vecZero = Vector3.zero;

        m_pShowVisualEntity.SetParent( ref pGoParent );
        m_pShowVisualEntity.SetLocalPosition( ref vecZero );
        m_pShowVisualEntity.SetLocalRotation( 0.0f, 0.0f, 0.0f );
        m_pShowVisualEntity.RenderNomalBooster( false );
        m_pShowVisualEntity.DisableAllLensFlare();
    }

    /// <summary>
    /// Looks up the owned car by the user's car ID, turns its parts into an index array, resolves
    /// the type through the item manager and fills m_pUserCarInfo, creating it and the visual
    /// entity only on first use. The tune colour becomes the saved parts colour read by
    /// RestoreColorToParts and ChangeParts.
    /// </summary>
    public void LocateCurrentSelectedCar( bool bForce )
    {
        MyHavingCarList myHavingCarList = DataMng.GetMyHavingCarList();
        GS_ST.EfCarInfo user_car = (GS_ST.EfCarInfo)myHavingCarList.GetDataByIndex( DataMng.m_UserInfo.uiCarID );

        uint[] tmpArray = BoResourceManager.MakeCarPartsIndexTo8( ref user_car );

        ClientMain.DebugMsg( "CarIndex on Shop : " + user_car.uiCarID.ToString() );
        EnumCarGameObjectType eCarType = BoResourceManager.GetCarType( ( uint )DataMng.GetItemMng().FindCarIndex( user_car.uiCarID ) );
        ClientMain.DebugMsg( "CarType : " + eCarType.ToString() );

        if ( m_pUserCarInfo == null )
            m_pUserCarInfo = new BoUserCarVisualInfo();

        m_pUserCarInfo.m_eCarType = eCarType;
        m_pUserCarInfo.Initialize( tmpArray );
        m_pUserCarInfo.m_iBodyColor = user_car.iColor;
        Debug.Log( "TuneColor : " + user_car.iTuneColor );
        Util.IntToColor( ref m_pUserCarInfo.m_colParts, user_car.iTuneColor );

        if ( m_pShowVisualEntity == null )
            m_pShowVisualEntity = new BoVisualEntity();

        string strTmp = "SellingCar";
        m_pShowVisualEntity.CreateUserCar( CAR_TYPE.CT_SHOWCAR, ref strTmp, ref m_pUserCarInfo, 0, false );
        LocateCurrentShowVisualEntity();

        // Marks the shown car as the user's own, unchanged car.
        m_bIsDefaultCar = true;
    }

    /// <summary>
    /// Records the requested type; the car is rebuilt only when bForceChange is set. The own-car
    /// type goes to LocateCurrentSelectedCar; any other type gets no parts and its default body
    /// colour.
    /// </summary>
    private void LocateCar( EnumCarGameObjectType eCarType, bool bForceChange )
    {
        m_eNextCarType = eCarType;

        if ( bForceChange == true )
        {
            GameObject pGoParent = GameObject.Find( "Ani Object/Shop_cylinder_all_L/car_position" );

            if ( m_pShowVisualEntity == null )
                m_pShowVisualEntity = new BoVisualEntity();

            string strTmp = "SellingCar";

            if ( m_eNextCarType == EnumCarGameObjectType.CAR_GAME_OBJECT_TYPE_MY_CAR )
            {
                LocateCurrentSelectedCar( true );
            }
            else
            {
                // The temporary info is passed to m_pUserCarInfo.Copy below, so m_pUserCarInfo
                // must already exist: Initialize or LocateCurrentSelectedCar has to run before
                // another car is shown.
                BoUserCarVisualInfo pTmpUserCarInfo = new BoUserCarVisualInfo();
                pTmpUserCarInfo.Initialize( null );

                Color colTmp = BoResourceManager.GetDefaultColor( eCarType );

                pTmpUserCarInfo.m_iBodyColor = Util.ColorToInt( ref colTmp );
                pTmpUserCarInfo.m_eCarType = eCarType;

                // 사용자가 기존에 선택했던 차량 정보를 조금 알려준다.
                m_pUserCarInfo.Copy( ref pTmpUserCarInfo );

                m_pShowVisualEntity.CreateUserCar( CAR_TYPE.CT_SHOWCAR, ref strTmp, ref pTmpUserCarInfo, 0, false );
                LocateCurrentShowVisualEntity();

                m_bIsDefaultCar = false;
            }
        }
    }

    /// <summary>
    /// Must run before the first frame with the button held, since Update's idle branch reads the
    /// shown car.
    /// </summary>
    public void Initialize()
    {
        //	기초 차량을 셋팅한다.
        LocateCurrentSelectedCar( true );
    }

    // 선택된 차량과 파츠 정보를 응답해 준다.
    public BoUserCarVisualInfo GetCurrentCarInfo()
    {
        return m_pUserCarInfo;
    }

    // 초기때 저장된 색을 다시 칠하기 위해 원상복구 시킴. 멀쩡한 차량색 다시 복구
    public void RestoreColorToBody()
    {
        // The stored integer body colour is converted and repainted through ApplyColorToBody,
        // which also clears m_bIsDefaultCar.
        Color colTmp = Color.red;

        Util.IntToColor( ref colTmp, m_pUserCarInfo.m_iBodyColor );
        ApplyColorToBody( ref colTmp );
    }

    // 초기때 저장된 색을 다시 칠하기 위해 원상복구 시킴. 멀쩡한 파츠색 다시 복구
    public void RestoreColorToParts()
    {
        Color colTmp = m_pUserCarInfo.m_colParts;
        ApplyColorToParts( ref colTmp );
    }

    /// <summary>
    /// Alpha is forced to 1 on the caller's colour through the ref, so the caller sees it too; any
    /// paint marks the car as no longer the unchanged default.
    /// </summary>
    public void ApplyColorToBody( ref Color colRef )
    {
        colRef.a = 1.0f;
        m_pShowVisualEntity.ApplyColorToBody( ref colRef );
        m_bIsDefaultCar = false;
    }

    public void ApplyColorToParts( ref Color colRef )
    {
        colRef.a = 1.0f;
        m_pShowVisualEntity.ApplyColorToParts( ref colRef );
        m_bIsDefaultCar = false;
    }
    #endregion Car Visual

    /// <summary>
    /// Ignores a request that changes nothing: type 0 while the default car is shown, or a non-zero
    /// type equal to the queued one. With type 3 queued, ChangeCar(3, false) returns at once while
    /// ChangeCar(2, false) starts a change, plays the select sound and clears the default flag.
    /// </summary>
    public void ChangeCar( uint uCarType, bool bIsPartsView )
    {
        if ( uCarType == 0 && m_bIsDefaultCar == true )
        {
            return;
        }

        if ( uCarType != 0 && ( uint )m_eNextCarType == uCarType )
        {
            return;
        }

        m_eNextCarType = ( EnumCarGameObjectType )uCarType;
        StartChangeCarAnimation( bIsPartsView );
        SoundGUI.PlayAniEffect( "ShopSelect" );

        if ( uCarType == 0 )
        {
            m_bIsDefaultCar = true;
        }
        else
        {
            m_bIsDefaultCar = false;
        }
    }

    /// <summary>
    /// Only sets the start state; the clips play on Update's next frame.
    /// </summary>
    private void StartChangeCarAnimation( bool bIsPartsView )
    {
        if ( bIsPartsView == true )
        {
            m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_PARTS_VIEW_START_CHANGE_CAR;
        }
        else
        {
            m_eSpinPaneState = EnumSpinPaneState.SPIN_PANE_STATE_START_CAR_CHANGE;
        }
    }

    /// <summary>
    /// Fits an item, or removes it when that index is already in its type's slot: the index becomes
    /// 0 and false is returned. With wheel item 12 fitted, a second call for 12 clears the wheel
    /// slots.
    /// </summary>
    public bool ChangeParts( ref string strItemName, uint uItemIndex )
    {
        bool bCanChangeParts = true;

        GameObject pGoPartsObject = BoResourceManager.GetPartsGameObject( uItemIndex );
        EnumCarPartsType eCarPartsType = BoResourceManager.GetPartsItemType( uItemIndex );

        // 이미 끼워져 있는 파츠라면 파츠 해제..
        if ( m_pUserCarInfo.m_uPartsIndexArray[ (int)eCarPartsType ] == uItemIndex )
        {
            bCanChangeParts = false;
            uItemIndex = 0;
        }

        m_bIsDefaultCar = false;

        // The saved parts colour is used if any slot is non-zero, otherwise grey; the scan runs
        // before the slots change, so removing the last part still uses the saved colour.
        bool bIsPaintedParts = false;
        Color colParts = Color.gray;
        for ( int i = 0; i < m_pUserCarInfo.m_uPartsIndexArray.Length; ++i )
        {
            if ( m_pUserCarInfo.m_uPartsIndexArray[ i ] > 0 )
            {
                bIsPaintedParts = true;
            }
        }

        if ( bIsPaintedParts == true )
        {
            colParts = m_pUserCarInfo.m_colParts;
        }

        Debug.Log( bIsPaintedParts );
        Debug.Log( "Color : " + colParts.ToString() );

        m_pShowVisualEntity.ChangeParts( eCarPartsType, uItemIndex, ref colParts );

        // The left wing also fits the right wing and writes slots 6 and 7; the front left wheel
        // fits all four wheels and writes slots 1 to 4; other types write only their own slot.
        if( eCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT )
        {
            m_pShowVisualEntity.ChangeParts( EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, uItemIndex, ref colParts );

            m_pUserCarInfo.m_uPartsIndexArray[ 6 ] = uItemIndex;
            m_pUserCarInfo.m_uPartsIndexArray[ 7 ] = uItemIndex;
        }
        else if( eCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL )
        {
            m_pShowVisualEntity.ChangeParts( EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL, uItemIndex, ref colParts );
            m_pShowVisualEntity.ChangeParts( EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL, uItemIndex, ref colParts );
            m_pShowVisualEntity.ChangeParts( EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL, uItemIndex, ref colParts );

            m_pUserCarInfo.m_uPartsIndexArray[ 1 ] = uItemIndex;
            m_pUserCarInfo.m_uPartsIndexArray[ 2 ] = uItemIndex;
            m_pUserCarInfo.m_uPartsIndexArray[ 3 ] = uItemIndex;
            m_pUserCarInfo.m_uPartsIndexArray[ 4 ] = uItemIndex;
        }
        else
        {
            m_pUserCarInfo.m_uPartsIndexArray[ ( int )eCarPartsType ] = uItemIndex;
        }

        return bCanChangeParts;
    }
}
