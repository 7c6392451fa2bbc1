/*
 * Sets up a test race scene and, optionally, a repeating AI lap benchmark. Start deactivates the
 * object unless in game mode. Otherwise it initialises the data and entity managers, then either
 * readies a dummy player car or registers the player and AI cars and moves them to StartPoint
 * objects. AI cars are created through AI_Mng when enabled. Each Update runs AI and, in test mode,
 * a state machine. It resets car 0 to its start, waits, races GoalLap laps, records the time,
 * waits and repeats until MaxLap runs are recorded.
 */
using UnityEngine;
using System.Collections;
public class GameStarter : MonoBehaviour {

	public EnumCarGameObjectType UserCarType	= EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01;
	/// <summary>
	/// Car slot i, from 1 to Length, uses m_AICarType[i-1]; slot 0 is the player.
	/// </summary>
	public EnumCarGameObjectType[] m_AICarType = new EnumCarGameObjectType[3] { EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02, EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02, EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02 };
	public bool TestForMobile					= true;
	
	public bool m_AIEnable						= false;
	public bool m_AI_TestMode					= false;
	/// <summary>
	/// When true, AI cars are registered as network cars, AI_Mng is never created, and
	/// AI_TestMode_Update returns early.
	/// </summary>
	public bool m_AIUpdateOFF					= false;
	
	public AI_BOOSTER m_AIBoosterMode			= AI_BOOSTER.AI_UNLIMITED_NONE;
	public int GoalLap							= 2;
	/// <summary>
	/// Caps the number of recorded test runs, counted by TotalLapCount, not laps within a run.
	/// </summary>
	public int MaxLap							= 100;
	
	public int ToqueLevel						= 5;
	public int SteerLevel						= 5;
	public int HyperBoosterLevel				= 7;
	public int NormalBoosterLevel				= 7;
	public float MaxLoadLength					= 10f;
	
	private float CurLapTime					= 0.0f;
	/// <summary>
	/// Starting high lets the first Min take the first run's time, just as WorstLapTime at 0 lets
	/// the first Max take it.
	/// </summary>
	private float BestLapTime					= 100000.0f;
	private float WorstLapTime					= 0.0f;
	private float AverLapTime					= 0.0f;
	private float TotalLapTime					= 0.0f;
	private int TotalLapCount					= 0;
	private ArrayList LapTimeList				= new ArrayList();
	
	/// <summary>
	/// Start poses per entity slot. MoveStartPos reuses slot 0 to reset the test car each run.
	/// </summary>
	Vector3[] m_pos								= new Vector3[8];
	Quaternion[] m_rot							= new Quaternion[8];

	private enum AI_TEST_SEQUENCE
	{
		AI_TEST_READY = 0,
		AI_TEST_READY_WAIT,
		AI_TEST_START,
		AI_TEST_PLAY,
		AI_TEST_GOALIN,
		AI_TEST_RESULT,
		AI_TEST_WAIT,
	}
	private AI_TEST_SEQUENCE m_AI_Test_Sequence;
	private float StartTime;


	void Start()
	{
		if (ClientMain.PLAYMODE != PLAY_MODE.GAME_MODE)
		{	gameObject.active = false;	return;	}

		DataMng.Init();
		BoVisualEntityManager.Initialize();

		BODummyCar pDummyPlayer = FindObjectOfType(typeof(BODummyCar)) as BODummyCar;

		if ( pDummyPlayer != null )
			pDummyPlayer.Initialize(null, CAR_TYPE.CT_PLAYERCAR);
		else
		{
			BoResourceManager.Initialize(TestForMobile);

			PlacementCars();
		}


		// Test mode adds car 0 and AI mode adds cars 1 to Length; with three types that is cars 1,
		// 2 and 3.
		if ( m_AI_TestMode || m_AIEnable ) {
			if ( m_AIUpdateOFF == false ) {
				AI_Mng.Create();
				if ( m_AI_TestMode == true ) {
					AI_Mng.AddCar(0);
				}
				if ( m_AIEnable == true ) {
					for ( int i=1; i<(m_AICarType.Length+1); i++ ) {
						AI_Mng.AddCar(i);
					}
					AI_Mng.SetActive(true);
					AI_Mng.SetStartRacing(true);
				}
				AI_Mng.SetBoosterMode(m_AIBoosterMode);
			}
		}
	}

	private void PlacementCars()
	{
		string szName = "BOCar";

		Color colorCyan5 = Color.yellow;

		BoUserCarVisualInfo pUserCarVisualInfo = new BoUserCarVisualInfo();
		pUserCarVisualInfo.Initialize(null);
		pUserCarVisualInfo.m_eCarType = UserCarType;
		// The player body is Color.yellow packed to an int.
		pUserCarVisualInfo.m_iBodyColor			= Util.ColorToInt(ref colorCyan5);
		
		BoVisualEntity visualEntity = BoVisualEntityManager.RegisterEntity(
			CAR_TYPE.CT_PLAYERCAR, ref szName, 0, ref pUserCarVisualInfo, false);
		visualEntity.DisableAllLensFlare();

		// 파란차
		Color colorBlue2 = Color.blue;
		// The same info object is mutated for every AI car, so all get a blue body and only the
		// car type changes per iteration.
		pUserCarVisualInfo.m_iBodyColor			= Util.ColorToInt(ref colorBlue2);

		// Overwritten inside the loop whenever AI is enabled.
		szName = "BOCar_1";
		if ( m_AIEnable == true ) {
			for ( int i=1; i<(m_AICarType.Length+1); i++ ) {
				szName = "OtherCar" + i.ToString();
				pUserCarVisualInfo.m_eCarType = m_AICarType[i - 1];
				if ( m_AIUpdateOFF == false ) {
					BoVisualEntityManager.RegisterEntity(CAR_TYPE.CT_AICAR, ref szName, i, ref pUserCarVisualInfo, true);
				} else {
					BoVisualEntityManager.RegisterEntity(CAR_TYPE.CT_NETCAR, ref szName, i, ref pUserCarVisualInfo, true);
				}
			}
		}

		// Skips blank slots and slots without an entity.
		for ( int i=0; i<BoVisualEntityManager.GetMaxUserCount(); ++i ) {

			BoUserCarVisualInfo pUserInfo = BoVisualEntityManager.GetUserCarVisualInfo(i);

			if (pUserInfo.IsBlank()) continue;
			
			BoVisualEntity pVisualEntity = null;
			
			pVisualEntity = BoVisualEntityManager.GetVisualEntity(i);
			if (pVisualEntity == null) continue;
			pVisualEntity.BuildForRacing();
			pVisualEntity.SetVisible(true);
			
			// 시작 위치로 이동
			string szStartPoint = string.Format("StartPoint{0:0}", i);
			GameObject pStartPoint = GameObject.Find(szStartPoint);
			// Returns rather than continues, so a missing start point stops placing later slots
			// and skips SetPhysics.
			if (pStartPoint == null) return;
			Transform pTransform = pStartPoint.transform;
			Vector3		vPos = pTransform.position;
			Quaternion	qRot = pTransform.rotation;
			
			m_pos[i] = vPos;
			m_rot[i] = qRot;

			pVisualEntity.SetPosition(ref vPos);
			pVisualEntity.SetRotation(ref qRot);
			
			(pTransform.GetComponent(typeof(Renderer)) as Renderer).gameObject.active = false;
		}

		// The player car must exist before collisions can be disabled against it.
		SetPhysics();
	}

	private void SetPhysics()
	{
		BoVisualEntity pPlayerInfo = BoVisualEntityManager.GetPlayerVisualEntity();

		if ( pPlayerInfo == null )	return;

		GameObject deadzone = GameObject.Find("deadzone");
		
		if (deadzone != null)
		{
			GameObject theBOCar = pPlayerInfo.GetCarGameObject();
			
			if (theBOCar != null)
			{
				// Only direct children of deadzone are excluded from collision with the player
				// car.
				foreach (Transform deadZoneObj in deadzone.transform)
				{
					Physics.IgnoreCollision(theBOCar.collider, deadZoneObj.collider);
				}
			}
		}
	}
	
	void FixedUpdate(){}
	
	void Update()
	{
		if (ClientMain.PLAYMODE != PLAY_MODE.GAME_MODE)
			return;

		AI_TestMode_Update();

		
		BspTree pBsp = null;
		if ( Camera.mainCamera != null )
			pBsp = Camera.mainCamera.GetComponent(typeof(BspTree)) as BspTree;

		BoVisualEntity pVisualEntity = null;

		// Keys are read while held and checked in order, so 0 wins over 1 when both are pressed.
		if ( Input.GetKey("0") )
		{
			pVisualEntity = BoVisualEntityManager.GetVisualEntity(1);
			pVisualEntity.SetLOD(0);
		}
		else if ( Input.GetKey("1") )
		{
			pVisualEntity = BoVisualEntityManager.GetVisualEntity(1);
			pVisualEntity.SetLOD(1);
		}
		else if ( Input.GetKey("9") )
		{
			pVisualEntity = BoVisualEntityManager.GetPlayerVisualEntity();
		}
	}

	
	void AI_TestMode_Update() {
		if ( (m_AI_TestMode == false) && (m_AIEnable == false) ) {
			return;
		}
		if ( m_AIUpdateOFF == true ) {
			return;
		}
	
		if ( m_AI_TestMode == true ) {
			AI_TestMode_Sequence();
		}
		AI_Mng.Update();
	}

	/// <summary>
	/// Advances one state per Update; GOALIN and RESULT each last a single frame.
	/// </summary>
	private void AI_TestMode_Sequence() {

		if ( TotalLapCount >= MaxLap ) {
			return;
		}

		switch (m_AI_Test_Sequence) {
		case AI_TEST_SEQUENCE.AI_TEST_READY:
			InitReadyCar();
			m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_READY_WAIT;
			break;

		case AI_TEST_SEQUENCE.AI_TEST_READY_WAIT:
			if ( WaitTime.WaitTimeForSecond( 1000001, 2 ) ) {
				m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_START;
			}
			break;

		case AI_TEST_SEQUENCE.AI_TEST_START:
			AI_Mng.EnableTestMode();
			StartTime = Time.timeSinceLevelLoad;
			m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_PLAY;
			break;
		
		case AI_TEST_SEQUENCE.AI_TEST_PLAY:
			if ( GoalCheck() == true ) {
				m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_GOALIN;
			}
			// Measured from AI_TEST_START, so it covers the whole GoalLap-lap run, including the
			// frame the goal is detected.
			CurLapTime = Time.timeSinceLevelLoad - StartTime;
			break;
		
		case AI_TEST_SEQUENCE.AI_TEST_GOALIN:
			AI_Mng.DisableTestMode();
			m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_RESULT;
			break;
		
		case AI_TEST_SEQUENCE.AI_TEST_RESULT:
			WriteReport();
			m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_WAIT;
			break;

		case AI_TEST_SEQUENCE.AI_TEST_WAIT:
			if ( WaitTime.WaitTimeForSecond( 1000002, 5 ) ) {
				m_AI_Test_Sequence = AI_TEST_SEQUENCE.AI_TEST_READY;
			}
			break;
		}
	}
	
	private void InitReadyCar() {
		// Car 0 gets its goal and ready state, returns to its start pose, and then the clamped
		// levels are applied to it and to every AI slot.
		AI_Mng.GetBOCar(0).SetGoalLaps( GoalLap );
		AI_Mng.GetBOCar(0).SetupReady();
		MoveStartPos();
		CheckAILevel();
		AI_Mng.SetAILevel( 0, ToqueLevel, SteerLevel, HyperBoosterLevel, NormalBoosterLevel, MaxLoadLength );
		for ( int i=1; i<(m_AICarType.Length+1); i++ ) {
			AI_Mng.SetAILevel( (uint)i, ToqueLevel, SteerLevel, HyperBoosterLevel, NormalBoosterLevel, MaxLoadLength );
		}
	}
	
	private void MoveStartPos() {
		BoVisualEntity pVisualEntity = BoVisualEntityManager.GetVisualEntity(0);
		pVisualEntity.SetPosition(ref m_pos[0]);
		pVisualEntity.SetRotation(ref m_rot[0]);
	}

	private void WriteReport() {
		// For runs of 30 and 34 seconds, best is 30, worst is 34, total is 64 and average is 32.
		// Incrementing first keeps the division from being by zero.
		TotalLapCount++;
		BestLapTime = Mathf.Min( BestLapTime, CurLapTime );
		WorstLapTime = Mathf.Max( WorstLapTime, CurLapTime );
		TotalLapTime += CurLapTime;
		AverLapTime = TotalLapTime / TotalLapCount;
		LapTimeList.Add(CurLapTime);
		SaveReportFile();
	}
	
	private bool GoalCheck() {
		// True once car 0 has completed at least GoalLap laps.
		if ( AI_Mng.GetBOCar(0).CurLapCount >= GoalLap ) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Clamps torque and steer to 0 through 9, both boosters to 1 through 10, and MaxLoadLength to
	/// 0 through 15, writing the results back into the public fields.
	/// </summary>
	private void CheckAILevel() {
		if ( ToqueLevel < 0 ) {
			ToqueLevel = 0;
		}
		if ( ToqueLevel > 9 ) {
			ToqueLevel = 9;
		}
		if ( SteerLevel < 0 ) {
			SteerLevel = 0;
		}
		if ( SteerLevel > 9 ) {
			SteerLevel = 9;
		}
		if ( HyperBoosterLevel < 1 ) {
			HyperBoosterLevel = 1;
		}
		if ( HyperBoosterLevel > 10 ) {
			HyperBoosterLevel = 10;
		}
		if ( NormalBoosterLevel < 1 ) {
			NormalBoosterLevel = 1;
		}
		if ( NormalBoosterLevel > 10 ) {
			NormalBoosterLevel = 10;
		}
		if ( MaxLoadLength < 0f ) {
			MaxLoadLength = 0f;
		}
		if ( MaxLoadLength > 15f ) {
			MaxLoadLength = 15f;
		}
		
	}

	private void SaveReportFile() {
	}

}
