/*
 * Chooses the booster key for one AI slot on each call. When both booster levels are at least 10,
 * a gauge-driven rule picks the key. Otherwise a random state machine, stepped at most once per
 * 0.2 s, goes from idle to a hyper or normal check, sets the key, and then waits in a stop state
 * until a release condition returns it to idle. The levels given to SetAILevel set the release
 * thresholds, and a dead, stopped or respawning car gets key 0 whichever path ran.
 */
using UnityEngine;

class AI_BoosterAction
{
    enum AI_BoosterState
    {
        AI_BS_IDLE = 0,
        AI_BS_CHECK_HYPER_B,
        AI_BS_HYPERACTION,
        AI_BS_CHECK_NORMALB,
        AI_BS_NORMALACTION,
        AI_BS_STOP_HYPER_BOOSTER_BYCONDITION,
        AI_BS_STOP_NORMAL_BOOSTER_BYCONDITION,
    }

    private int m_SlotIndex = 0;
    private AI_BoosterState m_eBoosterState;
    /// <summary>
    /// Hyper gauge value below which a running hyper boost is released; set in
    /// BS_Hyper_Booster_Check.
    /// </summary>
    private float m_HyperBoosterCancelValue = 0f;
    /// <summary>
    /// Normal gauge value at or above which a running normal boost is released; set in
    /// BS_Normal_Booster_Check.
    /// </summary>
    private float m_NormalBoosterCancelValue = 0f;

    public int m_HyperBoosterLevel = 0;
    public int m_NormalBoosterLevel = 0;

    private bool m_bSmartBooster = false;

    public bool bSmartBooster
    {
        get { return m_bSmartBooster; }
        set { m_bSmartBooster = value; }
    }

    public AI_BoosterAction(int SlotIndex)
    {
        m_SlotIndex = SlotIndex;
    }

    public void Reset()
    {
        m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
    }

    public void SetAILevel(int HBLevel, int NBLevel)
    {
        m_HyperBoosterLevel = HBLevel;
        m_NormalBoosterLevel = NBLevel;
        
        // Both levels must reach 10; for example 10 and 9 still use the random state machine.
        if ((m_HyperBoosterLevel >= 10) && (m_NormalBoosterLevel >= 10))
            bSmartBooster = true;
        else
            bSmartBooster = false;
    }

    public void UpdateBoosterAction(ref int BoosterKey,
        ref int PrevBoosterKey)
    {
        if (AI_Mng.GetBOCar(m_SlotIndex) == null)
            return;

        if (bSmartBooster)
            UpdateSmartBooster(ref BoosterKey, ref PrevBoosterKey);
        else
            UpdateBoosterState(ref BoosterKey);//확률 게임 부스터기존상태
     
        if (AI_Mng.GetBOCar(m_SlotIndex).EntityState == Entity_State.DEAD ||
            AI_Mng.GetBOCar(m_SlotIndex).EntityState == Entity_State.STOP ||
            AI_Mng.GetBOCar(m_SlotIndex).EntityState == Entity_State.RESPAWN)
            BoosterKey = 0;
    }

    private void UpdateSmartBooster(ref int BoosterKey, ref int PrevBoosterKey)
    {
        // Hyper wins whenever its gauge reaches the car's minimum. Normal is set only when its
        // gauge is at most 5 and the car is idle or its normal boost is off, and it is released at
        // 95 or more while normal is on; between those values the key keeps its last value.
        if (AI_Mng.GetBOCar(m_SlotIndex).HyperBoosterGage >=
            AI_Mng.GetBOCar(m_SlotIndex).minimumHyperGage)
        {
            BoosterKey = 2;
        }
        else if (AI_Mng.GetBOCar(m_SlotIndex).NormalBoosterGage <= 5f)                
        {
            if ((AI_Mng.GetBOCar(m_SlotIndex).BoosterState != BOOSTER_STATE.BS_HYPER_FIRE) &&
                (AI_Mng.GetBOCar(m_SlotIndex).BoosterState != BOOSTER_STATE.BS_HYPER_ON))
            {
                if ((AI_Mng.GetBOCar(m_SlotIndex).BoosterState == BOOSTER_STATE.BS_IDLE) ||
                    (AI_Mng.GetBOCar(m_SlotIndex).BoosterState == BOOSTER_STATE.BS_NORMAL_OFF))
                    BoosterKey = 1;
            }                    
        }
        else if (AI_Mng.GetBOCar(m_SlotIndex).NormalBoosterGage >= 95f)
        {
            if (AI_Mng.GetBOCar(m_SlotIndex).BoosterState == BOOSTER_STATE.BS_NORMAL_ON)
                BoosterKey = 0;
        }

        // A changed key is recorded in PrevBoosterKey and masked to 0 for this call, so a choice
        // is only sent when it is made on two calls in a row: hyper ready gives 0 with prev 2,
        // then 2 on the next call if it is still ready.
        if (BoosterKey != PrevBoosterKey)
        {
            PrevBoosterKey = BoosterKey;
            BoosterKey = 0;
        }
    }

    private void UpdateBoosterState(ref int BoosterKey)
    {
        //0.2초 딜레이
        if (WaitTime.WaitTimeForSecond((uint)52001 + (uint)m_SlotIndex,
            0.2f) == false)
            return;

        // Each call advances at most one state, so a cycle from idle through a check, the press
        // and a release spans several 0.2 s steps.
        switch (m_eBoosterState)
        {
            case AI_BoosterState.AI_BS_IDLE:
                BS_IDLE(ref BoosterKey);
                break;
            case AI_BoosterState.AI_BS_CHECK_HYPER_B:
                BS_Hyper_Booster_Check();
                break;
            case AI_BoosterState.AI_BS_CHECK_NORMALB:
                BS_Normal_Booster_Check();
                break;
            case AI_BoosterState.AI_BS_HYPERACTION:
                BS_Hyper_ACtion(ref BoosterKey);
                break;
            case AI_BoosterState.AI_BS_NORMALACTION:
                BS_Noraml_ACtion(ref BoosterKey);
                break;
            case AI_BoosterState.AI_BS_STOP_HYPER_BOOSTER_BYCONDITION:
                BS_StopHyperBoosterByCondition(ref BoosterKey);
                break;
            case AI_BoosterState.AI_BS_STOP_NORMAL_BOOSTER_BYCONDITION:
                BS_StopNoramlBoosterByCondition(ref BoosterKey);
                break;
            default:
                break;
        }
    }

    private void BS_IDLE(ref int BoosterKey)
    {
        BoosterKey = 0;
        // The key is cleared on every idle step, and each check is picked with probability 0.5.
        if (Random.Range(0f, 1f) < 0.5f)
            m_eBoosterState = AI_BoosterState.AI_BS_CHECK_HYPER_B;
        else
            m_eBoosterState = AI_BoosterState.AI_BS_CHECK_NORMALB;
    }

    private void BS_Hyper_Booster_Check()
    {
        if ((Random.Range(0f, 1f) < 0.5f) &&
            (AI_Mng.GetBOCar(m_SlotIndex).HyperBoosterGage >=
            AI_Mng.GetBOCar(m_SlotIndex).minimumHyperGage))
        {
            m_eBoosterState = AI_BoosterState.AI_BS_HYPERACTION;       
            // Example: level 7 draws from 60 to 70, giving a cancel value between 30 and 40; level
            // 11 draws from 100 to 110, which goes negative and is clamped to 0, so only a change
            // of booster state releases it.
            m_HyperBoosterCancelValue = 100f - Random.Range((m_HyperBoosterLevel - 1) * 10f, m_HyperBoosterLevel * 10f);
            if (m_HyperBoosterCancelValue < 0f)
                m_HyperBoosterCancelValue = 0f;
        }
        else
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
    }

    private void BS_Normal_Booster_Check()
    {
        if ((Random.Range(0f, 1f) < 0.5f) &&
            (AI_Mng.GetBOCar(m_SlotIndex).NormalBoosterGage <= 30f))
        {
            m_eBoosterState = AI_BoosterState.AI_BS_NORMALACTION;
            // Example: level 5 draws from 40 to 50, so the boost runs until the gauge reaches that
            // band; after an explosion roll the value is 110, which leaves release to the other
            // branches of BS_StopNoramlBoosterByCondition unless the gauge reaches 110.
            if (ExplosionNormalBooster(m_NormalBoosterLevel))
                m_NormalBoosterCancelValue = 110f;
            else
                m_NormalBoosterCancelValue = Random.Range((m_NormalBoosterLevel - 1) * 10f, m_NormalBoosterLevel * 10f);
        }
        else
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
    }

    private void BS_Hyper_ACtion(ref int BoosterKey)
    {
        BoosterKey = 2;
        // The key stays 2 until the stop state clears it on a later step.
        m_eBoosterState = AI_BoosterState.AI_BS_STOP_HYPER_BOOSTER_BYCONDITION;
    }

    private void BS_Noraml_ACtion(ref int BoosterKey)
    {
        BoosterKey = 1;
        m_eBoosterState = AI_BoosterState.AI_BS_STOP_NORMAL_BOOSTER_BYCONDITION;
    }

    private void BS_StopHyperBoosterByCondition(ref int BoosterKey)
    {
        // Releases as soon as the car is neither firing nor running hyper, or when the gauge drops
        // below the cancel value; otherwise the key stays 2.
        if ((AI_Mng.GetBOCar(m_SlotIndex).BoosterState != BOOSTER_STATE.BS_HYPER_FIRE) &&
            (AI_Mng.GetBOCar(m_SlotIndex).BoosterState != BOOSTER_STATE.BS_HYPER_ON))
        {
            BoosterKey = 0;
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
        }
        else if ((AI_Mng.GetBOCar(m_SlotIndex).HyperBoosterGage) < m_HyperBoosterCancelValue)
        {
            BoosterKey = 0;
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
        }
    }

    private void BS_StopNoramlBoosterByCondition(ref int BoosterKey)
    {
        // Releases when the gauge reaches the cancel value or normal is no longer on; otherwise,
        // on about one step in ten, it releases early if hyper has become available.
        if ((AI_Mng.GetBOCar(m_SlotIndex).NormalBoosterGage >= m_NormalBoosterCancelValue) &&
            (AI_Mng.GetBOCar(m_SlotIndex).BoosterState == BOOSTER_STATE.BS_NORMAL_ON))
        {
            BoosterKey = 0;
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
        }            
        else if (AI_Mng.GetBOCar(m_SlotIndex).BoosterState != BOOSTER_STATE.BS_NORMAL_ON)
        {
            BoosterKey = 0;
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
        }
        else if (Random.Range(0f, 1f) < 0.9f)
            return;
        else if (AI_Mng.GetBOCar(m_SlotIndex).HyperBoosterGage >=
            AI_Mng.GetBOCar(m_SlotIndex).minimumHyperGage)
        {
            BoosterKey = 0;
            m_eBoosterState = AI_BoosterState.AI_BS_IDLE;
        }
    }

    private bool ExplosionNormalBooster(int Level)
    {
        // The chance falls as the level rises: level 1 draws from 0 to 0.1 and is true half the
        // time, level 5 draws from 0 to 0.5 and is true 10% of the time, and level 8 and above
        // never explode.
        if (Level < 8)
            if (Random.Range(0f, Level * 0.1f) < 0.05f)
                return true;

        return false;
    }
}
