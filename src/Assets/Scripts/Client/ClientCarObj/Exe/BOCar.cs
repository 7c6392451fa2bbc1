/*
 * Adds a two-tier booster system to the base Car: a normal booster whose heat gauge can overheat
 * and explode the car, and a hyper booster that spends a separate gauge through a charge, start
 * and burn sequence. It also handles item effects (shield, black shock, EMP) and fires skill
 * events from rank, collisions and booster timing. Each frame Update takes a booster key (0 none,
 * 1 normal, 2 hyper) from input flags or the AI manager, and UpdateBoosterState advances
 * BOOSTER_STATE, refills, heats and cools the gauges, and drives the BODummyCar companion. Pending
 * effects run on Invoke timers, which ResetAll cancels on explosion and respawn. Gauge changes
 * happen only on the local player; other cars follow through RPC methods and timers.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(BODummyCar))]
[RequireComponent(typeof(Rigidbody))]

public class BOCar : Car
{
	/// <summary>
	/// Cast from the base class's scriptDummy in Start. All booster sounds, effects and the hyper
	/// on/off durations go through it.
	/// </summary>
	protected BODummyCar			scriptBODummy = null;
	
	//현재 DeBuff, Buff 실행 여부
	public enum DeBuffState {None = 0, BlackShocked, EMPShocked};
	/// <summary>
	/// Only one debuff is held at a time: on the local player, ApplyBlackShock, ApplyEMPShock and
	/// ShieldOn return early while debuffState is not None.
	/// </summary>
	public enum BuffState {None = 0, UnlimitBooster, UnlimitHyper};
	/// <summary>
	/// Set to a shocked state only when ItemManager returns an effect object. Reset to None by
	/// RemoveBlackShock, RemoveEMPShock, OnEMPShockOff and ResetAll.
	/// </summary>
	private DeBuffState debuffState = DeBuffState.None;
	/// <summary>
	/// UnlimitBooster keeps a full normal gauge from scheduling OverHeating and stops the warning,
	/// unless black shock is active. UnlimitHyper stops both the initial and per-second hyper gauge
	/// costs.
	/// </summary>
	private BuffState buffState = BuffState.None;		//기술로 발동되는 BUFF효과
	
	public DeBuffState	DeBuff{get{return debuffState;}}
	/// <summary>
	/// Write-only, so skill code can set the buff but cannot read it back through this property.
	/// </summary>
	public BuffState	Buff{set{buffState = value;}}
	
	// 현재 일반/초광속 주스터 상태
	private BOOSTER_STATE	boosterState = BOOSTER_STATE.BS_IDLE;
	/// <summary>
	/// Main machine: IDLE → NORMAL_ON → NORMAL_OFF → IDLE, or IDLE → HYPER_ON → HYPER_FIRE →
	/// HYPER_OFF → IDLE. The phone swipe handler's "&gt; BS_NORMAL_OFF" test relies on the hyper
	/// states coming after the normal ones in the enum.
	/// </summary>
	public BOOSTER_STATE	BoosterState{get{return boosterState;}}
	/// <summary>
	/// Sub-state: NotReady or Ready while idle or using the normal booster, then Charge → Start →
	/// Burn during HYPER_FIRE. Set back to None when HYPER_OFF completes or on ResetBooster.
	/// </summary>
	private HyperBoosterState hyperBoosterState = HyperBoosterState.None;
	public HyperBoosterState HyperBoosterState{get{return hyperBoosterState; }}	
	
	//현재의 일반부스터 상태
	private NormalBoosterState normalBoosterState = NormalBoosterState.Idle;

	//현재 일반부스터 게이지
	private float normalBoosterGage = 0;
	/// <summary>
	/// Heat gauge, 0 to maxNormalBoosterGage. It rises while the normal booster heats and falls
	/// while idle. Reaching the maximum schedules OverHeating.
	/// </summary>
	public float NormalBoosterGage{get{return normalBoosterGage;}}
	
	//일반부스터 증가량
	public float normalBoosterGageInc = 10;
	//일반부스터 감소량
	public float normalBoosterGageDec = 10;
	
	//일반부스터 가속래이트
	public float normalMaxAcceleration = 400;
	//일반부스터 모터 토크
	public float normalMaxMotorSpeed = 180;
	//일반부스터 최대속도
	public float normalMaxLimitSpeed = 180;
	//일반부스터 최대 RPM
	public float normalMaxRPM = 5500;
	
	//일반부스터 최대 량
	private float maxNormalBoosterGage = 100.0f;
	/// <summary>
	/// Start forces this back to 100, so a value set before Start is overwritten.
	/// </summary>
	public float MaxNormalBoosterGage{get{return maxNormalBoosterGage;} set{maxNormalBoosterGage = value; }}

	//일반부스터 최대 초과해서 떨어지는 시간
	private float overHeatingTime = 1.0f;
	/// <summary>
	/// Delay in seconds between the gauge reaching its maximum and the OverHeating check.
	/// </summary>
	public float OverHeatingTime{get{return overHeatingTime;} set{overHeatingTime = value; }}

	//초광속부스터의 초기 감소
	public float hyperBoosterInitDec = 10;
	
	//초광속부스터 감소량
	public float hyperBoosterGageDec = 10;
	
	//초광속부스터 증가량
	public float hyperBoosterGageIncOnLand = 10;
	//초광속부스터 증가량
	public float hyperBoosterGageIncOnDrift = 10;
	
	//초광속 부스터 최소 사용 량
	public float minimumHyperGage = 90;
	
	//현재 초광속부스터 게이지
	private float hyperBoosterGage = 0;
	/// <summary>
	/// Kept between 0 and maxHyperBoosterGage by AddHyperBoosterGage and the FIRE drain. Starting
	/// the hyper booster needs at least minimumHyperGage.
	/// </summary>
	public float HyperBoosterGage{get{return hyperBoosterGage;}}
	
	//초광속 부스터 최대량
	private float maxHyperBoosterGage = 100;
	public float MaxHyperBoosterGage{get{return maxHyperBoosterGage;}}
			
	//초광속부스터 가속래이트
	public float hyperMaxAcceleration = 400;
	//초광속부스터 모터 토크
	public float hyperMaxMotorSpeed = 180;
	//초광속부스터 최대속도
	public float hyperMaxLimitSpeed = 180;
	//초광속부스터 최대 RPM
	public float hyperMaxRPM = 5500;
	
	//초광속 부스터가 켜지고 나오기까지 시간
	public float hyperChargeTime = 1;
	
	//추가 제한 속도
	private float addLimitSpeed = 0;
	//스킬 일반부스터 체크 제한 속도
	private float normalAddLimitSpeed = 0;
	
	//기술에 의해 일반 부스터 감소치 추가
	private float normalBoosterGageExtraDec = 0;
	
	// 기술에 의해 빠른시간 내 식음
	private bool fastCooling = false;
	
	//기술에 의한 초광속 부스터 감소치 경감
	private float hyperBoosterGageReduceDec = 0;
	
	//기술에 의한 초기 초광속 부스터 게이지 추가
	private float hyperBoosterGageExtraAdd = 0;
	
	/// <summary>
	/// Added back to the hyper gauge, for the player car only, each time HYPER_OFF finishes and the
	/// state returns to IDLE.
	/// </summary>
	public float HyperBoosterGageExtraAdd{set{hyperBoosterGageExtraAdd = value;}}
			
	//초광속부스터 키
	private KeyCode hyperBoosterKeyCode = KeyCode.RightShift;
	//일반부스터 키
	private KeyCode normalBoosterKeyCode = KeyCode.Z;
	
	/// <summary>
	/// Set when OverHeating is scheduled, so a gauge held at maximum queues only one Invoke until
	/// the callback runs or ResetAll cancels it.
	/// </summary>
	private bool startOverHeating = false;
	
	//초광속부스터 동작 중
	private bool hyperBoosterOn = false;
	//일반부스터 동작 중
	private bool normalBoosterOn = false;
		
	/// <summary>
	/// The three timestamps use Time.timeSinceLevelLoad; 0 means the phase is not running.
	/// </summary>
	private float startHyperOn = 0;
	private float startHyperOff = 0;
	private float startCharge = 0;
	
	private ItemManager	itemManager = null;
	
	private TrafficMarkGUI trafficMarkGUI = null;
	
	//f기술로 인해 감소치가 반영된 마찰력값
	private float frictionReduce = 0;
	
	private float normalFrictionReduce = 0;	
	private float hyperFrictionReduce = 0;
	
	//조작 영역
	private Rect hyperBoosterRect;
	/// <summary>
	/// Rank index to chase, or -1 for none. While it is 0 or more, holding the normal booster does
	/// not heat the gauge. It is cleared once the player reaches that rank.
	/// </summary>
	private int targetRank = -1;
	
	/// <summary>
	/// Rank-skill timers use the same convention: 0 means not running.
	/// </summary>
	private double startTheLast = 0;
	private double startLoser = 0;
	private double startSlump = 0;
	private int lastRank = -1;
	
	/// <summary>
	/// Time of the last passive hyper refill, so the refill in UpdateBoosterState runs at most once
	/// per second.
	/// </summary>
	private float fillHyperBoosterGage = 0;
	
	/// <summary>
	/// One-shot skill timers: 0 is armed, a positive value is a pending start time, and -1 means
	/// already fired until something resets it to 0.
	/// </summary>
	private double endHyperBooster = 0;
	private double endNormalBooster = 0;
	private double startNormalBooster = 0;
	
	/// <summary>
	/// Collision cooldowns. The wall timer is cleared by Update after 3 s; the player timer is
	/// cleared by CheckBumpToPlayer after 5 s.
	/// </summary>
	private double startBumpToWall = 0;
	private double startBumpToPlayer = 0;
		
	SkillFunc skillFunc = null;
	
	BlackShock						blackShock = null;
	Shield							shield = null;
	EMPShock						empShock = null;
	/// <summary>
	/// True for 1 s after a shield absorbs a debuff. PickUpItem skips ApplyItem while it is set.
	/// </summary>
	private bool					invincible = false;
    
    /// <summary>
    /// Swipe start for the phone normal booster. Vector2.zero means no gesture is being tracked, so
    /// a swipe starting exactly at (0,0) is ignored.
    /// </summary>
    private Vector2                 startNormalPoint = Vector2.zero;
    private float                   startNormalPointTime = 0;

    /// <summary>
    /// Start calls base.Start first so scriptDummy is set before the cast, then puts every booster,
    /// buff and timer field back to its idle value.
    /// </summary>
    protected override void Start()
	{
		base.Start();
		scriptBODummy = scriptDummy as BODummyCar;
		
		addLimitSpeed = 0;
		
		// Undoes any earlier ReduceRespawnTime call.
		curRespawnTime = respawnTime;
		targetRank = -1;
		maxNormalBoosterGage = 100f;
		maxHyperBoosterGage = 100f;		
		
		startOverHeating = false;
		
		boosterState = BOOSTER_STATE.BS_IDLE;					/* 아이템 초기 셋팅 */
		normalBoosterState = NormalBoosterState.Idle;
		
		normalBoosterGageExtraDec = 0;
		fastCooling = false;
		hyperBoosterGageReduceDec = 0;
		hyperBoosterGageExtraAdd = 0;
		
		normalAddLimitSpeed = 0;
		
		startNormalBooster = 0;
		endNormalBooster = 0;
		endHyperBooster = 0;
		
		startBumpToPlayer = 0;
		startBumpToWall = 0;
		
		frictionReduce = 0;
		normalFrictionReduce = 0;		
		hyperFrictionReduce = 0;
		invincible = false;
		
		// Found by object name. Every item method returns early if it is not found, so items do
		// nothing in a scene without it.
		GameObject obj = GameObject.Find("ItemManager");
		if (obj != null)
		{
			itemManager = obj.GetComponent(typeof(ItemManager)) as ItemManager;
		}
		
        // Looked up by type name string. It may be null; each use checks for that.
        trafficMarkGUI = GetComponent("TrafficMarkGUI") as TrafficMarkGUI;

        // Created once and bound to this car so skill code can call the public tuning methods
        // below.
        if (skillFunc == null)
        {
            skillFunc = new SkillFunc();
            if (skillFunc != null)
            {
                skillFunc.BindCar(this);
            }
        }
    }
	
	/// <summary>
	/// Only the player car registers booster input handlers. The editor uses keyboard handlers;
	/// other platforms use touch handlers.
	/// </summary>
	public override void SetHandleOption(Handle_Type eHandleType, float sense)
	{
		if (carType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}
		
		base.SetHandleOption(eHandleType, sense);

        if (Application.isEditor)
        {
            listInput.Add(new UpdateInput(UpdateWindowHyperBoosterInput));
            listInput.Add(new UpdateInput(UpdateWindowNormalBoosterInput));

            // AType and CType share X for hyper. BType uses RightShift. Normal is always Z.
            switch (handleType)
            {
                case Handle_Type.AType:
                    hyperBoosterKeyCode = KeyCode.X;
                    normalBoosterKeyCode = KeyCode.Z;
                    break;
                case Handle_Type.BType:
                    hyperBoosterKeyCode = KeyCode.RightShift;
                    normalBoosterKeyCode = KeyCode.Z;
                    break;
                case Handle_Type.CType:
                    hyperBoosterKeyCode = KeyCode.X;
                    normalBoosterKeyCode = KeyCode.Z;
                    break;
            }

        }
        else
        {
            listInput.Add(new UpdateInput(UpdatePhoneHyperBoosterInput));
            listInput.Add(new UpdateInput(UpdatePhoneNormalBoosterInput));
        }

    }
	
	/// <summary>
	/// Picks the cap from limitSpeed when positive, else curMaxLimitSpeed, then adds the skill
	/// bonus for the current booster state. Example: cap 50, addLimitSpeed 10 (from
	/// AddLimitSpeed(36, t)), state IDLE gives a motorSpeed cap of 60. Reverse speed is capped at
	/// -20 whatever the bonus.
	/// </summary>
	protected override void UpdateLimitSpeed()
	{
		float curLimitSpeed = curMaxLimitSpeed;
		if (limitSpeed > 0)
		{
			curLimitSpeed = limitSpeed;
		}
				
		//초과함 수 없다.
		if (motorSpeed > 0)
		{
			//주스터 상태에 따른 속도 제한치 추가
			switch (boosterState)
			{
				case BOOSTER_STATE.BS_NORMAL_ON:
					curLimitSpeed += normalAddLimitSpeed;
					break;
				default:
					curLimitSpeed += addLimitSpeed;
					break;
			};
			
			if (motorSpeed > curLimitSpeed)
			{
				motorSpeed = curLimitSpeed;
			}
		}
		else if (motorSpeed < 0)
		{
			if (motorSpeed < -20)
			{
				motorSpeed = -20;
			}
		}
	}
				
	/// <summary>
	/// Returns true whenever the point lies inside the hyper button rect, in any phase, and false
	/// otherwise. Only a Began touch changes the flags.
	/// </summary>
	bool UpdatePhoneHyperBoosterInput(Touch touch, Vector2 point)
	{
		if (hyperBoosterRect.Contains(point))
		{
			if (touch.phase == TouchPhase.Began)
			{
				switch (boosterState)
				{
					case BOOSTER_STATE.BS_IDLE:
					case BOOSTER_STATE.BS_NORMAL_ON:
					case BOOSTER_STATE.BS_NORMAL_OFF:
						// The hyper request is armed only when the gauge check has marked it
						// Ready. GetBoosterKeyState turns the flag into key 2.
						if (hyperBoosterState == HyperBoosterState.Ready)
						{
							hyperBoosterOn = true;
							normalBoosterOn = false;
						}	
						break;
					case BOOSTER_STATE.BS_HYPER_ON:
						break;
					// A tap during HYPER_FIRE or HYPER_OFF clears the request. Key 0 during FIRE
					// then calls TurnOffHyperBooster.
					default:
						hyperBoosterOn = false;
						normalBoosterOn = false;
						break;
				}
			}

			return true;
		}
		return false;
	}
	
    /// <summary>
    /// Vertical swipe gesture. If startY − endY &gt; 20 the normal booster turns on; if endY −
    /// startY &gt; 20 it turns off. Returns true only when a tracked gesture ends.
    /// </summary>
    bool UpdatePhoneNormalBoosterInput(Touch touch, Vector2 point)
	{
        // During the hyper states, gestures are ignored and any tracked start is dropped.
        if (boosterState > BOOSTER_STATE.BS_NORMAL_OFF)
        {
            startNormalPoint = Vector2.zero;
            return false;
        }

        switch (touch.phase)
        {
            case TouchPhase.Began:
                {
                    startNormalPoint = point;
                    startNormalPointTime = Time.timeSinceLevelLoad;
                }
                return false;
            case TouchPhase.Stationary:
            case TouchPhase.Moved:
                {
                    // A finger held for over 0.2 s within 10 units of its start is treated as a
                    // press, not a swipe, and tracking is dropped.
                    if(Time.timeSinceLevelLoad - startNormalPointTime > 0.2f &&
                        startNormalPoint != Vector2.zero)
                    {
                        if (Mathf.Abs((startNormalPoint - point).magnitude) < 10)
                        {
                            startNormalPoint = Vector2.zero;
                        }
                    }
                }
                return false;
            case TouchPhase.Ended:
                {
                    if (startNormalPoint != Vector2.zero)
                    {
                        if (startNormalPoint.y - point.y > 20)
                        {
                            normalBoosterOn = true;
                        }
                        else if (point.y - startNormalPoint.y > 20)
                        {
                            normalBoosterOn = false;
                        }

                        startNormalPoint = Vector2.zero;
                        startNormalPointTime = 0;
                        return true;
                    }
                }
                return false;
            default:
                startNormalPoint = Vector2.zero;
                startNormalPointTime = 0;
                return false;
        }
	}
	
	/// <summary>
	/// Keyboard hyper toggle on key release. The touch and point arguments are unused. It returns
	/// false every time.
	/// </summary>
	bool UpdateWindowHyperBoosterInput(Touch touch, Vector2 point)
	{
		if (Input.GetKeyUp(hyperBoosterKeyCode))
		{
			switch (boosterState)
			{
				case BOOSTER_STATE.BS_IDLE:
				case BOOSTER_STATE.BS_NORMAL_ON:
				case BOOSTER_STATE.BS_NORMAL_OFF:
					if (hyperBoosterState == HyperBoosterState.Ready)
					{
						hyperBoosterOn = true;
						normalBoosterOn = false;
					}	
					break;
				case BOOSTER_STATE.BS_HYPER_ON:
					break;
				// Releasing during FIRE clears the request. The resulting key 0 turns the hyper
				// booster off on the next update.
				case BOOSTER_STATE.BS_HYPER_FIRE:
					hyperBoosterOn = false;
					break;
				case BOOSTER_STATE.BS_HYPER_OFF:
					break;
			}
		}
		return false;
	}
	
    /// <summary>
    /// Toggles the normal booster on key release: on from IDLE, off from the normal states. It
    /// ignores the key during hyper states.
    /// </summary>
    bool UpdateWindowNormalBoosterInput(Touch touch, Vector2 point)
	{
        if (Input.GetKeyUp(normalBoosterKeyCode))
		{
			switch (boosterState)
			{
				case BOOSTER_STATE.BS_IDLE:
					normalBoosterOn = true;
					break;
				case BOOSTER_STATE.BS_NORMAL_ON:
				case BOOSTER_STATE.BS_NORMAL_OFF:
					normalBoosterOn = false;
					break;
				case BOOSTER_STATE.BS_HYPER_ON:
				case BOOSTER_STATE.BS_HYPER_FIRE:
				case BOOSTER_STATE.BS_HYPER_OFF:
					break;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// The rect is stored only once pGUI exists. Until then the phone hyper handler matches
	/// nothing.
	/// </summary>
	public void SetHyperButtonRect( Rect hyper)
	{
		if (pGUI != null)
		{
			hyperBoosterRect = new Rect(hyper);					
		}
	}
	
	/// <summary>
	/// The player car reads its key from input flags, or from AI_Mng in AI test mode. AI cars
	/// always use AI_Mng. Other car types keep key 0 and rely on RPCs and timers.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		int boosterKey = 0;
		switch (carType)
		{
			case CAR_TYPE.CT_PLAYERCAR:
				if(AI_Mng.m_bAITestMode)
				{
					boosterKey = AI_Mng.GetBoosterKey(GetSlotIndex());
				}
				else
				{
					boosterKey = GetBoosterKeyState();
				}				
				break;
			case CAR_TYPE.CT_AICAR:
				boosterKey = AI_Mng.GetBoosterKey(GetSlotIndex());
				break;
		};
		
		// Ends the wall-bump cooldown 3 s after the first hit, so a later wall hit can cost a life
		// again.
		if (startBumpToWall > 0 && (Time.timeSinceLevelLoad - startBumpToWall > 3))
		{
			startBumpToWall = 0;
		}
		
		UpdateBoosterState(boosterKey);
		
		if (carType == CAR_TYPE.CT_PLAYERCAR)
		{
			//일반부스터 상태일때 경고
			bool warn = false;
			if (entityState == Entity_State.ACTIVE && boosterState == BOOSTER_STATE.BS_NORMAL_ON)
			{
				// The warning shows during the normal booster unless the UnlimitBooster buff is
				// active. Black shock overrides the buff.
				if (buffState != BuffState.UnlimitBooster || debuffState == DeBuffState.BlackShocked)
				{
					warn = true;
				}
				if (!ClientMain.IsPauseClient())
				{
					scriptBODummy.LoopNormalBoosterSound();
				}
			}
			// Called every frame, so the warning clears as soon as the normal booster stops.
			scriptBODummy.WarnNormalBooster(warn, normalBoosterGage);
			
			CheckRankSkill();
			
			if (HurryUp() == true && trafficMarkGUI != null)
			{
				trafficMarkGUI.SetWarnHurryup();
			}
		}

        UpdateMiniMap();
    }
	
	/// <summary>
	/// While EMP-shocked, refreshes stopCheckTime every frame and reports false, so the hurry-up
	/// warning is not raised.
	/// </summary>
	protected override bool HurryUp()
	{
		if (debuffState == DeBuffState.EMPShocked)
		{
			stopCheckTime = Time.timeSinceLevelLoad;
			return false;
		}

		return base.HurryUp();
	}
	
	void CheckRankSkill()
	{
		if (carType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}
		
		if (gamePlayer == null)
		{
			return;
		}
		if (gamePlayer.m_eUserState != USER_STATE.STATE_PLAY)
		{
			return;
		}

		// Rank skills are checked only once CurLapCount is above zero and the player is in the
		// play state.
		if (CurLapCount > 0)
		{
			CheckSlump();
			CheckLast();
		}
	}
	
	/// <summary>
	/// Ranks count from 0, so the last place is GetPlayerCount() − 1. Both timers start on reaching
	/// last place and clear on leaving it.
	/// </summary>
	void CheckLast()
	{	
		if (gamePlayer == null)
		{
			return;
		}
		
		if (gamePlayer.CurRank < Util.GetPlayerCount() - 1)
		{
			startTheLast = 0;
			startLoser = 0;
			return;
		}
		else if (gamePlayer.CurRank == Util.GetPlayerCount() - 1)
		{
			if (startTheLast == 0)
			{
				startTheLast = Time.timeSinceLevelLoad;
			}
			if (startLoser == 0)
			{
				startLoser = Time.timeSinceLevelLoad;
			}
		}
		
		// Example: last from t=100. TheLast fires after t=115 and Loser after t=120. Each timer
		// then restarts on the next frame while the car is still last.
		if (Time.timeSinceLevelLoad - startTheLast > 15)
		{
			UseSkill(SKILL_EVENT.TheLast);
			startTheLast = 0;
		}
		if (Time.timeSinceLevelLoad - startLoser > 20)
		{
			UseSkill(SKILL_EVENT.Loser);
			startLoser = 0;
		}
	}
	
	 /// <summary>
	 /// Fires Slump after the same non-first rank is held for over 10 s. A rank change restarts the
	 /// timer; first place clears it.
	 /// </summary>
	 void CheckSlump()
	{
		if (gamePlayer == null)
		{
			return;
		}
		if (gamePlayer.CurRank == 0)
		{
			lastRank = -1;
			startSlump = 0;			
			return;
		}
		
		if (lastRank != gamePlayer.CurRank)
		{
			lastRank = gamePlayer.CurRank;
			startSlump = Time.timeSinceLevelLoad;
		}
		
		if (Time.timeSinceLevelLoad - startSlump > 10)
		{
			UseSkill(SKILL_EVENT.Slump);
			// Setting lastRank to -1 makes the next call restart the timer, so Slump repeats every
			// 10 s while the rank stays the same.
			lastRank = -1;
			startSlump = 0;
		}
	}
	
	/// <summary>
	/// F3 fills the hyper gauge at once.
	/// </summary>
	protected override void UseCheat()
	{
		bool useCheat = Input.GetKeyUp(KeyCode.F3);
		if (useCheat == true)
		{
			hyperBoosterGage = maxHyperBoosterGage;
		}
	}

	/// <summary>
	/// With no forward throttle, the boosters still drive the car: 0.3 during the normal booster
	/// and full input during hyper fire.
	/// </summary>
	protected override float GetMotorInput()
	{
		float motorInput = base.GetMotorInput();
		if (motorInput <= 0)
		{
			switch (boosterState)
			{
			case BOOSTER_STATE.BS_NORMAL_ON:
				motorInput = 0.3f;
				break;
			case BOOSTER_STATE.BS_HYPER_FIRE:
				motorInput = 1f;
				break;
			}
		}

		return motorInput;
	}

	/// <summary>
	/// Only active or respawning cars produce a key. Normal gives 1. A hyper request gives 2,
	/// except during normal states, where it gives 0.
	/// </summary>
	int GetBoosterKeyState()
	{
		int key = 0;
		if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
        {
			if (normalBoosterOn == true)
			{
				key = 1;
			}
			else
			{
				key = 0;
			}
			
			if(hyperBoosterOn == true)
			{
				switch (boosterState)
				{
				// Trace: hyper pressed while the normal booster is on. Key 0 turns the normal
				// booster off (NORMAL_OFF). The next frame returns to IDLE. A later frame then
				// receives key 2 and starts the hyper booster if the gauge is at least
				// minimumHyperGage.
				case BOOSTER_STATE.BS_NORMAL_ON:
				case BOOSTER_STATE.BS_NORMAL_OFF:
					key = 0;
					break;
				default:
					key = 2;
					break;
				}
			}
		}
		return key;
	}
	
	/// <summary>
	/// Advances the booster state by one frame for the given key. It then applies debuff heating or
	/// idle cooling to the normal gauge. Gauge changes happen only on the local player.
	/// </summary>
	void UpdateBoosterState(int boosterkey)
	{
		switch(boosterState)
		{
		case BOOSTER_STATE.BS_IDLE:
		case BOOSTER_STATE.BS_NORMAL_ON:
		case BOOSTER_STATE.BS_NORMAL_OFF:
				if (entityState == Entity_State.ACTIVE || entityState == Entity_State.RESPAWN)
				{
					// Passive refill: 1.8 per second outside hyper states. Example: 0 to the
					// default minimum of 90 takes 50 s with no pickups.
					if (Time.timeSinceLevelLoad - fillHyperBoosterGage > 1.0f)
					{
						AddHyperBoosterGage(1.8f);
						fillHyperBoosterGage = Time.timeSinceLevelLoad;
					}
				}
			break;
		}
		
		switch (boosterState)
		{
			case BOOSTER_STATE.BS_IDLE:
				if (IsLocalPlayer == true)
				{
					CheckHyperBoosterReady();	
					
					switch (boosterkey)
					{
						case 1:
							TurnOnNormalBooster();
							break;
						case 2:
							if (hyperBoosterGage >= minimumHyperGage)
							{
								TurnOnHyperBooster();
							}
							break;
					}
				}
				break;
			case BOOSTER_STATE.BS_NORMAL_ON:
				if (IsLocalPlayer == true)
				{
					CheckHyperBoosterReady();	
					
					switch (boosterkey)
					{
						case 0:
							TurnOffNormalBooster();
							break;
						case 1:
							// Heating stops during DelayHeatUp or while chasing a target rank.
							// Example: with increase 10 per second, an empty gauge reaches 100 in
							// 10 s, and OverHeating follows overHeatingTime later.
							if (normalBoosterState == NormalBoosterState.HeatUp && targetRank < 0)
							{
								normalBoosterGage += normalBoosterGageInc * Time.deltaTime;							
								CheckStartNormalBooster();
							}

							if (normalBoosterGage >= maxNormalBoosterGage)
							{
								if (buffState != BuffState.UnlimitBooster && startOverHeating == false)
								{
									Invoke("OverHeating", overHeatingTime);
									startOverHeating = true;									
								}
								
								normalBoosterGage = maxNormalBoosterGage;
							}	
							break;
					}
				}
				break;
			// Lasts one frame: clears the normal booster's per-use timers and extra cooling, then
			// returns to IDLE.
			case BOOSTER_STATE.BS_NORMAL_OFF:
				startOverHeating = false;
				startNormalBooster = 0;
				endNormalBooster = 0;
				normalBoosterGageExtraDec = 0;
				normalBoosterState = NormalBoosterState.Idle;
				boosterState = BOOSTER_STATE.BS_IDLE;
				break;
				
			// The car waits in HYPER_ON for the dummy's HyperBoosterOnTime. Releasing the key
			// before then does nothing until the time has passed. After it passes, key 0 turns the
			// booster off, and key 2 pays hyperBoosterInitDec and enters FIRE.
			case BOOSTER_STATE.BS_HYPER_ON:
				if (startHyperOn > 0)
				{
					//단일 모드
					if (IsLocalPlayer == true)
					{
						switch (boosterkey)
						{
							case 0:
								if (Time.timeSinceLevelLoad - startHyperOn > scriptBODummy.HyperBoosterOnTime)
								{
									TurnOffHyperBooster();
								}
								break;
							case 2:
								if (Time.timeSinceLevelLoad - startHyperOn > scriptBODummy.HyperBoosterOnTime)
								{
									if (buffState != BuffState.UnlimitHyper)
									{
										hyperBoosterGage -= hyperBoosterInitDec;
									}
									endHyperBooster = 0;
									boosterState = BOOSTER_STATE.BS_HYPER_FIRE;
									hyperBoosterState = HyperBoosterState.Charge;
									
								}
								break;
						}
					}
					//멀티 모드
					else if (carType == CAR_TYPE.CT_NETCAR)
					{
						// Remote cars move to FIRE on the timer alone, with no gauge cost, because
						// gauges belong to the owning client.
						if (Time.timeSinceLevelLoad - startHyperOn > scriptBODummy.HyperBoosterOnTime)
						{
							startHyperOn = 0;
							boosterState = BOOSTER_STATE.BS_HYPER_FIRE;
							hyperBoosterState = HyperBoosterState.Charge;
						}
					}
				}
				break;
			case BOOSTER_STATE.BS_HYPER_FIRE:
				if (IsLocalPlayer == true)
				{
					switch (boosterkey)
					{
						case 0:
							TurnOffHyperBooster();
							break;
						case 2:							
							if (buffState != BuffState.UnlimitHyper)
							{
								// Per-second drain, reduced by skills. Example: decrease 10 with a
								// reduction of 4 drains 6 per second. ReduceHyperBoosterDec keeps
								// the reduction below the decrease, so the drain stays positive.
								hyperBoosterGage -= (hyperBoosterGageDec - hyperBoosterGageReduceDec) * Time.deltaTime;
							}
							// An empty gauge ends the burn. Otherwise the charge sequence advances
							// and the EndHyperBooster timer is checked.
							if(hyperBoosterGage < 0)
							{
								hyperBoosterGage = 0;
								TurnOffHyperBooster();
							}
							else
							{
								ProcessHyperBooster();
								CheckEndHyperBooster();
							}
							break;
					}
				}
				//멀티 모드에서 다른 사람 캐릭터 처리
				else if (carType == CAR_TYPE.CT_NETCAR)
				{
					ProcessHyperBooster();
				}
				break;
			case BOOSTER_STATE.BS_HYPER_OFF:
				// After the dummy's off time, the hyper sub-state and skill reduction are cleared
				// and the state returns to IDLE.
				if (startHyperOff > 0 && (Time.timeSinceLevelLoad - startHyperOff) > scriptBODummy.HyperBoosterOffTime)
				{
					scriptBODummy.ResetHyperBooster();
					
					startHyperOff = 0;
					endHyperBooster = 0;
					hyperBoosterState = HyperBoosterState.None;
					hyperBoosterGageReduceDec = 0;

					if (carType == CAR_TYPE.CT_PLAYERCAR)
					{
						AddHyperBoosterGage(hyperBoosterGageExtraAdd);
					}

					boosterState = BOOSTER_STATE.BS_IDLE;
				}
				break;
		};
		
		if (IsLocalPlayer == true)
		{
			switch (debuffState)
			{
				// Black shock heats the gauge whatever the key: 10 times the rate below 90, then
				// the normal rate. Example: with increase 10, it heats at 100 per second up to 90,
				// then at 10 per second. The overheat it schedules ignores the UnlimitBooster
				// buff.
				case DeBuffState.BlackShocked:
					if (normalBoosterGage < 90)
					{
						normalBoosterGage += normalBoosterGageInc * 10 * Time.deltaTime;
					}
					else
					{
						normalBoosterGage += normalBoosterGageInc * Time.deltaTime;
					}
						
					if (normalBoosterGage >= maxNormalBoosterGage)
					{
						if (startOverHeating == false)
						{
							Invoke("OverHeating", overHeatingTime);
							startOverHeating = true;									
						}
						
						normalBoosterGage = maxNormalBoosterGage;
					}	
					break;
				default:
					switch (normalBoosterState)
					{
						case NormalBoosterState.Idle:
							// Ice cube cooling runs at a flat 40 per second and replaces normal
							// cooling until the gauge is empty.
							if (fastCooling)
							{
								normalBoosterGage -= 40 * Time.deltaTime;
							}
							else
							{
								float dec = (normalBoosterGageDec + normalBoosterGageExtraDec) * Time.deltaTime;
								// A hot gauge cools 1.5 times faster. Example: decrease 10 with no
								// extra at gauge 80 gives 15 per second.
								if (normalBoosterGage >= 70)
								{
									dec *= 1.5f;
								}

								normalBoosterGage -= dec;
							}
							
							CheckEndNormalBooster();
							
							// An empty gauge clears the extra cooling and fastCooling and re-arms
							// the EndNormalBooster skill.
							if (normalBoosterGage <= 0f)
							{
								normalBoosterGage = 0;
								normalBoosterGageExtraDec = 0;
								endNormalBooster = 0;
								fastCooling = false;
							}
							break;
						// While heating or delayed, only ice-cube cooling lowers the gauge.
						case NormalBoosterState.HeatUp:
						case NormalBoosterState.DelayHeatUp:
							if (fastCooling)
							{
								normalBoosterGage -= 40 * Time.deltaTime;
								
								if (normalBoosterGage <= 0f)
								{
									normalBoosterGage = 0;
									normalBoosterGageExtraDec = 0;
									fastCooling = false;
								}
							}
							break;
					}		
					break;			
			}
			
			if (gamePlayer != null)
			{
				// Reaching the chased rank ends the pursuit, so heating resumes.
				if (targetRank >= 0 && targetRank == gamePlayer.CurRank)
				{
					targetRank = -1;
				}
			}
		}
	}
	
	/// <summary>
	/// Once the gauge drops below 50 during a burn, EndHyperBooster fires after more than 1 s. The
	/// -1 marker stops repeats until Charge or HYPER_OFF sets the timer back to 0.
	/// </summary>
	void CheckEndHyperBooster()
	{
		if (CarType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}
		
		if (endHyperBooster == 0)
		{
			if (hyperBoosterGage < 50)
			{
				endHyperBooster = Time.timeSinceLevelLoad;
			}
		}
		else if(endHyperBooster > 0 && (Time.timeSinceLevelLoad - endHyperBooster) > 1)
		{
			UseSkill(SKILL_EVENT.EndHyperBooster);
			endHyperBooster = -1;
		}
	}
	
	/// <summary>
	/// Charge lasts one frame and starts the dummy's charge effect. Start waits hyperChargeTime,
	/// then switches the motor to hyper values on the local car. Burn refreshes the burn effect
	/// each frame.
	/// </summary>
	void ProcessHyperBooster()
	{
		switch (hyperBoosterState)
		{
			case HyperBoosterState.Charge:				
					scriptBODummy.ChargeHyperBooster();
					startCharge = Time.timeSinceLevelLoad;
					endHyperBooster = 0;
					hyperBoosterState = HyperBoosterState.Start;
				break;
			case HyperBoosterState.Start:
				if (Time.timeSinceLevelLoad - startCharge > hyperChargeTime)
				{
					startCharge = 0;
					scriptBODummy.StartHyperBooster();
					hyperBoosterState = HyperBoosterState.Burn;

					if (IsLocalPlayer == true)
					{
						SetCarMotor(hyperMaxAcceleration, hyperMaxMotorSpeed, hyperMaxLimitSpeed, hyperMaxRPM);
					}
					
				}
				break;
			case HyperBoosterState.Burn:
				scriptBODummy.BurnHyperBooster();
				break;
		}
	}
	
	/// <summary>
	/// The Ready and NotReady helpers notify the dummy only on a change, so calling this every
	/// frame is cheap.
	/// </summary>
	void CheckHyperBoosterReady()
	{
		if (hyperBoosterGage < minimumHyperGage)
		{
			NotReadyHyperBooster();
		}
		else
		{
			ReadyHyperBooster();
		}
	}

	/// <summary>
	/// Runs overHeatingTime after the gauge reached its maximum. It does nothing if the car is dead
	/// or stopped, or if the gauge has cooled below the maximum by then.
	/// </summary>
	void OverHeating()
	{
		startOverHeating = false;
		
		if (entityState == Entity_State.DEAD || entityState == Entity_State.STOP)
		{
			return;
		}
		
		if (normalBoosterGage < maxNormalBoosterGage)
		{
			return;
		}
		
		Vector3 currPos = carTransform.position;
        Vector3 deadVector = Vector3.down;
		// Layer mask with only layer 10 set. The ray goes 7 units straight down from the car.
		int ignoreRaycastLayer = 1 << 10;
        RaycastHit hit;
		Physics.Raycast(currPos, deadVector, out hit, 7.0f, ignoreRaycastLayer);
		
		// Over a deadzone, the car is handled by TouchDeadZone instead of losing a life and
		// exploding.
		if (hit.collider != null && hit.collider.tag == "deadzone")
        {
			TouchDeadZone(hit.collider.transform);
            return;
        }
		if (gamePlayer != null)
		{
			gamePlayer.NumLife--;
		}
		Explosion(true);
	}
	
	/// <summary>
	/// Cancels every pending Invoke except RestoreNormalBoosterState, and drops shield, shocks and
	/// flags. The gauges and BOOSTER_STATE are not touched here; ResetBooster handles them.
	/// </summary>
	void ResetAll()
	{
		normalBoosterState = NormalBoosterState.Idle;
		hyperBoosterOn = false;
		normalBoosterOn = false;
		startOverHeating = false;
		CancelInvoke("OverHeating");
		
		addLimitSpeed = 0;
		CancelInvoke("RestoreAddLimitSpeed");
		
		normalAddLimitSpeed = 0;
		CancelInvoke("RestoreNormalAddLimitSpeed");
		
		startNormalBooster = 0;
		endNormalBooster = 0;
		endHyperBooster = 0;
		startBumpToPlayer = 0;
		startBumpToWall = 0;
		
		fastCooling = false;
		normalBoosterGageExtraDec = 0;
		
		hyperBoosterGageReduceDec = 0;
		
		CancelInvoke("RestoreHyperBoosterGageReduceDec");
		CancelInvoke("NoInvincible");
		invincible = false;

		if (shield != null)
		{
			shield.DestroyShield();
			shield = null;
		}

		RemoveBlackShock();
		RemoveEMPShock();
		
		debuffState = DeBuffState.None;
	}
	
	protected override void Explosion(bool applyexplosionforce)
	{
		// The base explosion runs first, then the reset, then the Explosion skill event for the
		// player car.
		base.Explosion(applyexplosionforce);
		ResetAll();
        if (CarType == CAR_TYPE.CT_PLAYERCAR)
        {
            UseSkill(SKILL_EVENT.Explosion);
        }
	}

	/// <summary>
	/// Called while idle cooling. It arms once the gauge is above 20 and fires EndNormalBooster
	/// after more than 1 s, once per cycle.
	/// </summary>
	void CheckEndNormalBooster()
	{
		if (CarType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}

		if (endNormalBooster == 0)
		{
			if (normalBoosterGage > 20)
			{
				endNormalBooster = Time.timeSinceLevelLoad;
			}
		}
		else if(endNormalBooster > 0 && (Time.timeSinceLevelLoad - endNormalBooster) > 1)
		{
			UseSkill(SKILL_EVENT.EndNormalBooster);
			endNormalBooster = -1;
		}
	}

	/// <summary>
	/// Called each heating frame. The first call records the time; after more than 1 s of heating,
	/// StartNormalBooster fires once, marked by -1.
	/// </summary>
	void CheckStartNormalBooster()
	{
		if (CarType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}

		if (startNormalBooster == 0)
		{
			startNormalBooster = Time.timeSinceLevelLoad;
		}
		else if(startNormalBooster > 0 && (Time.timeSinceLevelLoad - startNormalBooster) > 1)
		{
			if (boosterState == BOOSTER_STATE.BS_NORMAL_ON)
			{
				UseSkill(SKILL_EVENT.StartNormalBooster);
				startNormalBooster = -1;
			}
		}
	}
	
	/// <summary>
	/// Does nothing if already on. It clears any pending hyper request and the extra cooling,
	/// starts heating, and switches the local motor to normal-booster values.
	/// </summary>
	void TurnOnNormalBooster()
	{

		if (boosterState != BOOSTER_STATE.BS_NORMAL_ON)
		{
			hyperBoosterOn = false;
			boosterState = BOOSTER_STATE.BS_NORMAL_ON;
			normalBoosterState = NormalBoosterState.HeatUp;
			normalBoosterGageExtraDec = 0;
			
			scriptBODummy.TurnOnNormalBooster();
			if (IsLocalPlayer == true)
			{
				SetCarMotor(normalMaxAcceleration, normalMaxMotorSpeed, normalMaxLimitSpeed, normalMaxRPM);
			}
		}
	}
	
	/// <summary>
	/// Restores the base motor values on the local car. The state then passes through NORMAL_OFF
	/// for one frame.
	/// </summary>
	void TurnOffNormalBooster()
	{
		if (boosterState != BOOSTER_STATE.BS_NORMAL_OFF)
		{
			normalBoosterOn = false;
			boosterState = BOOSTER_STATE.BS_NORMAL_OFF;
			normalBoosterState = NormalBoosterState.Idle;
			
			scriptBODummy.TurnOffNormalBooster();
			if (IsLocalPlayer == true)
			{
				SetCarMotor(maxAcceleration, maxMotorSpeed, maxLimitSpeed, maxRPM);
			}
			
		}
	}
	
	void ReadyHyperBooster()
	{
		if (hyperBoosterState != HyperBoosterState.Ready)
		{
			hyperBoosterState = HyperBoosterState.Ready;
			
			scriptBODummy.ReadyHyperBooster();
		}
	}
	
	void NotReadyHyperBooster()
	{
		if (hyperBoosterState != HyperBoosterState.NotReady)
		{
			hyperBoosterState = HyperBoosterState.NotReady;
			scriptBODummy.NotReadyHyperBooster();
		}
	}
	
	/// <summary>
	/// Only records the start time. The gauge is charged later, when HYPER_ON moves to FIRE.
	/// </summary>
	void TurnOnHyperBooster()
	{
		if (boosterState != BOOSTER_STATE.BS_HYPER_ON)
		{	
			normalBoosterOn = false;
			boosterState = BOOSTER_STATE.BS_HYPER_ON;
			
			startHyperOn = Time.timeSinceLevelLoad;
			
			scriptBODummy.TurnOnHyperBooster();
		}
	}
	
	/// <summary>
	/// Records the start of the off phase, which UpdateBoosterState times with HyperBoosterOffTime,
	/// and restores the base motor values.
	/// </summary>
	void TurnOffHyperBooster()
	{
		if (boosterState != BOOSTER_STATE.BS_HYPER_OFF)
		{
			hyperBoosterOn = false;
			normalBoosterOn = false;
			boosterState = BOOSTER_STATE.BS_HYPER_OFF;
			startHyperOff = Time.timeSinceLevelLoad;
			
			scriptBODummy.TurnOffHyperBooster();

			if (IsLocalPlayer == true)
			{
				SetCarMotor(maxAcceleration, maxMotorSpeed, maxLimitSpeed, maxRPM);
			}
		}
	}

	/// <summary>
	/// Amounts of zero or less are ignored, and only the local player's gauge changes. Example: 95
	/// + 10 is clamped to 100.
	/// </summary>
	public void AddHyperBoosterGage(float gage)
	{
		if (gage <= 0)
		{
			return;
		}

		if (IsLocalPlayer == true)
		{	
			hyperBoosterGage += gage;
			if (hyperBoosterGage > maxHyperBoosterGage)
			{
				hyperBoosterGage = maxHyperBoosterGage;
			}
		}
	}
	
	/// <summary>
	/// ResetAll runs after the base respawn, then ResetBooster. The hyper gauge is kept; only the
	/// normal gauge is zeroed.
	/// </summary>
	public override void ReSpawnCar(Vector3 respawnpoint, Vector3 forward, float push)
	{
		base.ReSpawnCar(respawnpoint, forward, push);
		ResetAll();
		ResetBooster();
	}
	
	/// <summary>
	/// Clears booster timers and the normal gauge, restores the base motor, and returns both
	/// booster machines to their start values. The hyper gauge is left as it is.
	/// </summary>
	public void ResetBooster()
	{		
		startHyperOn = 0;
		startHyperOff = 0;
		startCharge = 0;
		
		normalBoosterGage = 0;
		
		
		if (IsLocalPlayer == true)
		{
			SetCarMotor(maxAcceleration, maxMotorSpeed, maxLimitSpeed, maxRPM);
		}
		
		scriptBODummy.ResetBooster();
		hyperBoosterState = HyperBoosterState.None;
		boosterState = BOOSTER_STATE.BS_IDLE;
		
	}
	
	public override void StopCar()
	{
		// A second stop call is ignored, so the boosters are turned off once.
		if (entityState == Entity_State.STOP)
		{
			return;
		}
		
		base.StopCar();
		
		if (IsLocalPlayer == true)
		{
			switch (boosterState)
			{
				case BOOSTER_STATE.BS_NORMAL_ON:
					TurnOffNormalBooster();
					break;
				case BOOSTER_STATE.BS_HYPER_ON:
				case BOOSTER_STATE.BS_HYPER_FIRE:
					TurnOffHyperBooster();
					break;
			}			
		}
		
		RemoveBlackShock();
		RemoveEMPShock();
	}
	
	/// <summary>
	/// Only the first wall hit costs a life. Update clears the timer 3 s later.
	/// </summary>
	void CheckBumpToWall()
	{
		if (CarType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}
		
		if (startBumpToWall == 0)
		{
			startBumpToWall = Time.timeSinceLevelLoad;
			if (gamePlayer != null)
			{
				gamePlayer.NumLife--;
			}
		}
	}
	
	void CheckBumpToPlayer(Collider other)
	{
		if (CarType != CAR_TYPE.CT_PLAYERCAR)
		{
			return;
		}

		if (startBumpToPlayer == 0)
		{
			Vector3 target = other.transform.position - carTransform.position;
			// Vector3.Angle is unsigned, from 0 to 180, so this accepts a car within 40° of
			// straight ahead.
			float angle = Vector3.Angle(carTransform.forward,  target);
			if (angle > -40 && angle < 40)
			{
				startBumpToPlayer = Time.timeSinceLevelLoad;
				UseSkill(SKILL_EVENT.BumpTo);
			}
		}
		else if (startBumpToPlayer > 0 && (Time.timeSinceLevelLoad - startBumpToPlayer > 5))
		{
			startBumpToPlayer = 0;
		}
	}
	
	/// <summary>
	/// Moves the player car's friction toward 1 by the reduction for the current booster state.
	/// Example: base 0.6 with a reduction of 0.5 gives 0.6 + 0.4×0.5 = 0.8.
	/// </summary>
	public override float GetFriction()
	{		
		float friction = base.GetFriction();
		if (carType == CAR_TYPE.CT_PLAYERCAR)
		{
			switch (boosterState)
			{
			case BOOSTER_STATE.BS_NORMAL_ON:
				return friction = friction + (1 - friction) * normalFrictionReduce;
			case BOOSTER_STATE.BS_HYPER_FIRE:
				return friction = friction + (1 - friction) * hyperFrictionReduce;
			}
			return friction = friction + (1 - friction) * frictionReduce;			
		}		
		return friction;
	}
		
	public override void CarColliderEnter(Collider other, BoxCollider boxcollider)
	{
		// A stopped car ignores collisions, including the base handling.
		if (entityState == Entity_State.STOP)
		{
			return;
		}

		base.CarColliderEnter(other, boxcollider);
		
		switch (other.tag)
		{
		case "wall":
			CheckBumpToWall();
			break;
		case "Player":
			CheckBumpToPlayer(other);
			break;
		}
	}
	
	
	//아이템 체크 함수들
	//pick up 함수를 먼저 필요한 만큼 호근 처리
	public void PickUpItem(ItemType itemtype)
	{
		// For the active player car, TakeCube and BlackCube are first reported to gamePlayer. The
		// item effect is then skipped if a self skill consumed it or the car is invincible.
		if (IsLocalPlayer == true)
		{
			if (entityState == Entity_State.DEAD 
				|| entityState == Entity_State.STOP)
			{
				return;
			}

			if (carType == CAR_TYPE.CT_PLAYERCAR
				&& EntityState == Entity_State.ACTIVE)
            {
				if (gamePlayer != null)
				{				
					switch (itemtype)
					{
					case ItemType.TakeCube:
					case ItemType.BlackCube:
						gamePlayer.PickUpItem(itemtype);
						break;
						
					}
				}
			}
				
			if (IsHappenAndUseSelfSkill(itemtype) == true || invincible == true)
			{	
			}
			else 
			{
				if (IsLocalPlayer == true)
				{			
					ApplyItem((int)itemtype);				
				}
			}
		}
	}
	
	/// <summary>
	/// Also reached through RPC_ApplyItem. ItemManager's pickup handling runs only for the player
	/// car. Each effect then checks for the local player itself.
	/// </summary>
	public void ApplyItem(int itemtype)
	{
		if (itemManager == null)
		{
			return;
		}
		
		ItemType eitem = (ItemType)itemtype;
		
		if (carType == CAR_TYPE.CT_PLAYERCAR)
		{
			itemManager.PickUpItem(eitem, transform);
		}
						
		switch (eitem)
		{
			case ItemType.GreenCube:
				ApplyEnergyCube(10f);
				break;
			case ItemType.IceCube:
				ApplyIceCube();
				break;
			case ItemType.BlackCube:
				if (IsLocalPlayer == true)
				{
					ApplyBlackShock();
				}
				break;
			case ItemType.TakeCube:
				ApplyTakeCube();
				break;
			case ItemType.Shield:
				if (IsLocalPlayer == true)
				{
					ShieldOn();
				}
				break;
			case ItemType.MagneticField:
				if (IsLocalPlayer == true)
				{
					ApplyEMPShock();
				}
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Adds the amount to the hyper gauge and fires GetEnergyCube for the local player.
	/// </summary>
	void ApplyEnergyCube(float gage)
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (IsLocalPlayer == true)
		{
			AddHyperBoosterGage(gage);
				
			UseSkill(SKILL_EVENT.GetEnergyCube);
		}
	}
		
	/// <summary>
	/// Starts fast cooling unless black shock is active, which would otherwise keep heating the
	/// gauge.
	/// </summary>
	void ApplyIceCube()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (IsLocalPlayer == true)
		{
			if (debuffState == DeBuffState.BlackShocked)
			{
				return;
			}
			else
			{
				fastCooling = true;
			}
		}
	}
	
	void ApplyTakeCube()
	{
		if (itemManager == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// The local player refuses while debuffed or respawning, and a shield absorbs the shock.
	/// Remote copies replace any existing effect object. The debuff is set only if ItemManager
	/// returns an effect.
	/// </summary>
	void ApplyBlackShock()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (IsLocalPlayer == true)
		{	
			if (debuffState != DeBuffState.None)
			{
				return;
			}
			if (entityState == Entity_State.RESPAWN)
			{
				return;
			}
			if (Defense() == true)
			{
				return;
			}
		}
		
		if (blackShock != null)
		{
			if (IsLocalPlayer == true)
			{
				return;
			}
			else
			{
				DestroyObject(blackShock.gameObject);
				blackShock = null;
			}
		}
		
		blackShock = itemManager.BlackShockOn(this);
		if (blackShock != null)
		{
			debuffState = DeBuffState.BlackShocked;
			
			if (IsLocalPlayer == true)
			{
				if (carType == CAR_TYPE.CT_PLAYERCAR)
				{
					UseSkill(SKILL_EVENT.GetBlackCube);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys the effect and clears the debuff. If no effect is held, the state is left
	/// unchanged.
	/// </summary>
	public void RemoveBlackShock()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (blackShock != null)
		{
			blackShock.DestroyBlackShock();
			blackShock = null;
			debuffState = DeBuffState.None;
		}
	}
	
	//private function
	private bool Defense()
	{
		// Spends the shield to block one debuff. On the local car it also gives 1 s of
		// invincibility, which NoInvincible ends.
		if (itemManager == null)
		{
			return false;
		}
		
		if (shield != null)
		{
			shield.Defense();
			
			shield = null;
			
			if (IsLocalPlayer == true)
			{
				invincible = true;
				Invoke("NoInvincible", 1);
			}
			return true;
		}		
		return false;
	}
	
	private void NoInvincible()
	{
		invincible = false;
	}

	
	/// <summary>
	/// The local player refuses while debuffed and keeps an existing shield. Remote copies replace
	/// the old shield object with the new one.
	/// </summary>
	private void ShieldOn()
	{
		if (itemManager == null)
		{
			return;
		}
				
		if (IsLocalPlayer == true)
		{	
			if (debuffState != DeBuffState.None)
			{
				return;
			}
		}
		
		if (shield != null)
		{
			if (IsLocalPlayer == true)
			{
				return;
			}
			else
			{
				DestroyObject(shield.gameObject);
				shield = null;
			}

		}
		
		shield = itemManager.ShieldOn(this);
		
		if (shield != null)
		{
			if (IsLocalPlayer == true)
			{
				if (carType == CAR_TYPE.CT_PLAYERCAR)
				{
					if (trafficMarkGUI != null)
					{
						trafficMarkGUI.SetWarnShield();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called when the shield ends on its own. It only drops the reference and leaves the object
	/// alone.
	/// </summary>
	public void OnShieldOff()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (shield != null)
		{
			shield = null;
		}
	}

	/// <summary>
	/// Follows the same checks and replacement rules as ApplyBlackShock. It also fires StartEMP and
	/// shows the EMP warning for the local player car.
	/// </summary>
	void ApplyEMPShock()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (IsLocalPlayer == true)
		{	
			if (debuffState != DeBuffState.None)
			{
				return;
			}
			if (entityState == Entity_State.RESPAWN)
			{
				return;
			}
			if (Defense() == true)
			{
				return;
			}
		}
		
		if (empShock != null)
		{
			if (IsLocalPlayer == true)
			{
				return;
			}
			else
			{
				DestroyObject(empShock.gameObject);
				empShock = null;
			}
		}
		
		empShock = itemManager.EMPShockOn(this);
		if (empShock != null)
		{
			debuffState = DeBuffState.EMPShocked;
			
			if (IsLocalPlayer == true)
			{
				if (carType == CAR_TYPE.CT_PLAYERCAR)
				{
					UseSkill(SKILL_EVENT.StartEMP);
				}
				
				if (carType == CAR_TYPE.CT_PLAYERCAR)
				{
					if (trafficMarkGUI != null)
					{
						trafficMarkGUI.SetWarnEMP();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called when the EMP effect ends on its own. It clears the debuff without destroying anything
	/// and fires EndEMP locally. RemoveEMPShock is the forced removal.
	/// </summary>
	public void OnEMPShockOff()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (empShock != null)
		{
			empShock = null;
			debuffState = DeBuffState.None;
			if (IsLocalPlayer == true)
			{
				if (carType == CAR_TYPE.CT_PLAYERCAR)
				{
					UseSkill(SKILL_EVENT.EndEMP);
				}
			}
		}
	}
	
	public void RemoveEMPShock()
	{
		if (itemManager == null)
		{
			return;
		}
		
		if (empShock != null)
		{
			empShock.DestroyEMPShock();
			empShock = null;
			debuffState = DeBuffState.None;
		}
	}
	
	/// <summary>
	/// Skill events go to the tech tree only for the player's own car while it is playing.
	/// </summary>
	public void UseSkill(SKILL_EVENT skillevent)
	{
		if (gamePlayer == null)
		{
			return;
		}
		if (gamePlayer.m_bMySelfPlayer == false)
		{
			return;
		}
		if (gamePlayer.m_eUserState != USER_STATE.STATE_PLAY)
		{
			return;
		}
		DataMng.GetTechTreeMng().UseSkill(skillevent);
	}
	
	/// <summary>
	/// Pauses heating for delaytime seconds. It applies only while heating;
	/// RestoreNormalBoosterState resumes it if nothing else changed the state.
	/// </summary>
	public void DelayHeatUp(float delaytime)
	{
		if (normalBoosterState == NormalBoosterState.HeatUp)
		{
			normalBoosterState = NormalBoosterState.DelayHeatUp;
			Invoke("RestoreNormalBoosterState", delaytime);
		}
	}
	
	/// <summary>
	/// Targets the rank just ahead. In first place the target would be -1, so nothing changes.
	/// </summary>
	public void PursuitTarget()
	{
		if (gamePlayer == null)
		{
			return;
		}
		
		int targetrank = gamePlayer.CurRank - 1;
		if (targetrank >= 0)
		{
			targetRank = targetrank;
		}
	}
	
	void RestoreNormalBoosterState()
	{
		if (normalBoosterState == NormalBoosterState.DelayHeatUp)
		{
			normalBoosterState = NormalBoosterState.HeatUp;
		}
	}

	/// <summary>
	/// Applies only while the normal booster is idle. The extra cooling is cleared when the gauge
	/// empties, on NORMAL_OFF, or when the normal booster turns on.
	/// </summary>
	public void AddNormalBoosterDec(float more)
	{
		if (normalBoosterState == NormalBoosterState.Idle)
		{
			normalBoosterGageExtraDec = more;
		}
	}
	
	/// <summary>
	/// Only during Burn, and only if the reduction leaves a positive drain. The reduction is
	/// cleared after delaytime seconds or when HYPER_OFF completes.
	/// </summary>
	public void ReduceHyperBoosterDec(float delaytime, float reduce)
	{
		if (hyperBoosterState == HyperBoosterState.Burn)
		{
			if (hyperBoosterGageDec - reduce > 0)
			{
				hyperBoosterGageReduceDec = reduce;
				Invoke("RestoreHyperBoosterGageReduceDec", delaytime);
			}
		}
	}
	
	void RestoreHyperBoosterGageReduceDec()
	{
		hyperBoosterGageReduceDec = 0;
	}
	
	public void QuickTransformation(float reducetime)
	{
		if (scriptBODummy != null)
		{
			scriptBODummy.QuickHyperAni(reducetime);
		}
	}
	
	/// <summary>
	/// Shortens the active EMP effect's remaining time, if one is active.
	/// </summary>
	public void ReduceEMPShock(float reducetime)
	{
		if (empShock != null)
		{
			empShock.shockDestroyTime -= reducetime;
		}
	}
	
	/// <summary>
	/// Divides by 3.6, the km/h to m/s factor: 36 becomes 10. Applies only while NORMAL_ON and is
	/// cleared after keeptime seconds. A second call schedules a second restore.
	/// </summary>
	public void AddNormalBoosterLimitSpeed(float addspeed, float keeptime)
	{
		normalAddLimitSpeed = addspeed / 3.6f;
		Invoke("RestoreNormalAddLimitSpeed", keeptime);		
	}
	
	void RestoreNormalAddLimitSpeed()
	{
		normalAddLimitSpeed = 0;
	}
	
	/// <summary>
	/// Same conversion as above, but applies in every booster state except NORMAL_ON.
	/// </summary>
	public void AddLimitSpeed(float addspeed, float keeptime)
	{
		addLimitSpeed = addspeed / 3.6f;
		Invoke("RestoreAddLimitSpeed", keeptime);		
	}
	
	void RestoreAddLimitSpeed()
	{
		addLimitSpeed = 0;
	}
	
	/// <summary>
	/// Stores the reduction under the state it applies to. Any state other than NORMAL_ON and
	/// HYPER_FIRE sets the general value.
	/// </summary>
	public void ReduceFriction(BOOSTER_STATE state, float reduce)
	{
		switch(state)
		{
		case BOOSTER_STATE.BS_NORMAL_ON:
			normalFrictionReduce = reduce;
			break;
		case BOOSTER_STATE.BS_HYPER_FIRE:
			hyperFrictionReduce = reduce;
			break;
		default:
			frictionReduce = reduce;
			break;
		}
	}
	
	/// <summary>
	/// Always measured from the base respawnTime, so repeated calls do not add up.
	/// </summary>
	public void ReduceRespawnTime(float reduce)
	{
		curRespawnTime = respawnTime - reduce;
	}

	public override void SetupReady()
	{
		// Respawns first, because the respawn path leaves the hyper gauge unchanged. Both gauges
		// are then zeroed before base setup.
		ReSpawn(0);
		hyperBoosterGage = 0;
		normalBoosterGage = 0;
        base.SetupReady();
	}
	
	/// <summary>
	/// Only MagneticField and BlackCube on the player's own car can be consumed by a self skill. A
	/// true result stops the item from being applied.
	/// </summary>
	private bool IsHappenAndUseSelfSkill(ItemType eType)
	{
		if (gamePlayer == null)
		{
			return false;
		}
		
		if (eType != ItemType.MagneticField && eType != ItemType.BlackCube)
		{
			return false;
		}
		
		if (gamePlayer.m_bMySelfPlayer == true)
		{
			return DataMng.GetTechTreeMng().UseSelfSkill(eType);
		}
		
		return false;
	}
	
	public void PlayCarSound()
	{
		if (scriptBODummy != null)
		{
			scriptBODummy.PlayCarSound();
		}
	}
	
	public void PauseCarSound()
	{
		if (scriptBODummy != null)
		{
			scriptBODummy.PauseCarSound();
		}
	}
	
	//rpc
	[RPC]
	private void RPC_NormalBooster(bool normalbooster)
	{
		// Remote mirror of the owner's normal booster toggle. The turn-on and turn-off helpers
		// skip the motor change on non-local cars.
		if (normalbooster == true)
		{
			TurnOnNormalBooster();
		}
		else
		{
			TurnOffNormalBooster();
		}
	}
	
	/// <summary>
	/// Mirrors the hyper Ready state so remote dummies show the same ready effect.
	/// </summary>
	[RPC]
	private void RPC_ReadyHyperBooster(bool ready)
	{
		if (ready == true)
		{
			ReadyHyperBooster();
		}
		else
		{
			NotReadyHyperBooster();
		}
	}
	
	/// <summary>
	/// Remote hyper on and off. After that, HYPER_ON and FIRE on a net car advance by timer.
	/// </summary>
	[RPC]
	private void RPC_HyperBooster(bool hyperbooster)
	{
		if (hyperbooster == true)
		{
			TurnOnHyperBooster();
		}
		else
		{
			TurnOffHyperBooster();
		}
	}
	
	/// <summary>
	/// Network entry to ApplyItem, with the item type sent as an int.
	/// </summary>
	[RPC]
	public void RPC_ApplyItem(int itemtype)
	{
		ApplyItem(itemtype);
	}
	
	/// <summary>
	/// Network entry to ApplyBlackShock. On a remote car it skips the local checks and replaces any
	/// existing effect.
	/// </summary>
	[RPC]
	private void RPC_ApplyBlackShock()
	{
		ApplyBlackShock();
	}
	
	/// <summary>
	/// Spends the remote copy's shield. Invincibility is granted only on the local car.
	/// </summary>
	[RPC]
	private void RPC_Defense()
	{
		Defense();
	}
	
	/// <summary>
	/// Network entry to ShieldOn. On a remote car it replaces any existing shield object.
	/// </summary>
	[RPC]
	private void RPC_ShieldOn()
	{
		ShieldOn();
	}
	
	/// <summary>
	/// Network entry to ApplyEMPShock, following the same remote rules as black shock.
	/// </summary>
	[RPC]
	private void RPC_ApplyEMPShock()
	{
		ApplyEMPShock();
	}

    /// <summary>
    /// Looked up lazily in UpdateMiniMap and cached after the first success.
    /// </summary>
    MiniMap m_pMiniMap = null;
    /// <summary>
    /// Skipped when the play mode is beyond the tutorial and the current scene is not the game
    /// scene. The minimap and PlayGUI are fetched lazily until both exist.
    /// </summary>
    private void UpdateMiniMap()
    {
        if (ClientMain.PLAYMODE > _PlayMode_.PLAY_TUTORIAL && ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
        {
            return;
        }

        if (m_pMiniMap == null)
        {
            m_pMiniMap = Util.GetMiniMapScript();
        }

        if (pGUI == null)
        {
            pGUI = Util.FindComponent("PlayGUI", typeof(PlayGUI)) as PlayGUI;
        }

        if (m_pMiniMap != null && pGUI != null)
        {
            Vector3 myTransformForward = new Vector3(transform.forward.x, 0, transform.forward.z);
            // The angle is unsigned (0 to 180), so a negative z reflects it into 180 to 360.
            // Example: forward (0,0,-1) gives 90, which becomes 270. The minimap camera's yaw
            // minus 90 is then added.
            float angle = Vector3.Angle(myTransformForward, new Vector3(1, 0, 0));
            if (myTransformForward.z < 0)
            {
                angle = 360.0f - angle;
            }
            angle += m_pMiniMap.camera.transform.eulerAngles.y - 90;

            Vector2 miniMapPos = m_pMiniMap.GetMiniMapCoord(transform.position);
            pGUI.SetMiniMapUserPos((int)GetSlotIndex(), miniMapPos, angle);
        }
    }
}
