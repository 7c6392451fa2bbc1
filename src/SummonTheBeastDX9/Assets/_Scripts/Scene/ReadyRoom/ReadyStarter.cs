/*
 * Shows cars in the ready room: one preview car for the local player under the "Carpoint" object,
 * and one car per room member under scene objects named "car1" to "car8", each with its own ready
 * lights and shadow projector. Start stores the Ready scene and the team-mode flag, which
 * SetReadyLightState reads later, so Start must run before any light is turned on. Entrance clears
 * the entity manager, switches off the lights of all eight slots, then registers every member.
 * Join, leave, ready, car-change and team-change messages then update one slot each. Slot indexes
 * are zero-based in the member list and entity manager, while scene object names are one-based.
 */
using UnityEngine;

[AddComponentMenu("Starter/ReadyStarter")]

public class ReadyStarter : MonoBehaviour {

	/// <summary>
	/// Set once in Start from the room's match type; it decides whether a blue/red marker or the
	/// plain "ready" marker is lit.
	/// </summary>
	private bool m_bIsTeamMode		= false;		// 팀 모드 플래그
	/// <summary>
	/// Wheel spin angle in degrees, advanced by UpdateWheelRotate and wrapped back to 0.
	/// </summary>
	private float m_rDegree			= 0.0f;
	/// <summary>
	/// Yaw of the preview car in degrees, advanced each frame by Update.
	/// </summary>
	private float m_rCurrentY		= 0.0f;
	private SceneReady m_pSceneReadyPointer = null;
	private GameObject m_pCarPointPointer	= null;
	/// <summary>
	/// The preview car; null means no preview is shown, which also stops Update from rotating
	/// anything.
	/// </summary>
	private BoVisualEntity m_pVisualEntity	= null;

	// Use this for initialization
	private void Start () {
		// ShowCar parents every preview car under this object.
		m_pCarPointPointer = GameObject.Find( "Carpoint" );
		if( m_pCarPointPointer == null ) {
			Debug.LogError( "Not found Carpoint...calling Sam!!!" );
		}
	
		m_pSceneReadyPointer = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		GS_ST.GC_CreateRoom_OK stRoomInfo = m_pSceneReadyPointer.GetRoomInfo();
		if( RoomMng.IsTeamMode( stRoomInfo.btMatchType ) ) {
			m_bIsTeamMode = true;
		}
	}

	// Update is called once per frame
	private void Update () {
		if( m_pVisualEntity != null ) {
			// 25 degrees per second; at 60 fps that is about 0.42 degrees a frame, about 14.4
			// seconds per turn. The wrap resets to 0 rather than subtracting 360, so the overshoot
			// is dropped (360.3 becomes 0).
			m_rCurrentY += Time.deltaTime * 25.0f;
			if( m_rCurrentY >= 360.0f ) {
				m_rCurrentY = 0.0f;
			}
			m_pVisualEntity.SetLocalRotation( 0, m_rCurrentY, 0.0f );
		}
	}
	
	/// <summary>
	/// Destroys the preview car's GameObject and clears the reference, so Update stops rotating it.
	/// </summary>
	public void HiddenCar() {
		if( m_pVisualEntity != null ) {
			Destroy( m_pVisualEntity.GetCarGameObject() );
			m_pVisualEntity = null;
		}
	}
	

	// 내가 선택한 차의 형태를 보여준다.
	public void ShowCar( ref GS_ST.EfExternalInfo pInfoRef ) {
		if( m_pVisualEntity != null ) {
			Destroy( m_pVisualEntity.GetCarGameObject() );
			m_pVisualEntity = null;
		}
		
		uint[] pPartsList = Util.GetPartInfo( pInfoRef );
		uint nUID = 0;
		BoUserCarVisualInfo	oUserCarInfo = new BoUserCarVisualInfo();
		oUserCarInfo.m_eCarType = (EnumCarGameObjectType)pInfoRef.uiCarItem;
		oUserCarInfo.m_iBodyColor = pInfoRef.iColor;
		oUserCarInfo.Initialize( pPartsList );
		
		// If creation fails, the method returns with m_pVisualEntity null, so nothing is shown and
		// Update does nothing.
		BoResourceManager.MakeVisualEntity( out m_pVisualEntity, nUID, ref oUserCarInfo );
		if( m_pVisualEntity == null ) {
			Debug.LogError( "Bug...calling Sam!!!" );
			return;
		}

		GameObject rPart = m_pVisualEntity.GetCarGameObject();
			
		// Parenting under Carpoint, then zeroing local position and rotation, puts the car exactly
		// on the point; Update then spins it from there.
		rPart.transform.parent = m_pCarPointPointer.transform;
			
		Vector3 oZero = Vector3.zero;
		m_pVisualEntity.SetLocalPosition( ref oZero );
		m_pVisualEntity.SetLocalRotation( 0.0f, 0, 0 );
	}

	public void ShowCar( uint uCarID ) {
		if( m_pVisualEntity != null ) {
			Destroy( m_pVisualEntity.GetCarGameObject() );
			m_pVisualEntity = null;
		}
		
		// uCarID is used as an index into the owned-car list, not as a car ID; the ID is read from
		// the result below.
		GS_ST.EfCarInfo carInfo = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex( uCarID );
		uint[] pNewParts		= BoResourceManager.MakeCarPartsIndexTo8( ref carInfo );

		uint uNewCarIndex		= DataMng.GetItemMng().FindCarIndex( carInfo.uiCarID );
		EnumCarGameObjectType eCarType = BoResourceManager.GetCarType( uNewCarIndex );

		// Unlike the other overload, this preview is created with the local user's UID.
		uint nUID				= DataMng.m_UserInfo.uiUID;
		BoUserCarVisualInfo	oUserCarInfo = new BoUserCarVisualInfo();
		oUserCarInfo.m_eCarType	= eCarType;
		oUserCarInfo.m_iBodyColor = carInfo.iColor;
		oUserCarInfo.Initialize( pNewParts );
		
		BoResourceManager.MakeVisualEntity( out m_pVisualEntity, nUID, ref oUserCarInfo );
		if( m_pVisualEntity == null ) {
			Debug.LogError( "Bug...calling Sam!!!" );
			return;
		}

		GameObject rPart = m_pVisualEntity.GetCarGameObject();
			
		rPart.transform.parent = m_pCarPointPointer.transform;
			
		Vector3 oZero = Vector3.zero;
		m_pVisualEntity.SetLocalPosition( ref oZero );
		m_pVisualEntity.SetLocalRotation( 0, 0, 0 );
	}
	
	public void Initialize() {
		GS_ST.EfCarInfo infoCar = DataMng.GetItemMng().GetSelectedCarInfo();

		uint[] pNewParts		= BoResourceManager.MakeCarPartsIndexTo8( ref infoCar );
		uint uCarIndex			= DataMng.GetItemMng().FindCarIndex( infoCar.uiCarID );
		EnumCarGameObjectType eCarType = BoResourceManager.GetCarType( uCarIndex );
	}
	
	// 게임을 시작하는 입구
	public void Entrance( ref RoomMemberMng pRoomMemberManagerRef ) {		
		// 현재 캐릭터 관리자에 등록된 방참가자 캐릭터를 온전히 삭제한다.

		BoVisualEntityManager.ResetInfo();
		
		GS_ST.GC_RoomMemberList[] rMemberList = pRoomMemberManagerRef.GetRoomMemberList();
		
		// All eight slots are switched off before members are registered, so empty slots stay
		// dark.
		const int nMaxCount = 8;
		for( int n=0; n<nMaxCount; ++n ) {
			SetReadyLightState( n, false );
		}
		
		// Each member's slot light is set from btReady inside RegisterVisualEntityToGameRoom.
		foreach( GS_ST.GC_RoomMemberList rMember in rMemberList ) {
			// 캐릭터 등록을 한다.
			RegisterVisualEntityToGameRoom( rMember );
		}

	}

	public void SetReadyLightState( int iSlotIndex, bool bIsTurnOn ) {
		// Scene names are one-based: slot 0 maps to "car1". A missing object or one with no
		// children returns quietly.
		int uiTargetSlotIndex = iSlotIndex+1;
		
		string sCarModelName = "car" + uiTargetSlotIndex;
		GameObject rTargetObj = GameObject.Find(sCarModelName);
		if( rTargetObj == null ) {
			return;	
		}
		
		int uiChildCount = rTargetObj.transform.GetChildCount();
		
		if( uiChildCount == 0 ) {
			return;	
		}
		
		if( bIsTurnOn ) {
			RoomMemberMng		rMemberMng	= m_pSceneReadyPointer.GetRoomMemberMng();
			// Turning on reads the member at array position iSlotIndex, so list position and slot
			// number have to match.
			GS_ST.GC_RoomMemberList[]	palRoomMembersInfo = rMemberMng.GetRoomMemberList();
					GS_ST.GC_RoomMemberList rMemberInfo = palRoomMembersInfo[iSlotIndex];
					for( int uiIndex=0; uiIndex<uiChildCount; ++uiIndex ) {
						Transform rTargetTransform = rTargetObj.transform.GetChild(uiIndex);
						if( rTargetTransform.name.CompareTo( "Spotlight" ) == 0 ) {
							// The Spotlight's active state is written only when it differs.
							if( rTargetTransform.gameObject.active != bIsTurnOn ) {
								rTargetTransform.gameObject.active = bIsTurnOn;
							}
						}
						
						// Team 0 lights ready_blue and any other team value lights ready_red;
						// outside team mode only "ready" is lit. Only the matching marker is
						// touched, so other markers keep their state.
						if( m_bIsTeamMode ) {
							if( rMemberInfo.btTeam == 0 ) {
								if( rTargetTransform.name.CompareTo( "ready_blue" ) == 0 ) {
									Util.SetActive( rTargetTransform, bIsTurnOn );

								}								
							}
							else {
								if( rTargetTransform.name.CompareTo( "ready_red" ) == 0 ) {
									Util.SetActive( rTargetTransform, bIsTurnOn );
								}								
							}
						}
						else {
							if( rTargetTransform.name.CompareTo( "ready" ) == 0 ) {
								Util.SetActive( rTargetTransform, bIsTurnOn );
							}
						}
					}
		}
		else {
				// Turning off ignores team mode and clears the Spotlight and all three markers, so
				// a marker lit under an earlier team is cleared too.
				for( int uiIndex=0; uiIndex<uiChildCount; ++uiIndex ) {
					Transform rTargetTransform = rTargetObj.transform.GetChild(uiIndex);
					if( rTargetTransform.name.CompareTo( "Spotlight" ) == 0 ) {
						if( rTargetTransform.gameObject.active != bIsTurnOn ) {
							rTargetTransform.gameObject.active = bIsTurnOn;
						}
					}
					else if( rTargetTransform.name.CompareTo( "ready" ) == 0 
						  || rTargetTransform.name.CompareTo( "ready_blue" ) == 0
						  || rTargetTransform.name.CompareTo( "ready_red" ) == 0 ) {
						Util.SetActive( rTargetTransform, bIsTurnOn );
					}
				}
		}
	}

	// 바퀴 회전
	private void UpdateWheelRotate() {
		// 25 degrees per call, not scaled by time. The angles go 0, 25 … 350, then 375 wraps to 0,
		// which gives 15 steps per turn.
		m_rDegree += 25.0f;
		if( m_rDegree >= 360.0f ) {
			m_rDegree = 0.0f;
		}

		Vector3 vAngle = Vector3.zero;
		vAngle.x = m_rDegree;
		
		Quaternion qWheel = Quaternion.identity;
		qWheel = Quaternion.Euler( vAngle );

		// Slots missing an entity, user car or BOCar are skipped. Each of the four wheels is
		// checked on its own, and all of them get the same x-rotation.
		for( int n=0; n<BoVisualEntityManager.GetMaxUserCount(); ++n ) {
			BoVisualEntity pVisual = BoVisualEntityManager.GetVisualEntity( n );
			if( null == pVisual ) {
				continue;
			}
			if( null == pVisual.GetUserCar() ) {
				continue;
			}
			if( null == pVisual.GetUserCar().BOCar ) {
				continue;
			}
			
			BOCar rBoCar = pVisual.GetUserCar().BOCar;
			if( rBoCar.ScriptWheelFL != null ) {
				rBoCar.ScriptWheelFL.GetWheelGraphic.localRotation = qWheel;
			}
			if( rBoCar.ScriptWheelFR != null ) {
				rBoCar.ScriptWheelFR.GetWheelGraphic.localRotation = qWheel;
			}
			if( rBoCar.ScriptWheelBL != null ) {
				rBoCar.ScriptWheelBL.GetWheelGraphic.localRotation = qWheel;
			}
			if( rBoCar.ScriptWheelBR != null ) {
				rBoCar.ScriptWheelBR.GetWheelGraphic.localRotation = qWheel;
			}

		}
	}
	
	// 슬롯에 있는 정보를 보고 가상 슬롯 번호를 알아낸 다음 BoVisualEntity를 삽입한다.
	public void JoinVisualEntityToGameRoom( GS_ST.GC_RoomMemberIn pRoomMemberIn ) {
		// Builds the joining member's visual info: the body colour gets alpha added, and the
		// packed tune colour is unpacked into m_colParts.
		BoUserCarVisualInfo stUserCarContext = new BoUserCarVisualInfo();
		EnumCarGameObjectType carGameObjectType = BoResourceManager.GetCarType( (uint)pRoomMemberIn.stInfo.uiCarItem );
		stUserCarContext.m_eCarType	= carGameObjectType;
		stUserCarContext.m_iBodyColor = Util.AddAlphaToColor( pRoomMemberIn.stInfo.iColor );
		
		Util.IntToColor( ref stUserCarContext.m_colParts, pRoomMemberIn.stInfo.iTuneColor );
		
		uint[] aParts	= Util.GetPartInfo( pRoomMemberIn.stInfo );
		stUserCarContext.Initialize( aParts );
				
		int nSlotIndex = pRoomMemberIn.btSlotIndex;
		string rName = "OtherCar_" + pRoomMemberIn.iUID.ToString();
		// Registers in the member's slot, then reads the entity back by that slot to place it.
		BoVisualEntityManager.RegisterEntity( CAR_TYPE.CT_SHOWCAR, ref rName, nSlotIndex, ref stUserCarContext, false );
		BoVisualEntity rEntity = BoVisualEntityManager.GetVisualEntity( nSlotIndex );

Debug.Log( "Locate to wait-room..." + nSlotIndex );
		LocateCarToWaitRoom( ref rEntity );
	}
	
	// 슬롯으로 캐릭터를 찾아 BoVisualEntity를 삭제한다.
	public void WalkOutVisualEntityFromGameRoom( int iSlotIndex ) {
		// Lights go off before the entity is deleted; the shadow projector takes a one-based
		// index, hence +1.
		SetReadyLightState( iSlotIndex, false );

		BoVisualEntityManager.DeleteVisualEntity( iSlotIndex );
		SetStateShaodowProjector( iSlotIndex+1, false );
	}
	
	private void RegisterVisualEntityToGameRoom( GS_ST.GC_RoomMemberList pMemberInfo ) {
		
		// Called by Entrance for each existing member; the name prefix "BOCar_" differs from the
		// "OtherCar_" used for joiners.
		BoUserCarVisualInfo stUserCarInfo = new BoUserCarVisualInfo();
		EnumCarGameObjectType carGameObjectType = BoResourceManager.GetCarType( (uint)pMemberInfo.stInfo.uiCarItem );
		stUserCarInfo.m_eCarType	= carGameObjectType;
		stUserCarInfo.m_iBodyColor = Util.AddAlphaToColor( pMemberInfo.stInfo.iColor );
		
		Util.IntToColor( ref stUserCarInfo.m_colParts, pMemberInfo.stInfo.iTuneColor );
		
ClientMain.DebugMsg( " RegisterVisualEntityToGameRoom : CarColor : " + pMemberInfo.stInfo.iColor );
		
		uint[] aParts	= Util.GetPartInfo( pMemberInfo.stInfo );
		uint[] aStickers = Util.GetStickerInfo( pMemberInfo.stInfo );
		stUserCarInfo.Initialize( aParts );

		int nSlotIndex = pMemberInfo.btSlotIndex;
		
		string rName = string.Empty;
		rName = "BOCar_" + pMemberInfo.iUID;
		
ClientMain.DebugMsg( "CarType : " + carGameObjectType.ToString() );		
		
		BoVisualEntityManager.RegisterEntity( CAR_TYPE.CT_SHOWCAR, ref rName, nSlotIndex, ref stUserCarInfo, false );

		BoVisualEntity rEntity = BoVisualEntityManager.GetVisualEntity( nSlotIndex );
			
Debug.Log( "Locate to wait-room..." + nSlotIndex );

		LocateCarToWaitRoom( ref rEntity );
			
		//테스트를 위한 대기실 자동차의 카메라 끄기
		Component[] pCameraScriptKindList = rEntity.GetCarGameObject().GetComponentsInChildren( typeof(BOCarCamera) );
		if( pCameraScriptKindList != null ) {
			for( int n=0; n<pCameraScriptKindList.Length; ++n ) {
				pCameraScriptKindList[n].gameObject.active = false;
			}
		}

		// btReady 0 means not ready; any other value lights the slot.
		if( pMemberInfo.btReady == 0 ) {
			SetReadyLightState( nSlotIndex, false );
		}
		else  {
			SetReadyLightState( nSlotIndex, true );
		}
	}

	public void Exit() {
		// Only the room members' entities are cleared; a preview car from ShowCar is left alone.
		BoVisualEntityManager.ResetInfo();
	}
	
	public void LocateCarToWaitRoom( ref BoVisualEntity pEntityRef ) {
		// Scene names are one-based, so slot 2 goes under "car3".
		int iTargetSlotIndex = pEntityRef.GetSlotIndex()+1;
		
		string sCarModelName = "car" + iTargetSlotIndex;
		GameObject rTargetObj = GameObject.Find(sCarModelName);

		// The car sits at the slot object's origin, turned 180 degrees about Y.
		pEntityRef.GetCarGameObject().transform.parent = rTargetObj.transform;
		pEntityRef.GetCarGameObject().transform.localPosition = Vector3.zero;
		Quaternion qLocalRotate = Quaternion.Euler( 0.0f, 180.0f, 0.0f );
		pEntityRef.GetCarGameObject().transform.localRotation = qLocalRotate;

		GameObject rTargetResource = BoResourceManager.GetGameObjectToExplosionEffectInReadyRoom();
				
		// A new effect instance is spawned under the slot on every call, including re-placement
		// after a car change, and nothing here destroys it.
		GameObject rExplosion = Object.Instantiate( rTargetResource ) as GameObject;
		Vector3 vLocalPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		rExplosion.transform.parent = rTargetObj.transform;
		rExplosion.transform.localPosition = vLocalPosition;

		//그림자 처리
		SetStateShaodowProjector( iTargetSlotIndex, true );
		
		//자동차부터의 Camera 컴포넌트 끄기
		Component myComponent = pEntityRef.GetCarGameObject().GetComponent( typeof(BOCarCamera) );
		// The root component is handled here; Unity's GetComponentsInChildren also returns
		// components on the root, so it gets disabled again below.
		if( myComponent != null ) {
			BOCarCamera myCamera = myComponent as BOCarCamera;
			myCamera.enabled = false;
		}
		
		//자식들 요소에도 적용시키기
		Component[] pCameraScriptKindList = pEntityRef.GetCarGameObject().GetComponentsInChildren( typeof(BOCarCamera) );
		if( pCameraScriptKindList != null ) {
			for( int n=0; n<pCameraScriptKindList.Length; ++n ) {
				BOCarCamera pCameraBody = pCameraScriptKindList[n] as BOCarCamera;
				pCameraBody.enabled = false;
			}
		}

		Component[] pLensFlareList = pEntityRef.GetCarGameObject().GetComponentsInChildren( typeof(LensFlare) );
		if( pLensFlareList != null ) {
			for( int n=0; n<pLensFlareList.Length; ++n ) {
				LensFlare pLensFlare = pLensFlareList[n] as LensFlare;
				pLensFlare.enabled = false;
			}
		}

		// 디폴트 부스터 끄기
		pEntityRef.GetUserCar().BODummyCar.RenderNormalBooster( false );
	}
	
	// 차와 아이디 표시를 비/활성화 하기 위한 그림자 처리
	public void SetStateShaodowProjector( int iTargetIndex, bool bIsEnable ) {
		// iTargetIndex is already one-based: 3 looks for "car3" and its direct child "shadow
		// projector_3". Only the first match is changed.
		GameObject rTagetObject = GameObject.Find( "car" + iTargetIndex );
		
		if( rTagetObject == null ) {
			return;
		}
		
		string sProjectorName = "shadow projector_" + iTargetIndex;
		
		int nChildCount = rTagetObject.transform.GetChildCount();
		for( int i = 0; i < nChildCount; ++i ) {
			Transform rTraget = rTagetObject.transform.GetChild(i);
			if( rTraget.name.CompareTo( sProjectorName ) == 0 ) {
				rTraget.gameObject.active = bIsEnable;
				break;
			}
		}
	}
	
	public void ReadyForVisualEntity( ref RoomMemberMng pRoomMemberManagerRef, GS_ST.GC_Ready pReadyInfo ) {
		GS_ST.GC_RoomMemberList gcMemberInfo;
		// The slot is found through the member's UID; a btState of 0 turns the lights off and any
		// other value turns them on.
		pRoomMemberManagerRef.GetMemberByUID( (int)pReadyInfo.uiUID, out gcMemberInfo );

		if( pReadyInfo.btState == 0 ) {
			SetReadyLightState( gcMemberInfo.btSlotIndex, false );
		}
		else {
			SetReadyLightState( gcMemberInfo.btSlotIndex, true );
		}
	}

	public void ChangeDefaultCar( ref RoomMemberMng pRoomMemberMngRef, ref GS_ST.GC_UpdateRoomPlayer oUpdateCarRef ) {
		// This UID is used only in the log line.
		uint uiMyUID = DataMng.m_UserInfo.uiUID;
		BoUserCarVisualInfo pUseInfoRef = new BoUserCarVisualInfo();

		Util.FillDataToBoUserCarInfo( ref pUseInfoRef, ref oUpdateCarRef.stInfo );
		
		GS_ST.GC_RoomMemberList oRoomMember;
		pRoomMemberMngRef.GetMemberByUID( (int)oUpdateCarRef.uiUID, out oRoomMember );		
		int nSlotIndex = oRoomMember.btSlotIndex;
		
Debug.Log( "SlotIndex : " + nSlotIndex + "----ID : " + uiMyUID );
		BoVisualEntity pVisualEntity = BoVisualEntityManager.GetVisualEntity( nSlotIndex );
		// The name is read before RegisterEntity replaces the slot's entity, so the new car keeps
		// the old name ("BOCar_…" or "OtherCar_…").
		string rName = pVisualEntity.GetCarGameObject().name;
		BoVisualEntityManager.RegisterEntity( CAR_TYPE.CT_SHOWCAR, ref rName, nSlotIndex, ref pUseInfoRef, false );
		
		// Fetched again because registering replaced the entity in this slot; it is then placed
		// like a new arrival.
		pVisualEntity = BoVisualEntityManager.GetVisualEntity( nSlotIndex );
		LocateCarToWaitRoom( ref pVisualEntity );
	}

	public void ChangeTeam( byte nSlotIndex ) {
		// Off clears every marker, because on only lights the current team's marker. When a member
		// moves from team 0 to team 1, off clears ready_blue and on lights ready_red, read from
		// the updated member list.
		SetReadyLightState( nSlotIndex, false );
		SetReadyLightState( nSlotIndex, true );
	}	
}
