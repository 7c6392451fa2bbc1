/*
 * Drives one race car in one of three modes picked by carType: a player car or AI car simulated on
 * this client, or a network car that only follows received move packets. For local cars, Update
 * gathers touch, keyboard or AI input and tracks gear, RPM, skids and full braking. FixedUpdate
 * then turns motorInput into a shared motorSpeed, hands it to the BOWheel scripts and decays it by
 * drag. Network cars extrapolate from basePos/baseRot, using rates that ApplyMovePacket derives
 * and FixedUpdate eases. Start must run first; entityState then gates control, and Explosion,
 * ReSpawnCar and ActivateCar move the car through DEAD, RESPAWN and ACTIVE, with DummyCar
 * receiving the visual and sound calls.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections;
using UnityEngine;

/// <summary>
/// Start and BindDummyCar fetch the Rigidbody and DummyCar from this same object, so these
/// attributes make Unity add them when the script is attached.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(DummyCar))]
[RequireComponent(typeof(BoxCollider))]

public class Car : Entity
{
	public const int MAX_WHEEL = 4;

	//풀 브레이크 시작 속도
	private const float fullBrakeSpeed = 90f;

	//자동차 스크립트
	protected DummyCar scriptDummy;

	//자동차 타입
	protected CAR_TYPE carType;
	public CAR_TYPE CarType
	{ get { return carType; } set { carType = value; } }

	/// <summary>
	/// Player and AI cars run their physics on this client and count as local; network cars and any
	/// other type give false.
	/// </summary>
	public bool IsLocalPlayer
	{
		get
		{
			switch (carType)
			{
				case CAR_TYPE.CT_PLAYERCAR:
				case CAR_TYPE.CT_AICAR:
					return true;
				case CAR_TYPE.CT_NETCAR:
					return false;
			}

			return false;
		}
	}
	//지면에 닿았나?
	private int onGround;
	public bool OnGround
	{
		// At least three of the four wheels must touch a collider; onGround is recounted in
		// UpdateSkidMarks, so with two wheels on a kerb this is false.
		get { return (onGround >= 3); }
	}

	//현재 속도 (km/h)
	public float CurrentSpeed
	{
		// Horizontal speed only, converted from m/s to km/h by 3.6. Example: velocity (10, 5, 0)
		// drops y, leaves 10 m/s and gives 36 km/h. Network cars use the interpolated velocity
		// field instead of the rigidbody.
		get
		{
			switch (carType)
			{
				case CAR_TYPE.CT_PLAYERCAR:
				case CAR_TYPE.CT_AICAR:
					// The getter can be reached before Start has cached the rigidbody, so it
					// fetches it on demand.
					if (carRigidBody == null)
						carRigidBody = rigidbody;
					Vector3 rigidVelocity = carRigidBody.velocity;
					rigidVelocity.y = 0f;
					return rigidVelocity.magnitude * 3.6f;
				case CAR_TYPE.CT_NETCAR:
					Vector3 netVelocity = velocity;
					netVelocity.y = 0f;
					return netVelocity.magnitude * 3.6f;
			}

			return 0f;
		}
	}

	//현재 차 트랜스폼
	protected Transform carTransform;
	//현재 차 리지드바디
	protected Rigidbody carRigidBody;
	//차 바퀴 Transform
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;

	//앞바퀴 구동
	private bool frontWheelDrive = true;
	//뒷바퀴 구동
	private bool rearWheelDrive = true;

	//앞바퀴 최소 회전 각도
	public float minSteeringAngle = 6f;
	//앞바퀴 최대 회전 각도
	public float maxSteeringAngle = 30f;
	//최소 회전각에 도달하는 속도
	public float highSpeed = 40f;
	
	//모터 저항값
	public float motorDrag = 10f;
	/// <summary>
	/// Active drag, copied from motorDrag by SetCarMotor and raised to 30 while the car is STOPped.
	/// </summary>
	private float curMotorDrag = 0f;
	//가속력
	public float maxAcceleration = 400f;
	public float maxMotorSpeed = 180f; 
	public float maxLimitSpeed = 180f;
	/// <summary>
	/// Active motor limits written by SetCarMotor; curMaxLimitSpeed is held in m/s, while
	/// curMaxMotorSpeed is used raw as the normaliser for torque and acceleration.
	/// </summary>
	protected float curMaxAcceleration;
	protected float curMaxMotorSpeed;
	protected float curMaxLimitSpeed;
	//브레이크 스피드
	public float BrakeSpeed = 0.1f;
	//최소 토크
	public float minTorque = 40f;
	//최대 토크
	public float maxTorque = 60f;
	//질량중심
	public Vector3 centerOfMass;
	//가속에 필요한 최소 RPM
	public float minRPM = 2300;
	//가속에 필요한 최대 RPM
	public float maxRPM = 5500f;
	/// <summary>
	/// curMaxRPM is the active RPM cap; preMaxRPM keeps the previous cap so CalculateRpm can ease
	/// down when the cap is lowered.
	/// </summary>
	protected float curMaxRPM;
	private float preMaxRPM;
	//초당 증가하는 최대 RPM
	public float maxRPMIncrease = 300;
	//초당 감소하는 최대 RPM
	public float maxRPMDecrease = 1000;
	//현재 RPM
	private float motorRPM;
	//토크
	private float motorTorque = 1f;
	//현재 기어상태
	private int gear;

	//앞바퀴 드리프트 수치
	public float FrontSideSlip = 10.0f;
	//뒷바퀴 드리프트 수치
	public float BackSideSlip = 10.0f;
	//드리프트 잔상 발생 시간
	public float driftStartTime = 1f;
	//드리프트 잔상 끝나는 시간
	public float driftEndTime = 1f;

	//앞바퀴 wheel Script
	protected BOWheel scriptWheelFL;
	protected BOWheel scriptWheelFR;
	protected BOWheel scriptWheelBL;
	protected BOWheel scriptWheelBR;
	/// <summary>
	/// Holds the wheels in the order FL, FR, BL, BR; built once in Start and walked for the
	/// side-slip average and the RPM sum.
	/// </summary>
	protected BOWheel[] scriptWheels;

	public BOWheel ScriptWheelFL
	{ get { return scriptWheelFL; } }
	public BOWheel ScriptWheelFR
	{ get { return scriptWheelFR; } }
	public BOWheel ScriptWheelBL
	{ get { return scriptWheelBL; } }
	public BOWheel ScriptWheelBR
	{ get { return scriptWheelBR; } }

	/// <summary>
	/// steeringInput and motorInput lie in -1..1; motorSpeed is the single speed given to every
	/// driven wheel.
	/// </summary>
	private float steeringInput = 0f;
	private float motorInput = 0f;
	private float motorAccel = 0f;
	protected float motorSpeed = 0f;
	private float steeringAngle = 0f;
	
	/// <summary>
	/// Divisor for the wheel-speed average in CalculateRpm.
	/// </summary>
	private int motorizedWheels;
	private bool startFullBrake = false;
	private bool startSkid = false;
	
	protected bool backWard = false;
	private bool brake = false;
	private bool handBrake = false;
	
	//부숴진 후 재생성까지 시간
	public float respawnTime = 1f;
	/// <summary>
	/// These timers store Time.timeSinceLevelLoad stamps; a value of 0 means the timer is not
	/// running.
	/// </summary>
	protected float curRespawnTime;
	private float startRespawnTime = 0f;
	protected CarCollider carCollider;
	public CarCollider CarCollider
	{ set { carCollider = value; } }
	private float scrapSpawn = 0f;
	private float endScrap = 0f;
	protected float startDriftTime = 0f;
	protected float startFlyTime = 0f;

	/// <summary>
	/// HurryUp compares the current path position with this value to measure progress since its
	/// previous call.
	/// </summary>
	private float oldMainPathProjDist = 0f;
	private float mainPathProjDist = 0f;
	public float MainPathProjDist
	{ get { return mainPathProjDist; } }

	/// <summary>
	/// Starts at 1, is set to 0 by SetupReady and afterwards copied from mainPath.LapCount.
	/// </summary>
	private int curLapCount = 1;
	//목표 바퀴 수
	public int GoalLaps
	{ get { return goalLaps; } }
	//목표 바퀴 수
	private int goalLaps = 1;
	//돈 횟수
	public int CurLapCount
	{ get { return curLapCount; } }
	//코스 안
	protected PathWay mainPath;
	private PathWay[] paths;

	//멈춰 섰나? 검색시간
	protected float stopCheckTime;

	//조작 영역
	private Rect handleRect;
	private Rect leftRect;
	private Rect rightRect;
	private Rect driftRect;
	private Rect cameraRect;
	/// <summary>
	/// UpdateInput handlers tried in order for each touch; the first that returns true consumes it.
	/// </summary>
	protected ArrayList listInput;
	protected Handle_Type handleType = Handle_Type.BType;
	private float handleSensitivity = 1f;
	private KeyCode handBrakeKeyCode = KeyCode.LeftShift;
	protected PlayGUI pGUI;
	private float steerCamera;
	private float steerHandle;
	private float lastSteer;
	/// <summary>
	/// Vector2.zero here means no brake hold is being tracked.
	/// </summary>
	private Vector2 startBrakePoint = Vector2.zero;
	private float startBrakePointTime;

	//네트워크 차량 보간
	private Vector3 basePos = Vector3.zero;
	private Vector3 baseRot = Vector3.zero;
	private float basePitch = 1f;
	private Vector3 velocity = Vector3.zero;
	private Vector3 angVelocity = Vector3.zero;
	private float pitchVelocity;
	private Vector3 destVelocity = Vector3.zero;
	private Vector3 destAngVelocity = Vector3.zero;
	private float destPitchVelocity = 1f;
	/// <summary>
	/// revTime is when the last packet arrived (0 until the first), packetLerpTime the per-step
	/// easing factor, and sendTime when this car last sent a packet.
	/// </summary>
	private double revTime;
	private float packetLerpTime;
	private float rotateWheelAngle;
	private double sendTime;

	//재생성 위치
	private Vector3 respawnPoint = Vector3.zero;
	private Vector3 respawnForward = Vector3.zero;
	private Vector3 explosionPoint = Vector3.zero;

	//진동 시작 시간
	private float startVibrate;

	private float enginePitch = 1f;
	private float EnginePitch
	{
		get
		{
			switch (carType)
			{
				case CAR_TYPE.CT_PLAYERCAR:
				case CAR_TYPE.CT_AICAR:
					// Maps RPM to an engine pitch of 1 + (rpm - minRPM)/minRPM, clamped to 1..10.
					// Example: minRPM 2300 and motorRPM 5500 give 1 + 3200/2300 ≈ 2.39. Network
					// cars use the pitch received in packets.
					return Mathf.Clamp(1f + ((motorRPM - minRPM) / minRPM), 1f, 10f);
				case CAR_TYPE.CT_NETCAR:
					return enginePitch;
			}

			return 0f;
		}
	}

	//소속된 GamePlayer;
	protected GamePlayer gamePlayer;
	public GamePlayer GamePlayer
	{ 
		get { return gamePlayer; }
		set { gamePlayer = value; }
	}

	/// <summary>
	/// Reruns the whole initialisation; members that Start only fills when null (dummy, wheel
	/// array, paths) keep their existing values.
	/// </summary>
	public void ResetCar()
	{
		Start();
	}

	//초기화
	protected virtual void Start()
	{
		BindDummyCar();
		
		carTransform = transform;
		carRigidBody = rigidbody;

		// The four wheel transforms must be assigned in the inspector, because each is read here
		// before any null check.
		scriptWheelFL = (BOWheel)wheelFL.GetComponent(typeof(BOWheel));
		scriptWheelFR = (BOWheel)wheelFR.GetComponent(typeof(BOWheel));
		scriptWheelBL = (BOWheel)wheelBL.GetComponent(typeof(BOWheel));
		scriptWheelBR = (BOWheel)wheelBR.GetComponent(typeof(BOWheel));

		if (scriptWheelFL != null) scriptWheelFL.Car = this;
		if (scriptWheelFR != null) scriptWheelFR.Car = this;
		if (scriptWheelBL != null) scriptWheelBL.Car = this;
		if (ScriptWheelBR != null) scriptWheelBR.Car = this;

		if (scriptWheels == null)
		{
			scriptWheels = new BOWheel[]
			{
				scriptWheelFL, scriptWheelFR, scriptWheelBL, scriptWheelBR
			};
		}

		// The body starts kinematic so the car stays put until ActivateCar clears the flag; zero
		// sleep thresholds stop it from falling asleep at low speed.
		if (carRigidBody != null)
		{
			carRigidBody.centerOfMass = centerOfMass;
			carRigidBody.interpolation = RigidbodyInterpolation.Interpolate;
			carRigidBody.isKinematic = true;
			carRigidBody.sleepVelocity = 0f;
			carRigidBody.sleepAngularVelocity = 0f;
		}

		//앞바퀴 구동
		if (frontWheelDrive == true) 
		{
			scriptWheelFR.Driven = scriptWheelFL.Driven = true;
		}

		//뒷바퀴 구동
		if (rearWheelDrive == true) 
		{
			scriptWheelBR.Driven = scriptWheelBL.Driven = true;
		}

		//휠구동 카운트, 사실 사륜만 쓰는걸 감안하면 의미는 없다.
		if (frontWheelDrive == true) motorizedWheels = 2;
		if (rearWheelDrive == true) motorizedWheels += 2;

		// Drops the car onto the ground before physics takes over.
		SetOnGround(5);

		//차량 충돌체크
		carCollider = transform.GetComponentInChildren(typeof(CarCollider)) as CarCollider;
		GetWayPoint();

		// Local cars load their motor limits; preMaxRPM is then set equal to maxRPM so there is
		// nothing to ease at start. Network cars reset their smoothing state.
		switch(carType)
		{
			case CAR_TYPE.CT_PLAYERCAR:
			case CAR_TYPE.CT_AICAR:
				SetCarMotor(maxAcceleration, maxMotorSpeed, maxLimitSpeed, maxRPM);
				preMaxRPM = maxRPM;
				break;
			case CAR_TYPE.CT_NETCAR:
				InitInterpolate();
				break;
		}

		// In stand-alone play an unowned car is activated at once; any other car waits for a later
		// ActivateCar call.
		if (gamePlayer == null && ClientMain.PLAYMODE == PLAY_MODE.STAND_ALONE)
		{
			ActivateCar();
		}

		// In networked modes outside the game scene, Start stops here, so no GUI is bound and no
		// input handlers are built.
		if (ClientMain.PLAYMODE > PLAY_MODE.STAND_ALONE)
		{
			if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
				return;
		}

    // pGUI may stay null; UpdateTouch and the rect setters check it before use.
    pGUI = Util.FindComponent("PlayGUI", typeof(PlayGUI)) as PlayGUI;
    SetHandleOption((Handle_Type)DataMng.m_GameOption.m_OptionData.HandleType, DataMng.m_GameOption.m_OptionData.ControlValue);

		Screen.orientation = ScreenOrientation.LandscapeLeft;
		iPhoneSettings.screenCanDarken = false;
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
	}

	/// <summary>
	/// Each handler receives the touch and its point in top-left screen coordinates, and returns
	/// true when it consumes the touch.
	/// </summary>
	protected delegate bool UpdateInput(Touch touch, Vector2 point);

	//조작 옵션 설정
	public virtual void SetHandleOption(Handle_Type eHandleType, float sense)
	{
		// Only the car type with value 0, which UpdateControl feeds from touch and keys, builds a
		// handler list.
		if ((int)carType != 0) return;

		handleType = eHandleType;
		// Clearing a reused list keeps repeated calls from stacking handlers.
		if (listInput == null)
			listInput = new ArrayList();
		else
			listInput.Clear();

		// The editor steering and handbrake handlers return false, so every handler runs each
		// frame and the camera button still gets the mouse.
		if (Application.isEditor)
		{
			listInput.Add(new UpdateInput(UpdateWindowHandleInput));
			listInput.Add(new UpdateInput(UpdateWindowHandBrakeInput));
			listInput.Add(new UpdateInput(UpdateWindowCameraInput));

			switch (handleType)
			{
				case Handle_Type.AType: //A, B 컨트롤러는 같은 컨트롤러다.
					handBrakeKeyCode = KeyCode.LeftShift;
					break;
				case Handle_Type.BType:
					handBrakeKeyCode = KeyCode.LeftShift;
					break;
				case Handle_Type.CType:
					handBrakeKeyCode = KeyCode.LeftControl;
					break;
			}
		}
		else
		{
			switch (handleType)
			{
				case Handle_Type.AType: //A 조작은 아이폰 자체 센서 임계치를 쓴다.
					// For sense between 0 and 1 this gives 3..7: sense 0 gives 3, 0.5 gives 5 and
					// 1 gives 7.
					handleSensitivity = 5 + 2 * (2 * sense - 1);
					break;
				case Handle_Type.BType: //B 조작은 수직핸들의 도수조절만
					listInput.Add(new UpdateInput(UpdatePhoneHandleInput));
					handleSensitivity = 5 + 2 * (2 * sense - 1);
					break;
				case Handle_Type.CType: //C 조작은 살짝씩 키는 형식을 사용해서 도수조절이 없다.
					listInput.Add(new UpdateInput(UpdatePhoneHandleInput));
					// CType steers by adding ±1 from two buttons, so it has no sensitivity scale.
					handleSensitivity = 0;
					break;
			}

			//B, C, 드리프트, 카메라 뷰조절 버튼은 공통
			listInput.Add(new UpdateInput(UpdatePhoneHandBrakeInput));
			listInput.Add(new UpdateInput(UpdatePhoneCameraInput));
		}
	}

	//자동차 Dummy를 찾아본다
	private void BindDummyCar()
	{
		if (scriptDummy != null) return;
		scriptDummy = GetComponent(typeof(DummyCar)) as DummyCar;
	}

	//온 그라운드 세팅
	private void SetOnGround(float raylength)
	{
		// The clearance given to Util is the front-left wheel's radius plus suspension range, so
		// all wheels are assumed to share those sizes.
		Util.SetOnGround(transform, raylength, scriptWheelFL.wheelRadius + scriptWheelFL.suspensionRange);
	}

	//웨이포인트를 세팅 해준다.
	private void GetWayPoint()
	{
		// Paths are built only once, so ResetCar keeps the existing ones.
		if (paths != null)
			return;

		if (ClientMain.PLAYMODE > PLAY_MODE.STAND_ALONE)
		{
			if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
				return;
		}

		// Every WayPointHolder becomes a PathWay; the one named "waypoint_00" is the main path
		// used for laps, progress and respawn. Without it mainPath stays null, and progress
		// tracking, HurryUp and Explosion all return early.
		WayPointHolder[] holders = FindObjectsOfType(typeof(WayPointHolder)) as WayPointHolder[];
		if (holders.Length > 0)
		{
			paths = new PathWay[holders.Length];
			int ix = 0;
			foreach (WayPointHolder holder in holders)
			{
				paths[ix] = new PathWay();
				paths[ix].Create(holder);
				if (holder.name == "waypoint_00")
				{
					mainPath = paths[ix];
				}
				ix++;
			}
			if (mainPath != null)
				mainPath.GoalLapCount = goalLaps;
		}
	}

	public override void SwitchView(Transform viewer)
	{
		if (scriptDummy != null)
			scriptDummy.SwitchView(viewer);
	}

	//골라인을 세팅
	public void SetGoalLaps(int goallaps)
	{
		// When the path is not built yet, GetWayPoint applies the stored value once it builds it.
		goalLaps = goallaps;

		if (mainPath != null)
			mainPath.GoalLapCount = goalLaps;
	}

	//컨트롤러 방정식
	//모든 계산은 FixedUpdate에서 한다.
	//UpdateControl에선 USER Interface Update
	//계산에 필요한 data를 미리 구해놓는다

	[System.Diagnostics.Conditional("DEV_VERSION")]
  protected virtual void UseCheat()
  {
    // The Conditional attribute drops calls to this method unless DEV_VERSION is defined; F2 blows
    // the car up with force.
    bool flag = Input.GetKeyUp(KeyCode.F2);
    if (flag == true)
    {
      Explosion(true);
		}
  }

	//브레이크 입력에 따라 U턴턴
	private void UpdateBrake()
	{
		// Braking means the brake gesture is held while the gear is not reverse. A full brake
		// starts above 90 km/h and then lasts until speed falls under 50 or the brake is released.
		// Example: braking at 100 starts it, at 70 it holds, at 49 it ends.
		bool isbackward = backWard;
		if (isbackward == true && gear >= 0)
		{
			brake = true;
		}
		else
		{
			brake = false;
		}

		if (CurrentSpeed > fullBrakeSpeed && brake == true)
		{
			StartFullBrake();
		}
		else if (startFullBrake == true)
		{
			if (brake == true)
			{
				if (CurrentSpeed < 50f)
					EndFullBrake();
			}
			else
			{
				EndFullBrake();
			}
		}
	}

	//풀 브레이크 시작
	private void StartFullBrake()
	{
		// The guards ensure DummyCar receives one start and one end call per transition.
		if (startFullBrake == true) return;
		startFullBrake = true;
		scriptDummy.StartFullBrake();
	}

	//풀 브레이크 끝
	private void EndFullBrake()
	{
		if (startFullBrake == false) return;
		startFullBrake = false;
		scriptDummy.EndFullBrake();
	}

	//드리프트 잔상 시작
	private void StartSkid()
	{
		if (startSkid == true) return;
		startSkid = true;
	}

	//드리프트 잔상 끝
	private void EndSkid()
	{
		if (startSkid == false) return;
		startSkid = false;
	}

	/// <summary>
	/// Averages SideSlip over all wheels, always dividing by 4.
	/// </summary>
	private float GetSideSlip()
	{
		float slip = 0f;

		foreach (BOWheel wheel in scriptWheels)
		{
			slip += wheel.SideSlip;
		}
		slip /= 4;

		return slip;
	}

	//드리프트
	private void UpdateSkid()
	{
		// AI cars always use the wheel average; the player car uses it only while the handbrake is
		// held, or at all times in AI test mode. Network cars keep 0 and never skid here. An
		// average above 1.5 counts as a skid.
		float slip = 0;
		switch (carType)
		{
			case CAR_TYPE.CT_AICAR:
				slip = GetSideSlip();
				break;

			case CAR_TYPE.CT_PLAYERCAR:
				if( AI_Mng.m_bAITestMode )
				{
					slip = GetSideSlip();
				}
				else
				{
					slip = handBrake ? GetSideSlip() : 0f;
				}
				break;
		}

		if(slip > 1.5)
			StartSkid();
		else
			EndSkid();
	}

	//드리프트 자국
	private void UpdateSkidMarks()
	{
		// A wheel counts as grounded when its HitCollider is set; skid marks show only with at
		// least three wheels down and a skid or full brake active.
		onGround = 0;
		for (int ix = 0; ix < scriptWheels.Length; ix++)
		{
			if (scriptWheels[ix].HitCollider != null)
				onGround++;
		}

		if (OnGround == true)
		{
			if (startSkid == true || startFullBrake == true)
			{
				scriptDummy.StartSkid();
			}
			else
			{
				scriptDummy.EndSkid();
			}
		}
		else
		{
			scriptDummy.EndSkid();
		}
	}

	//드리프트 체크
	private void CheckDrift()
	{
		// startDriftTime stamps the start of a skid; when the skid ends, OnDriftEnd fires once and
		// the stamp is cleared.
		if( startSkid == true )
		{
			if (startDriftTime == 0f)
				startDriftTime = Time.timeSinceLevelLoad;
		}
		else
		{
			if (startDriftTime > 0f)
				OnDriftEnd();
			
			startDriftTime = 0f;
		}
	}

	////////////////// 공중 체크
	private void CheckJump()
	{
		// Only airtime over 0.5 s counts as a jump, and only for ACTIVE cars. Example: leaving the
		// ground at 10.0 s and landing at 10.7 s calls OnJumpEnd; a 0.3 s hop only clears the
		// stamp.
		if (OnGround == false)
		{
			if (startFlyTime == 0f)
				startFlyTime = Time.timeSinceLevelLoad;
		}
		else
		{
			if (startFlyTime > 0f)
			{
				if (Time.timeSinceLevelLoad - startFlyTime > 0.5f)
				{
					if (entityState == Entity_State.ACTIVE)
					{
						OnJumpEnd();
					}
				}
				startFlyTime = 0f;
			}
		}
	}

	/// <summary>
	/// Base behaviour forwards the landing to DummyCar; subclasses can override it.
	/// </summary>
	protected virtual void OnJumpEnd()
	{
		scriptDummy.OnJumpEnd();
	}

	/// <summary>
	/// Empty hook for subclasses, called once when a skid ends.
	/// </summary>
	protected virtual void OnDriftEnd()
	{
	}

	//현재 경로 기준 내위치 몇번째 구간에 있는지 판정한다.
	private void UpdateProjDist()
	{
		if( mainPath == null )
			return;

		// While the car is not DEAD, stores which path point it has reached and the path's lap
		// count.
		if (entityState != Entity_State.DEAD && mainPath != null)
		{
			mainPathProjDist = mainPath.DecideCurPathPointNum(carTransform.position);
			curLapCount = mainPath.LapCount;
		}
	}

	//멈춰 있으면 재촉, 오래 멈추면 리스폰
	protected virtual bool HurryUp()
	{
		// Only player cars in networked, unpaused play are checked. With progress under 0.3 path
		// points per call, it returns true once 4 s pass, and after 5 s it respawns with push 5
		// and resets the timer. Example: stalled from 10 s, it returns true at 14.5 s and respawns
		// at 15.1 s.
		if ((CarType != CAR_TYPE.CT_PLAYERCAR) ||
			(ClientMain.PLAYMODE == PLAY_MODE.STAND_ALONE) ||
			(ClientMain.IsPauseClient() == true)
			)
		{
			return false;
		}

		if (mainPath == null)
			return false;

		if(entityState == Entity_State.ACTIVE)
		{
			float curtime = Time.timeSinceLevelLoad;

			float dist = mainPathProjDist - oldMainPathProjDist;
			oldMainPathProjDist = mainPathProjDist;

			if( dist < 0.3f )
			{
				if (curtime - stopCheckTime > 4.0f)
				{
					// ..한 5 초 좀 지나면 강제 리스폰 시킨다..
					if (curtime - stopCheckTime > 5.0f)
					{
						ReSpawn(5);
						stopCheckTime = curtime;
            
						return false;
					}

					return true;
				}
			}
			else
			{
				// Any real progress restarts the stall timer; ActivateCar and ReSpawnCar also
				// reset it.
				stopCheckTime = curtime;
				return false;
			}
		}
		
		return false;
	}

	#region 차량컨트롤
	private void InterpolateNetworkCar()
	{
		// After more than a second without packets, the target becomes a gentle fall of a fifth of
		// gravity with no spin and a pitch rate of 1, and the car is pressed onto the ground
		// further down.
		if (Time.timeSinceLevelLoad - revTime > 1.0f)
		{
			destVelocity = Physics.gravity * 0.2f;
			destAngVelocity = Vector3.zero;
			destPitchVelocity = 1f;
		}

		// Dead reckoning: the pose advances from the last displayed one at the current rates for
		// this frame's time.
		Vector3 pos = basePos + (velocity * Time.deltaTime);
		Vector3 up = carTransform.up;
		RevisePosition(ref pos, ref up);

		carTransform.localPosition = pos;
		carTransform.up = up;

		Vector3 rotation = baseRot + (angVelocity * Time.deltaTime);
		carTransform.localRotation = Quaternion.Euler(rotation);

		if (Time.timeSinceLevelLoad - revTime > 1.0f)
		{
			SetOnGround(5);
		}

		// Pitch is integrated only after the first packet; STOP forces idle pitch 1 for sound
		// while basePitch keeps its value.
		if (revTime > 0.0)
		{
			float pitch = basePitch + (pitchVelocity * Time.deltaTime);
			basePitch = Mathf.Clamp(pitch, 1f, 10f);
			enginePitch = Mathf.Clamp(pitch, 1f, 10f);
			
			if (entityState == Entity_State.STOP)
				enginePitch = 1f;
		}
		
		// Wheel spin is drawn only on screens at least 960 pixels wide: 40 degrees per unit moved,
		// with the sign from whether the movement points along the car's forward. Example: 0.5
		// units forward adds 20 degrees.
		if (Screen.width >= 960)
		{
			Vector3 delta = (pos - basePos);
			float dot = Vector3.Dot(carTransform.forward, delta);
			if (dot > 0)
			{
				rotateWheelAngle += delta.magnitude * 40;
			}
			else if (dot < 0)
			{
				rotateWheelAngle -= delta.magnitude * 40;
			}
			rotateWheelAngle = Util.ClampAngle(rotateWheelAngle, 0f, 360f);

			scriptWheelFR.RotateGrphic(rotateWheelAngle, 0);
			scriptWheelFL.RotateGrphic(rotateWheelAngle, 0);
			scriptWheelBR.RotateGrphic(rotateWheelAngle, 0);
			scriptWheelBL.RotateGrphic(rotateWheelAngle, 0);
		}

		// The corrected pose becomes the base for the next frame's step.
		basePos = pos;
		baseRot = rotation;
	}

	private void RevisePosition(ref Vector3 pos, ref Vector3 up)
	{
		Vector3 contactpoint = Vector3.zero;
		// The wall test may push pos out of geometry; a ray then starts 1 unit above pos along the
		// car's down and looks 2.5 units. On a hit the car sits 0.3 above it, so ground at y 4
		// gives y 4.3, and up takes the surface normal.
		if (carCollider != null) carCollider.TestWallCollide(ref pos, carTransform.rotation, ref contactpoint);

		Vector3 origin = new Vector3(pos.x, pos.y + 1f, pos.z);
    Vector3 direct = carTransform.TransformDirection(Vector3.down);

		Vector3 position = Vector3.zero;

		if (Util.GetGroundContact(origin, direct, 2.5f, ref position, ref up) == true)
		{
			float y = position.y + 0.3f;
			pos.y = y;
		}
	}
	#endregion

	//입력 갱신
	private void UpdateControl()
	{
		// The type 0 car reads touch and keys unless AI test mode hands it to AI_Mng. AI cars are
		// steered only while ACTIVE and the AI manager is active and started; otherwise the inputs
		// keep their last values.
		if (IsLocalPlayer)
		{
			if ((int)carType == 0)
			{
				if (AI_Mng.m_bAITestMode)
				{
					AI_Mng.NavigateTowardsWaypoint(transform, GetSlotIndex(), out motorInput, out steeringInput);
				}
				else
				{
					UpdateTouch();
					motorInput = GetMotorInput();
				}
			}
			else if (carType == CAR_TYPE.CT_AICAR && entityState == Entity_State.ACTIVE && AI_Mng.IsActive() && AI_Mng.IsStarted())
			{
				AI_Mng.NavigateTowardsWaypoint(transform, GetSlotIndex(), out motorInput, out steeringInput);
			}
		}
	}

	protected virtual void Update()
	{
		// CheckJump reads OnGround before UpdateSkidMarks recounts it, so it sees the previous
		// frame's wheel contacts.
		if(IsLocalPlayer)
		{
			if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
			{
				UpdateControl();
				if ((int)carType == 0) UpdateBrake();
			}

			UpdateSkid();
			CalculateRpm(motorInput);
			UpdateLimitSpeed();
			CheckReSpawnTime();
		}
		else if(carType == CAR_TYPE.CT_NETCAR)
		{
			InterpolateNetworkCar();
		}

		CheckDrift();
		CheckJump();

		UpdateSkidMarks();

		if (mainPath != null)
			UpdateProjDist();

		// Scrape sparks end 0.5 s after the last fast wall contact refreshed endScrap.
		if(Time.timeSinceLevelLoad - endScrap > 0.5f)
		{
			scriptDummy.EndScrap();
		}

		scriptDummy.SetEnginePitch(EnginePitch);
	}

	protected virtual void UpdateTouch()
	{
		// Inputs are cleared each frame, so brake, handbrake and steering last only while they are
		// held.
		backWard = false;
		handBrake = false;
		steeringInput = 0f;

		if (Application.isEditor)
		{
			UpdateWindowTouch();
		}
		else
		{
			UpdatePhoneTouch();
		}

		if (pGUI != null)
		{
			if (handleType == Handle_Type.BType)
			{
				// The on-screen wheel turns up to ±45 degrees from steerHandle.
				pGUI.SetHandleAngle(steerHandle * 45f);
			}

			pGUI.DrawBrakeButton(backWard);
		}
	}

	private void UpdatePhoneTouch()
	{
		if (listInput == null)
			return;

    if (ClientMain.IsPauseClient() == false)
    {
      // y is flipped so touch points match the top-left Rects; each touch goes to the handlers in
      // order, and one no handler claims becomes a brake candidate.
      foreach (Touch touch in Input.touches)
      {
        Vector2 point;
        point.x = touch.position.x;
        point.y = Screen.height - touch.position.y;

        bool flag = false;
        foreach (UpdateInput func in listInput)
        {
          if (func(touch, point) == true)
          {
            flag = true;
            break;
          }
        }

        if (flag == false)
        {
          UpdatePhoneBrakeInput(touch, point);
        }
      }
    }
				// Tilt steering from -acceleration.y: changes under 0.05 keep the last value to
				// damp jitter, and readings within ±0.05 count as centred. Example: acceleration.y
				// -0.1 with sensitivity 5 gives steering 0.5.
				if (handleType == Handle_Type.AType)
				{
					float accelrate;

					accelrate = -Input.acceleration.y;
					if (Mathf.Abs(lastSteer - accelrate) < 0.05f)
					{
						accelrate = lastSteer;
					}
					lastSteer = accelrate;

					if (accelrate < 0.05f && accelrate > -0.05f)
					{
						accelrate = 0f;
						steeringInput = 0f;
					}
					else
					{
						steeringInput = Mathf.Clamp(accelrate * handleSensitivity, -1f, 1f);
					}

					// The camera lean follows the raw tilt clamped to ±0.3 and eases toward it;
					// other handle types reset the lean to 0 once.
					float accel = 0f;
					if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
					{
						accel = Input.acceleration.y;

						if (accel > 0.3f) accel = 0.3f;
						else if (accel < -0.3f) accel = -0.3f;
					}

					steerCamera = Mathf.Lerp(steerCamera, accel, Time.fixedDeltaTime * 2f);
					scriptDummy.SteerCamera(steerCamera);
				}
				else if (steerCamera != 0f)
				{
					steerCamera = 0f;
					scriptDummy.SteerCamera(steerCamera);
				}
	}

	private void UpdateWindowTouch()
	{
		if (listInput == null)
			return;

    if (ClientMain.IsPauseClient() == true)
      return;

		Vector2 point;
		point.x = Input.mousePosition.x;
		point.y = Screen.height - Input.mousePosition.y;

		// The mouse stands in for one touch with a default Touch value; only the camera handler
		// can consume it.
		foreach (UpdateInput func in listInput)
		{
			if (func(new Touch(), point) == true)
			{
				break;
			}
		}
	}

	private bool UpdatePhoneHandBrakeInput(Touch touch, Vector2 point)
	{
		// Any touch on the drift button is consumed, even an ending one, but only Began,
		// Stationary and Moved hold the handbrake.
		if (driftRect.Contains(point))
		{
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				handBrake = true;
			}

			return true;
		}

		return false;
	}

	private bool UpdatePhoneCameraInput(Touch touch, Vector2 point)
	{
		// Only the Began phase toggles, so a held finger switches between third-person and bumper
		// view once; any other view goes to third-person.
		if (cameraRect.Contains(point) && touch.phase == TouchPhase.Began)
		{
			if (scriptDummy != null)
			{
				switch (scriptDummy.GetCarCameraViewType())
				{
					case VIEW_TYPE.THIRDPERSON_VIEW:
						scriptDummy.ChangeCameraType(VIEW_TYPE.BUMPER_VIEW);
						break;

					case VIEW_TYPE.BUMPER_VIEW:
						scriptDummy.ChangeCameraType(VIEW_TYPE.THIRDPERSON_VIEW);
						break;

					default:
						scriptDummy.ChangeCameraType(VIEW_TYPE.THIRDPERSON_VIEW);
						break;
				}
			}

			return true;
		}

		return false;
	}

	private bool UpdatePhoneBrakeInput(Touch touch, Vector2 point)
	{
		// A touch held at least 0.2 s within 20 px of where it began brakes and moves the brake
		// button there. Example: down at (300,200), at 0.25 s at (310,205), about 11 px away, so
		// it brakes. Moving farther drops the start point, and ended touches clear it.
		switch (touch.phase)
		{
			case TouchPhase.Began:
				startBrakePoint = point;
				startBrakePointTime = Time.timeSinceLevelLoad;
				break;

			case TouchPhase.Stationary:
			case TouchPhase.Moved:
				if ((Time.timeSinceLevelLoad - startBrakePointTime) > 0.2f &&
						startBrakePoint != Vector2.zero)
				{
					if ((startBrakePoint - point).magnitude < 20f)
					{
						backWard = true;

            if (pGUI != null)
            {
              pGUI.SetBrakeButtonPos(startBrakePoint);
            }

						return true;
					}
					else
					{
						startBrakePoint = Vector2.zero;
					}
				}
				break;

			default:
				startBrakePoint = Vector2.zero;
				startBrakePointTime = 0f;

				break;
		}

		return false;
	}

	private bool UpdatePhoneHandleInput(Touch touch, Vector2 point)
	{
		if (Application.isEditor)
		{
			int left = Input.GetKey(KeyCode.LeftArrow) ? 1 : 0;
			int right = Input.GetKey(KeyCode.RightArrow) ? 1 : 0;
			steeringInput = right - left;
		}
		else
		{
			steerHandle = 0f;
			switch (handleType)
			{
				case Handle_Type.BType:
					if (handleRect.Contains(point))
					{
						if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
						{
							if( entityState == Entity_State.ACTIVE || 
								  entityState == Entity_State.RESPAWN )
							{
								// The offset from the rect centre is scaled so the edges give ±1.
								// Example: x 0, width 200, touch at 150 gives 0.5; sensitivity 5
								// makes 2.5, clamped to 1. steerHandle is taken before the ±0.2
								// dead zone, so the graphic still moves inside it.
								float originX = handleRect.x + (handleRect.width * 0.5f);

								steeringInput = (point.x - originX) / (handleRect.width * 0.5f);

								steerHandle = Mathf.Clamp(steeringInput * handleSensitivity, -1f, 1f);
								
								if( steeringInput > -0.2f && steeringInput < 0.2f )
								{
									steeringInput = 0f;
								}
								else
								{
									steeringInput *= handleSensitivity;
									steeringInput = Mathf.Clamp(steeringInput, -1f, 1f);
								}
							}
						}

						return true;
					}
					break;
				case Handle_Type.CType:
					// Each button adds ±1 and clamps; steering is cleared each frame, so pressing
					// both gives 0.
					if (leftRect.Contains(point))
					{
						steeringInput -= 1;
						if (steeringInput < -1f)
							steeringInput = -1f;

						return true;
					}
					else if (rightRect.Contains(point))
					{
						steeringInput += 1;
						if (steeringInput > 1)
							steeringInput = 1f;

						return true;
					}
					break;
				case Handle_Type.AType:
					break;
			}
		}

		return false;
	}

	private bool UpdateWindowHandBrakeInput(Touch touch, Vector2 point)
	{
		// Returns false so the camera handler still runs.
		if (Input.GetKey(handBrakeKeyCode))
		{
			handBrake = true;
		}

		return false;
	}

	private bool UpdateWindowCameraInput(Touch touch, Vector2 point)
	{
		if (Input.GetMouseButtonUp(0) && cameraRect.Contains(point))
		{
			if (scriptDummy != null)
			{
				switch (scriptDummy.GetCarCameraViewType())
				{
					case VIEW_TYPE.THIRDPERSON_VIEW:
						scriptDummy.ChangeCameraType(VIEW_TYPE.BUMPER_VIEW);
						break;

					case VIEW_TYPE.BUMPER_VIEW:
						scriptDummy.ChangeCameraType(VIEW_TYPE.THIRDPERSON_VIEW);
						break;

					default:
						scriptDummy.ChangeCameraType(VIEW_TYPE.THIRDPERSON_VIEW);
						break;
				}
			}

			return true;
		}

		return false;
	}

	private bool UpdateWindowHandleInput(Touch touch, Vector2 point)
	{
		int left = Input.GetKey(KeyCode.LeftArrow) ? 1 : 0;
		int right = Input.GetKey(KeyCode.RightArrow) ? 1 : 0;
		steeringInput = right - left;

		return false;
	}

	/// <summary>
	/// Rect setters do nothing until Start has found the PlayGUI.
	/// </summary>
	public void SetHandleRect(Rect handle)
	{
		if (pGUI != null)
		{
			handleRect = new Rect(handle);
		}
	}

	public void SetTwoButtonHandleRect(Rect left, Rect right)
	{
		if (pGUI != null)
		{
			leftRect = new Rect(left);
			rightRect = new Rect(right);
		}
	}

	public void SetDriftButtonRect(Rect drift)
	{
		if (pGUI != null)
		{
			driftRect = new Rect(drift);
		}
	}

	public void SetCameraButtonRect(Rect camera)
	{
		if (pGUI != null)
		{
			cameraRect = new Rect(camera);
		}
	}

	//모터 구동 입력 추출
	protected virtual float GetMotorInput()
	{
		// The editor uses the arrow keys; on a device the car is always at full throttle, and the
		// brake gesture turns it to full reverse.
		if (Application.isEditor)
		{
			int up = Input.GetKey(KeyCode.UpArrow) ? 1 : 0;
			int down = Input.GetKey(KeyCode.DownArrow) ? 1 : 0;
			return up - down;
		}

		if (backWard == true)
			return -1f;

		return 1f;
	}

	private void FixedUpdateDrift(bool handbrake)
	{
			// Each wheel receives the handbrake state, the negated slip value for its axle and the
			// drift timing.
			scriptWheelFL.HandBrake(handbrake, -FrontSideSlip, driftStartTime, driftEndTime);
			scriptWheelFR.HandBrake(handbrake, -FrontSideSlip, driftStartTime, driftEndTime);
			scriptWheelBR.HandBrake(handbrake, -BackSideSlip, driftStartTime, driftEndTime);
			scriptWheelBL.HandBrake(handbrake, -BackSideSlip, driftStartTime, driftEndTime);
	}

	protected virtual void FixedUpdate()
	{
		if(IsLocalPlayer)
		{
			if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
			{
				if ((int)carType == 0)
					FixedUpdateDrift(handBrake);
			}

			// x is steeringInput·steeringAngle/90 and z shrinks to match, so z stays positive
			// while |x| < 1. Example: input 1 with angle 30 gives (0.333, 0, 0.667), about 26.6
			// degrees.
			Vector3 tempSteerGraphic = new Vector3(steeringInput * (steeringAngle / 90), 0f, 1f + (-1 * Mathf.Abs(steeringInput * (steeringAngle / 90))));
			//tempsteer을 계산하는 이유: 바퀴 회전시 Quaternion 음의 값으로 잠시 동안 특정 조건을 공중에서 만나면 바퀴가 원래 방향과 반대로 회전하는 오류 발생하고 있었다
			
			if (tempSteerGraphic != Vector3.zero)
			{
				if (entityState != Entity_State.DEAD || entityState != Entity_State.STOP)
				{
					wheelFR.localRotation = wheelFL.localRotation = Quaternion.LookRotation(tempSteerGraphic);
				}

				// The physical steer angle ignores the speed-scaled steeringAngle:
				// minSteeringAngle 6 gives ±12 degrees.
				scriptWheelFL.SteerAngle = steeringInput * minSteeringAngle * 2;
				scriptWheelFR.SteerAngle = steeringInput * minSteeringAngle * 2;
			}

			// Skidding bleeds 0.1% of velocity each physics step.
			if (startSkid == true && carRigidBody != null)
			{
					carRigidBody.velocity = carRigidBody.velocity * 0.999f;
			}

			if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
			{
				// Torque runs from maxTorque/30 at rest down to minTorque/30 at curMaxMotorSpeed,
				// scaled by the throttle, with a floor of 1. Defaults give 2 at rest and about
				// 1.67 at half speed under full input.
				motorTorque = Mathf.Lerp(maxTorque / 30, minTorque / 30, Mathf.Abs(motorSpeed) / curMaxMotorSpeed) * Mathf.Abs(motorInput);
				if (motorTorque < 1f)
				{
					motorTorque = 1f;
				}
				// Acceleration falls linearly to 0 at curMaxMotorSpeed: 400 at rest and 200 at 90
				// when the maximum is 180. Reverse input during a forward full brake scales it by
				// BrakeSpeed.
				motorAccel = Mathf.Lerp(curMaxAcceleration, 0, Mathf.Abs(motorSpeed) / curMaxMotorSpeed);

				if (motorInput < 0 && gear > 0 && startFullBrake == true)
					motorAccel *= BrakeSpeed;

				motorSpeed += motorInput * motorAccel * Time.fixedDeltaTime;
				// Steering angle shrinks from 30 at rest to 6 at highSpeed and stays there above
				// it, because Lerp clamps.
				steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, carRigidBody.velocity.magnitude / highSpeed);
			}
			else if (entityState == Entity_State.STOP)
			{
				curMotorDrag = 30f;
				motorTorque = 1;
				steeringAngle = 0f;
			}

			if (frontWheelDrive == true)
			{
				scriptWheelFL.Speed = scriptWheelFR.Speed = motorSpeed;
			}
			if (rearWheelDrive == true)
			{
				scriptWheelBL.Speed = scriptWheelBR.Speed = motorSpeed;
			}

			// Each step multiplies motorSpeed by (1 - drag/torque·dt). Example: drag 10, torque 1,
			// dt 0.02 loses 20%; torque 2 loses 10%.
			motorSpeed = motorSpeed + (-motorSpeed * (curMotorDrag / motorTorque) * Time.fixedDeltaTime);
		}
		else if(carType == CAR_TYPE.CT_NETCAR)
		{
			// Rates ease toward the packet-derived targets by packetLerpTime each physics step.
			velocity = Vector3.Lerp(velocity, destVelocity, packetLerpTime);
			angVelocity = Vector3.Lerp(angVelocity, destAngVelocity, packetLerpTime);
			pitchVelocity = Mathf.Lerp(pitchVelocity, destPitchVelocity, packetLerpTime);
		}

		scriptDummy.SetEnginePitch(EnginePitch);
	}

	private void CheckReSpawnTime()
	{
		// A DEAD car respawns with push 5 once curRespawnTime has passed since Explosion stamped
		// startRespawnTime.
		if (entityState == Entity_State.DEAD)
		{
			if (Time.timeSinceLevelLoad - startRespawnTime > curRespawnTime)
			{
				ReSpawn(5f);
			}
		}
	}

	private void LateUpdate()
	{
		if(IsLocalPlayer)
		{			
			if (carRigidBody != null && carRigidBody.isKinematic == false && entityState != Entity_State.DEAD)
			{
				// Keeping only the yaw spin stops live non-kinematic cars from rolling or pitching
				// through angular velocity.
				carRigidBody.angularVelocity = new Vector3(0f, carRigidBody.angularVelocity.y, 0f);
			}

			if (gamePlayer != null)
			{
				if (entityState == Entity_State.STOP) return;

				// A car sends only when it has a GamePlayer: the first packet goes out at once,
				// then one every 0.2 s or more, but not while STOPped, or while READY after the
				// first.
				float interval = (float)(Time.timeSinceLevelLoad - sendTime);
				if (sendTime == 0.0)
				{
					SendMovePacket(0.0f);
				}
				else
				{
					if (entityState == Entity_State.READY) return;

					if (interval >= (0.2f))
					{
						SendMovePacket(interval);
					}
				}
			}
		}
	}

	private void SendMovePacket(float interval)
	{
		// The position sent is predicted 0.1 s ahead; the pitch uses the same mapping as
		// EnginePitch.
		Vector3 pos = carTransform.localPosition + (carRigidBody.velocity * 0.1f);
		Vector3 rot = carTransform.localRotation.eulerAngles;

		float pitch = Mathf.Clamp(1f + ((motorRPM - minRPM) / minRPM), 1f, 10f);
		LocalNetMng.RPC(networkView, "RPC_ApplyMovePacket", RPCMode.Others, new object[] { pos, rot, pitch });
		sendTime = Time.timeSinceLevelLoad;
	}

	protected float limitSpeed = 0f;
	public float LimitSpeed
	{
		// Takes km/h and stores m/s; 0 switches the override off.
		set	{	limitSpeed = value / 3.6f;	}
	}

	protected virtual void UpdateLimitSpeed()
	{
		// Forward speed is capped by the override or curMaxLimitSpeed, both in m/s, so a 180 km/h
		// limit becomes 50; reverse is capped at -20.
		float limitspd = curMaxLimitSpeed;
		if (limitSpeed > 0f)
		{
			limitspd = limitSpeed;
		}

		if (motorSpeed > 0f)
		{
			if (motorSpeed > limitspd)
			{
				motorSpeed = limitspd;
			}
		}
		else if (motorSpeed < 0f)
		{
			if (motorSpeed < -20f)
				motorSpeed = -20f;
		}
	}

	public void AddForceOnMotor(float force)
	{
		// The push is divided by torque, which FixedUpdate keeps at 1 or more.
		if (motorTorque != 0)
			motorSpeed += force / motorTorque;
	}

	//자동차 모터 속성 설정
	protected void SetCarMotor(float maxacceleration, float maxmotorspeed, float maxlimitspeed, float maxrpm)
	{
		// preMaxRPM takes the old cap, so lowering the cap eases RPM down instead of cutting it.
		curMaxAcceleration = maxacceleration;
		curMaxMotorSpeed = maxmotorspeed;
		curMaxLimitSpeed = maxlimitspeed / 3.6f;
		curMotorDrag = motorDrag;
		preMaxRPM = curMaxRPM;
		curMaxRPM = maxrpm;
	}

	//자동차 RPM 계산
	//바퀴 Speed의 합을 구동 바퀴 수로 나누고 100을 곱한 절대값을
	//초당 증감 한도 안에서 반영하고, 최소/최대 RPM 사이로 제한한다.
	private void CalculateRpm(float motorinput)
	{
		// While READY the engine revs by 20 per frame with positive throttle and falls by 20
		// otherwise, bounded below by the clamps at the end.
		if (entityState == Entity_State.READY)
		{
			if (motorInput > 0)
			{
				motorRPM += 20;
			}
			else
			{
					motorRPM -= 20;
			}
		}
		else
		{
			// From neutral, throttle picks the gear. Forward switches to reverse only when moving
			// backward or nearly stopped (squared speed under 0.5) with negative input, and the
			// reverse case mirrors it; under 0.2 the gear returns to neutral.
			if (gear == 0)
			{
				if (motorInput > 0) gear = 1;
				else if (motorInput < 0) gear = -1;
			}
			else
			{
				Vector3 velocity = carRigidBody.velocity;
				Vector3 localvelocity = new Vector3(velocity.x, 0f, velocity.z);
				Vector3 direction = carTransform.TransformDirection(Vector3.forward);
				Vector3 localDirection = Vector3.Normalize(new Vector3(direction.x, 0f, direction.z));
  
				float dot = Mathf.Sign(Vector3.Dot(localvelocity, localDirection));

				if (gear > 0)
				{
					if (dot < 0f || localvelocity.sqrMagnitude < 0.5f)
					{
						if (motorInput < 0) gear = -1;
					}
				}
				else
				{
					if (dot > 0f || localvelocity.sqrMagnitude < 0.5f)
					{
						if (motorInput > 0) gear = 1;
					}
				}

				if (localvelocity.sqrMagnitude < 0.2f)
				{
					gear = 0;
				}
			}

			// RPM is the wheel-speed average over driven wheels times 100, limited per step.
			// Example: four wheels at 30 give 3000; from 2300 with increase 300 and dt 0.02 it
			// only reaches 2306.
			float sumWheelRpm = 0f;
			foreach (BOWheel wheel in scriptWheels)
			{
				sumWheelRpm += wheel.Speed;
			}
			sumWheelRpm /= motorizedWheels;
			sumWheelRpm *= 100f;
      
			float calcRpm = Mathf.Abs(sumWheelRpm);
			motorRPM = Mathf.Clamp(calcRpm, motorRPM - maxRPMDecrease * Time.fixedDeltaTime, motorRPM + maxRPMIncrease * Time.fixedDeltaTime);
		}
    
    // When the cap drops, it eases from the old cap to the new one; minRPM is applied last, so it
    // wins if the cap is below it.
    float tempMax = curMaxRPM;
    if (preMaxRPM > curMaxRPM)
    {
      tempMax = Mathf.Lerp(preMaxRPM, curMaxRPM, Time.fixedDeltaTime * 2f);
      preMaxRPM = tempMax;
    }

    motorRPM = Mathf.Min(motorRPM, tempMax);
		motorRPM = Mathf.Max(motorRPM, minRPM);
	}

	#region 낭떨어지 체크
	protected void TouchDeadZone(Transform deadzone)
	{
		// Cars already DEAD are ignored; the dead zone's respawn pose is stored, a life is taken
		// and the car explodes without force.
		if (entityState == Entity_State.DEAD) return;

		DeadZone tmp = ((DeadZone)deadzone.GetComponent(typeof(DeadZone)));

		if (tmp != null)
		{
			respawnPoint = tmp.ReSpawnPoint;
			respawnForward = tmp.ReSpawnForward;

			if (gamePlayer != null)
				gamePlayer.NumLife--;
			Explosion(false);
		}
	} 
	#endregion

	//충돌시 폭발
	protected virtual void Explosion(bool applyexplosionforce)
	{
		// Without a main path no explosion happens; DEAD or STOP cars ignore repeated hits.
		if (mainPath == null)
		{
			return;
		}

		if (entityState == Entity_State.DEAD || entityState == Entity_State.STOP) return;
		entityState = Entity_State.DEAD;
		explosionPoint = carTransform.position;

		scriptDummy.Explosion();

		if(IsLocalPlayer)
		{
			// Clears the speed override; explosion force and random torque make the car tumble,
			// then the respawn timer starts.
			LimitSpeed = 0f;
			if (applyexplosionforce)
			{
				carRigidBody.AddExplosionForce(7500f, carTransform.position, 0);
				carRigidBody.AddRelativeTorque(UnityEngine.Random.Range(-1000f, 1000f), UnityEngine.Random.Range(-1000f, 1000f), UnityEngine.Random.Range(-1000f, 1000f));
			}
			startRespawnTime = Time.timeSinceLevelLoad;
		}
	}

	public virtual void ReSpawnCar(Vector3 respawnpoint, Vector3 forward, float push)
	{
		entityState = Entity_State.RESPAWN;

		// Collision and interpolation stay off during the teleport and are restored after, so the
		// jump does not collide or blend.
		if (carCollider != null)
		{
			carRigidBody.interpolation = RigidbodyInterpolation.None;
			carCollider.EnableCollide = false;
		}
		scriptDummy.ReSpawnCar();

		carTransform.position = respawnpoint;
		carTransform.forward = forward;
		carTransform.forward = forward;
		carTransform.position = respawnpoint;

		startFlyTime = 0f;

		startDriftTime = 0f;

		startRespawnTime = 0f;

		stopCheckTime = Time.timeSinceLevelLoad;

		// Local cars lose all motion and engine state; a positive push gives an initial speed
		// along forward.
		if(IsLocalPlayer)
		{
			if (carRigidBody != null)
			{
				carRigidBody.velocity = Vector3.zero;
				carRigidBody.angularVelocity = Vector3.zero;

				if (push > 0f)
				{
					carRigidBody.velocity = forward * push;
				}
			}

			motorSpeed = 0f;
			motorTorque = 1f;
			motorAccel = 0f;
			steeringAngle = 0f;
			motorRPM = minRPM;
		}
		else if(carType == CAR_TYPE.CT_NETCAR)
		{
			InitInterpolate();
		}

		if (carCollider != null)
		{
			carRigidBody.interpolation = RigidbodyInterpolation.Interpolate;
			carCollider.EnableCollide = true;
		}

		// Resets the AI path and the AI state for this slot, and activates after 2 s; ActivateCar
		// refuses DEAD or STOPped cars.
		Reset_AIPath();
		AI_Mng.Reset(GetSlotIndex());
		
		Invoke("ActivateCar", 2.0f);
	}

	private void InitInterpolate()
	{
		basePos = carTransform.localPosition;
		baseRot = carTransform.localRotation.eulerAngles;
		basePitch = enginePitch;
		velocity = Vector3.zero;
		angVelocity = Vector3.zero;
		pitchVelocity = 0f;
		destVelocity = Vector3.zero;
		destAngVelocity = Vector3.zero;
		destPitchVelocity = 1f;

		revTime = 0.0;
		// The fraction of the 0.2 s packet interval covered by one physics step: dt 0.02 gives
		// 0.1.
		packetLerpTime = 1f / (0.2f / Time.fixedDeltaTime);
	}

	public void ReSpawn(float push)
	{
		// A dead-zone point set earlier is used once and then cleared, so the next respawn
		// recomputes from the path.
		if (respawnPoint == Vector3.zero)
		{
			CalculateReSpawnPoint(out respawnPoint, out respawnForward);
		}

		ReSpawnCar(respawnPoint, respawnForward, push);

		respawnPoint = Vector3.zero;
		respawnForward = Vector3.zero;
	}

	private void CalculateReSpawnPoint(out Vector3 respawnpoint, out Vector3 forward)
	{
		// Projects the explosion point, or else the current position, onto the main path; a 4-unit
		// ray on layer 9 from 1 above then lifts the point 2 units over any hit.
		Vector3 mapoint = explosionPoint;
		if (mapoint == Vector3.zero)
		{
			mapoint = carTransform.position;
		}

		respawnpoint = new Vector3();
		float limitDistance = 900000;
		mainPath.mapPointToPath(mapoint, out forward, limitDistance, out respawnpoint);

		RaycastHit rayhit;
		Vector3 origin = respawnpoint;
		origin.y += 1;
		Vector3 direction = Vector3.down;
		int layermask = (1 << 9); //방해물
		if (Physics.Raycast(origin, direction, out rayhit, 4, layermask) == true)
		{
			respawnpoint.y = rayhit.point.y + 2f;
		}

		explosionPoint = Vector3.zero;
	}

	//멈춰
	public virtual void StopCar()
	{
		entityState = Entity_State.STOP;

		if (IsLocalPlayer)
		{
			scriptDummy.StopCar();

			EndFullBrake();
			EndSkid();
		}
	}

	public virtual void ReadyCar() 
	{ 
		// Frozen as kinematic during the countdown, while CalculateRpm lets the engine rev.
		entityState = Entity_State.READY;
		if (carRigidBody != null)
			carRigidBody.isKinematic = true;
	}

	public void ActivateCar()
	{
		if (entityState == Entity_State.DEAD || entityState == Entity_State.STOP)
		{
			return;
		}
    
		// An owned car activates only while its player is in the PLAY state.
		if (gamePlayer != null && gamePlayer.m_eUserState != USER_STATE.STATE_PLAY)
		{
			return;
		}
	
		entityState = Entity_State.ACTIVE;

		if (carRigidBody != null)
			carRigidBody.isKinematic = false;

		stopCheckTime = Time.timeSinceLevelLoad;
	}

	//충돌
	public void ForceExplosion()
	{
		Explosion(true);
	}

	//current friction
	private float carFriction = 0.98f;
	public virtual float GetFriction()
	{
		return carFriction;
	}

	//위치를 갱신
	private void ApplyMovePacket(Vector3 position, Vector3 rotation, float pitch, float sendtime)
	{
		// The first packet, or one more than 100 units away, snaps the pose; the displayed pose
		// then becomes the base.
		if (revTime == 0d)
		{
			carTransform.localPosition = position;
			carTransform.localRotation = Quaternion.Euler(rotation);
			enginePitch = 1f;
		}

		if (Vector3.Distance(basePos, position) > 100f)
		{
			carTransform.localPosition = position;
			carTransform.localRotation = Quaternion.Euler(rotation);
			enginePitch = 1f;
		}

		basePos = carTransform.localPosition;
		baseRot = carTransform.localRotation.eulerAngles;
		basePitch = enginePitch;

		// Angles within a degree of 0 or 360 are snapped to 0 to avoid wrap flicker.
		if (rotation.x > 359 || rotation.x < 1)
		{
			rotation.x = 0f;
		}
		if (rotation.y > 359 || rotation.y < 1)
		{
			rotation.y = 0f;
		}
		if (rotation.z > 359 || rotation.z < 1)
		{
			rotation.z = 0f;
		}

		if (baseRot.x > 359 || baseRot.x < 1)
		{
			baseRot.x = 0f;
		}
		if (baseRot.y > 359 || baseRot.y < 1)
		{
			baseRot.y = 0f;
		}
		if (baseRot.z > 359 || baseRot.z < 1)
		{
			baseRot.z = 0f;
		}

		// From the second packet on, targets are the differences per send interval. Example: x
		// from 10 to 12 over 0.2 s gives 10 units/s; DeltaAngle turns 350→10 into 20 degrees, or
		// 100 degrees/s.
		if (revTime > 0.0)
		{
			destVelocity = (position - basePos) / sendtime;
			destAngVelocity.x = Mathf.DeltaAngle(baseRot.x, rotation.x) / sendtime;
			destAngVelocity.y = Mathf.DeltaAngle(baseRot.y, rotation.y) / sendtime;
			destAngVelocity.z = Mathf.DeltaAngle(baseRot.z, rotation.z) / sendtime;
			destPitchVelocity = (pitch - basePitch) / sendtime;
		}
		revTime = Time.timeSinceLevelLoad;
	}

	private void OnTriggerEnter(Collider other)
	{
		switch (other.tag)
		{
			// A trigger tagged "killer" blows up local cars with force.
			case "killer":
        if (IsLocalPlayer)
        {
          Explosion(true);
				}
        break;
		}
	}

	//콜라이터 체크 - 충돌 입구
	public virtual void CarColliderEnter(Collider other, BoxCollider boxcollider)
	{
		// Above 10 km/h a ray is cast forward for the collider's length, on layer 1 for walls or 8
		// for players. A hit normal more than 120 degrees from the heading counts as facing it,
		// placing a bump at the car's front; a grounded wall hit bumps, and a local car hitting
		// over 150 degrees above 50 km/h explodes.
		if (entityState == Entity_State.STOP) return;

		switch (other.tag)
		{
			case "wall":
			case "Player":
				///////////////////////////////////////////
				//1. 속도에 따라 충돌하면 범프 할수 있는가?
				///////////////////////////////////////////
				if (CurrentSpeed > 10f)
				{
					/////////////////////////////////////////
					//동체 방향
					/////////////////////////////////////////
					Vector3 origin = carTransform.position;      //차량 중심에서 시작!
					Vector3 direct = carTransform.forward;
					int layermask = 1 << 1;
					if (other.tag == "Player") layermask = 1 << 8;
					RaycastHit rayhit;
					if (Physics.Raycast(origin, direct, out rayhit, boxcollider.size.z, layermask) == true)
					{
						float angle = Vector3.Angle(rayhit.normal, direct);

						if (angle > 120f && angle < 240f)
						{
							Vector3 bumppos = carTransform.position + (direct * (boxcollider.size.z / 2f));

							if (other.tag == "wall")
							{
								if (OnGround == true)
									scriptDummy.BumpTo(bumppos);

								if (IsLocalPlayer == true && angle > 150 && angle < 210f && CurrentSpeed > 50f)
								{
									Explosion(true);
								}
							}
							else if (other.tag == "Player")
							{
								scriptDummy.BumpTo(bumppos);
							}
						}
					}
				}
				EnterCollinsionAI();
				break;

			case "deadzone":
				if (IsLocalPlayer)
				{
					TouchDeadZone(other.transform);
				}
				break;
		}
	}

	//진동 1 초 마다 1 회
	private void Vibrate()
	{
		// Vibrates at most once a second, only for the type 0 car and only with the option on.
		if (DataMng.m_GameOption.m_OptionData.Vibrations &&
				(int)carType == 0 &&
				Time.timeSinceLevelLoad - startVibrate > 1f)
		{
			iPhoneUtils.Vibrate();
			startVibrate = Time.timeSinceLevelLoad;
		}
	}
	//콜라이터 체크 - 충돌 중
	public void CarColliderStay(Collider other, BoxCollider boxcollider)
	{
		if (entityState == Entity_State.STOP) return;

		switch (other.tag)
		{
			case "wall":
				// Above 30 km/h wall contact keeps endScrap fresh; every scrapSpawnDelay, rays
				// twice the collider width look right, then left, and a grounded car throws sparks
				// on that side with a random offset and vibrates.
				if (CurrentSpeed > 30f)
				{
					endScrap = Time.timeSinceLevelLoad;
					if (Time.timeSinceLevelLoad - scrapSpawn > scriptDummy.scrapSpawnDelay)
					{
						int layermask = 1 << 1;

						Vector3 origin = carTransform.position;
						Vector3 right = carTransform.right;
						RaycastHit rayhit;
						Vector3 spark = Vector3.zero;
						Vector3 rand = new Vector3(0f, UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(3f, 2f));
						rand = carTransform.TransformDirection(rand);

						if (Physics.Raycast(origin, right, out rayhit, boxcollider.size.x * 2, layermask) == true)
						{
							spark = carTransform.position + ((rand + (right * (boxcollider.size.x / 2f))));
						}
						else if (Physics.Raycast(origin, -right, out rayhit, boxcollider.size.x * 2, layermask) == true)
						{
							spark = carTransform.position + ((rand - (right * (boxcollider.size.x / 2f))));
						}

						if (spark != Vector3.zero && OnGround == true)
						{
							scriptDummy.StartScrap(spark);
							Vibrate();
						}

						scrapSpawn = Time.timeSinceLevelLoad;
					}
				}
				ProcessCollisionAI();
				break;
			case "Player":
				Vibrate();
				break;
		}
	}

	//콜라이터 체크 -  충돌 아옷
	public virtual void CarCollierExit(Collider other, BoxCollider boxcollider)
	{
		EndCollinsionAI();
	}

	//출발 준비 - 바퀴 수 초기화
	public virtual void SetupReady()
	{
		// Lap count and path progress are reset before the start.
		curLapCount = 0;
		if (mainPath != null)
			mainPath.Reset();
	}

	#region rpc
	[RPC]
	private void RPC_FullBrake(bool fullbrake)
	{
		if (fullbrake == true)
		{
			StartFullBrake();
		}
		else
		{
			EndFullBrake();
		}
	}

	[RPC]
	private void RPC_Skid(bool skid)
	{
		if (skid)
		{
			StartFullBrake();
		}
		else
		{
			EndFullBrake();
		}
	}

	//RPC - 폭발
	[RPC]
	private void RPC_Explosion(bool applyexplosionforce)
	{
		Explosion(applyexplosionforce);
	}

	//RPC - 재생
	[RPC]
	private void RPC_ReSpawnCar(Vector3 respawnpoint, Vector3 forward, float push)
	{
		ReSpawnCar(respawnpoint, forward, push);
	}

	//RPC 상태 갱신
	[RPC]
	private void RPC_ApplyMovePacket(Vector3 pos, Vector3 rot, float pitch)
	{
		// Receivers assume 0.2 s between packets, the sender's minimum interval.
		ApplyMovePacket(pos, rot, pitch, 0.2f);
	}
	#endregion
	//슬럿 인덱스
	public uint GetSlotIndex()
	{
		// The slot comes from the owning player, or from the visual entity manager for unowned
		// cars; AI_Mng uses it as the key.
		uint slotindex = 0;
		if (gamePlayer != null)
		{
			slotindex = (uint)gamePlayer.m_SlotIndex;
		}
		else
		{
			slotindex = (uint)BoVisualEntityManager.GetVisualEntitySlotIndex(this);
		}
		return slotindex;
	}

	public bool IsAIPlayer()
	{
		if (gamePlayer != null)
  		return gamePlayer.m_bAIPlayer;

		return false;
	}

	public bool IsApplyAI()
	{
    // True when the AI manager is active and the car is an AI player or has no owner, or in AI
    // test mode regardless.
    if ((AI_Mng.IsActive() && (IsAIPlayer())) ||
        (AI_Mng.IsActive() && (gamePlayer == null) || AI_Mng.m_bAITestMode))
		{
			return true;
		}
        
		return false;
	}

	//AI - 초기화
	public void Reset_AIPath()
	{
		// These AI hooks act only for AI cars or in AI test mode.
		if (carType == CAR_TYPE.CT_AICAR || AI_Mng.m_bAITestMode)
		AI_Mng.FixPath(transform, GetSlotIndex());
	}
  
	public void TriggerPassGate(int GatePassPathIndex)
	{
		if (carType == CAR_TYPE.CT_AICAR || AI_Mng.m_bAITestMode)
		AI_Mng.ModifyPath(transform, GetSlotIndex(), GatePassPathIndex);
	}
	//충돌시 입구 상태 전환
	public void EnterCollinsionAI()
	{
		if (carType == CAR_TYPE.CT_AICAR || AI_Mng.m_bAITestMode)
		AI_Mng.EnterCollinsionAI(GetSlotIndex());
	}
	//충돌시 충돌 상태 전환
	public void ProcessCollisionAI()
	{
		if (carType == CAR_TYPE.CT_AICAR || AI_Mng.m_bAITestMode)
		AI_Mng.ProcessCollisionAI(transform, GetSlotIndex());
	}
	//충돌시 퇴장 상태 전환
	public void EndCollinsionAI()
	{
		if (carType == CAR_TYPE.CT_AICAR || AI_Mng.m_bAITestMode)
		AI_Mng.EndCollinsionAI(GetSlotIndex());
	}
}
