/*
 * Holds one racer's state outside the world scene: its car link, lap and timing data, score and
 * ranks, and cube and life counts. StartRace stamps the start times and sets play state. Each tick
 * the caller runs CalculateScore, which reads lap and distance from the car, and then CheckLaps,
 * which turns a lap increase into lap times and the goal flag. EndRace fixes the final rank and
 * record and stops the car; several methods do nothing once the player has quit.
 */
using UnityEngine;

// World 를 제외한  모든 Scene에서 의미 있는 Class , World는 BoVisualEntity를 사용한다.

public class GamePlayer
{
    //---------------------------------------------------------------------------------------
    // Public Field
    public int m_SlotIndex;
    public uint m_PlayerUID;
    public uint m_CarIndex;
    public int m_CarColor;
    public int m_TuneColor;
    public uint m_DecalIndex;
    public uint[] m_PartInfo;
    public uint[] m_STicker;
    public _TEAM_ m_eTeam = _TEAM_.TEAM_NONE;
    public bool m_bMySelfPlayer;
    public string m_strNickName;
    public string m_Serial = string.Empty;
    public USER_STATE m_eUserState;
    public bool m_bAIPlayer;
    public bool m_bStarted;
    //---------------------------------------------------------------------------------------
    // Private Field
    private BOCar m_BOCar;
    private bool m_LoadDone;
    private int m_Lap;     // Car가 지나간 Lap Count , 증가 될수 있다.
    /// <summary>
    /// CheckLaps compares this with m_Lap to detect a just-completed lap.
    /// </summary>
    private int m_LastLap; // 지난 시점의 Laps
    private int m_GoalLap = 1; // RunWorld 만 Laps 가 대입된다.
    private float m_Score; // 진행, Lap , Time, 충돌로 인한 가중치 변경이 일어난다.
    private int m_CurRank; // 현재 Score에 의한 Rank 를 말한다.
    private int m_FinalRank = -1; // 결과화면에서의 Ranking
    private float m_FinalRecord;
    /// <summary>
    /// Until StartRace sets it, GetCurRecord returns the time since level load plus 10.
    /// </summary>
    private float m_RaceStartTime = -10f;
    private float m_LapStartTime;
    private float m_LapTime;
    private float m_BestLapTime;
    /// <summary>
    /// Set by CheckLaps or EndRace, and read through IsGoal_IN.
    /// </summary>
    private bool m_bGoaln;
    private bool b_PlayEndCutScene;
    private int m_NumLife = 3;
    private int m_NumTakeCube;
    private int m_NumBlackCube;
    //---------------------------------------------------------------------------------------
    // Public Method
    public GamePlayer()
    {
    }
    //----------- Get Method
    public BOCar GetCarPtr()
    {
        if (m_BOCar == null)
            ClientMain.DebugMsg("GetCarPtr is NULL");

        return m_BOCar;
    }
    public float GetLapTime()
    {
        return m_LapTime;
    }
    public float GetBestLapTime()
    {
        return m_BestLapTime;
    }
    public int GetCurLap()
    {
        return m_Lap;
    }
    public float GetFinalRecord()
    {
        return m_FinalRecord;
    }
    public float GetCurRecord()
    {
        return Time.timeSinceLevelLoad - m_RaceStartTime;
    }
    //---------------------------------------------------------------
    // Set
    public void SetCar(BoUserCar pUserCar)
    {
        m_BOCar = pUserCar.BOCar;
        // Links the car back to this player.
        m_BOCar.GamePlayer = this; // World의 GamePlayer와 같은 의미
    }
    public void DeleteCar()
    {
        // Removes the slot's visual entity before dropping the car reference.
        BoVisualEntityManager.DeleteVisualEntity(m_SlotIndex);
        m_BOCar = null;
    }
    //--------------------------------------------------
    // Property
    public bool LoadDone
    {
        get { return m_LoadDone; }
        set { m_LoadDone = value; }
    }
    public float Score
    {
        get { return m_Score; }
    }
    public int CurRank
    {
        get { return m_CurRank; }
        set { m_CurRank = value; }
    }
    public int FinalRank
    {
        get { return m_FinalRank; }
        set { m_FinalRank = value; }
    }
    public float RaceStartTime
    {
        get { return m_RaceStartTime; }
    }
    //--------------------------------------------------
    // Property
    public int NumTakeCube
    {
        get { return m_NumTakeCube; }
        set { m_NumTakeCube = value; }
    }
    public int NumBlackCube
    {
        get { return m_NumBlackCube; }
        set { m_NumBlackCube = value; }
    }
    public int NumLife
    {
        get
        {
            return m_NumLife;
        }
        set
        {
            m_NumLife = value;
        }
    }
    //------------------------------------------------------------------
    // 각 Car의 Lap, Time, 충돌 ( 가중치 )로 판단
    public void CalculateScore(ref int OutPlayerCount)
    {
        switch (m_eUserState)
        {
            case USER_STATE.STATE_PLAY:
                if (GetCarPtr() != null)
                {
                    m_Lap = GetCarPtr().CurLapCount;
                    float TotalDist = GetCarPtr().MainPathProjDist;

                    m_Score = TotalDist / 1000.0f;
                }
                break;
            case USER_STATE.STATE_GOAL:
                m_Score = (4 - m_FinalRank) * 1000f;
                break;
            case USER_STATE.STATE_QUIT:
                m_Lap = -1;
                m_Score = -1f * OutPlayerCount;
                ++OutPlayerCount;
                break;
        }
    }
    /// <summary>
    /// Ignored for quit players; forwards the goal to the car when one is attached.
    /// </summary>
    public void SetGoalLaps(int goallaps)
    {
        if (m_eUserState == USER_STATE.STATE_QUIT)
            return;

        m_GoalLap = goallaps;

        if (GetCarPtr() != null)
        {
            GetCarPtr().SetGoalLaps(goallaps);
        }
    }
    public void CheckLaps(int goallaps)
    {
        // Acts only once the score is positive and the lap count rose since the last call. Lap
        // time is now minus lap start, so start 10 s and now 55 s gives 45, and the best lap keeps
        // the smaller value once one is set.
        if (m_Score > 0 && m_Lap > m_LastLap)
        {
            float RaceTime = Time.timeSinceLevelLoad;

            m_LapTime = RaceTime - m_LapStartTime;

            if (m_BestLapTime > 0)
                m_BestLapTime = Mathf.Min(m_LapTime, m_BestLapTime);
            else
                m_BestLapTime = m_LapTime;

            m_LapStartTime = RaceTime;
            m_LastLap = m_Lap;

            // The goal flag is set once, while playing, and only the local or AI player reports it
            // through GoalIn.
            if (m_Lap >= goallaps)
            {
                if (m_eUserState == USER_STATE.STATE_PLAY && !m_bGoaln)
                {
                    m_bGoaln = true;

                    if (m_bMySelfPlayer || m_bAIPlayer)
                    {
                        GoalIn();
                    }
                }
            }
        }
    }
    public void Update()
    {
        // Plays the end cutscene for the local player after the goal and once the WaitTime check
        // passes; b_PlayEndCutScene stops it from repeating.
        if (IsGoal_IN() && m_bMySelfPlayer && !b_PlayEndCutScene && WaitTime.WaitTimeForSecond(10003, 2))
        {
            PlayEndCutScene();
            b_PlayEndCutScene = true;
        }
    }

    public void PlayEndCutScene()
    {
        Util.PlayCutScene("EndCutScene", true);
    }

    // 가비지 컬렉션으로 인해 Update함수를 호출 했을 경우 순간적으로 지지직 거림으로
    // bGoal 이라는 변수에 각 플레이어 마다 완주 상태를 Bool로 처리하여 함수로 반환시킴으로써 해결
    public bool IsGoal_IN()
    {
        return m_bGoaln;
    }
    public void StartRace()
    {
        // Quit players are skipped. Race start and lap start share one timestamp, and cube counts
        // reset before the car is activated and the state becomes play.
        if (m_eUserState == USER_STATE.STATE_QUIT)
            return;

        float RaceTime = Time.timeSinceLevelLoad;

        m_RaceStartTime = RaceTime;
        m_LapStartTime = RaceTime;
        m_NumTakeCube = 0;
        m_NumBlackCube = 0;
        m_bStarted = true;

        if (GetCarPtr() != null)
        {
            GetCarPtr().ActivateCar();
        }

        m_eUserState = USER_STATE.STATE_PLAY;
    }
    /// <summary>
    /// Sets goal state, final rank and the record converted from the server value, then stops the
    /// car; entities that are not the player get their booster turned off and LOD set to 1.
    /// </summary>
    public void EndRace(int finalrank, int finalrec)
    {
        m_eUserState = USER_STATE.STATE_GOAL;
        m_FinalRank = finalrank;
        m_FinalRecord = WinUtil.ConvertServerTimeTofloat(finalrec);
        m_bGoaln = true;
        StopCar();

        BoVisualEntity BoEntity = BoVisualEntityManager.GetVisualEntity(m_SlotIndex);
        if (BoEntity != null)
        {
            if (BoEntity.IsPlayer() == false)
            {
                BoEntity.RenderNomalBooster(false);
                BoEntity.SetLOD(1);
                BoEntity.RenderNormalBoosterForLOD(false);
            }
        }
    }
    public void StopCar()
    {
        if (m_eUserState == USER_STATE.STATE_QUIT)
            return;

        // AI cars are also stopped through AI_Mng by slot index, besides the car's own StopCar.
        if (m_bAIPlayer)
        {
            AI_Mng.StopAICar((uint)m_SlotIndex);
        }

        if (GetCarPtr() != null)
        {
            GetCarPtr().StopCar();
        }
    }	
    public bool ProcessEntityMsg(byte[] bData)
    {
        return false;
    }
    //---------------------------------------------------------------------------------------
    public void GoalIn()
    {
        SceneGame Scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
        // Reports only while the stage is before ESTAGE_STATUS_PLAY_END; the int casts compare by
        // enum order.
        if ((int)Scene.GetGameStateStatus() < (int)EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END)
        {
            Scene.PlayerGoalIn((int)m_PlayerUID);
        }
    }
    public void PickUpItem(ItemType itemtype)
    {
        if (m_eUserState == USER_STATE.STATE_QUIT)
            return;

        // Only the local player counts cubes: a black cube only in danger-zone mode and a take
        // cube only in take-cube mode. Any item is reported to the scene while the stage is before
        // PLAY_END.
        if ( m_bMySelfPlayer )
        {
            SceneGame Scene = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
            if (Scene != null)
            {
                switch (itemtype)
                {
                    case ItemType.BlackCube:
                        if (PlayMng.GetGameMode() == _GameMode_.MODE_DANGERZONE)
                        {
                            ++m_NumBlackCube;
                        }
                        break;
                    case ItemType.TakeCube:
                        if (PlayMng.GetGameMode() == _GameMode_.MODE_TAKECUBE)
                        {
                            ++m_NumTakeCube;
                        }
                        break;
                }
                if ((int)Scene.GetGameStateStatus() < (int)EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END)
                {
                    Scene.PlayerPickUpItem((int)m_PlayerUID, (int)itemtype);
                }
            }
        }
    }
}
