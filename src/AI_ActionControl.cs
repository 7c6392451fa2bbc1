/*
 * Drives one AI car slot through three per-slot helpers. Level values such as torque, steering and
 * booster levels are forwarded to the level action. Update first picks a booster key from the
 * global booster mode, then lets the smart action adjust the backward flag and the key, and
 * finally updates the level action. The hyper and normal modes force keys 2 and 1.
 */
using UnityEngine;

class AI_ActionControl
{
    private int m_SlotIndex = 0;
    private int m_BoosterKey = 0;
    private int m_prevBoosterKey = 0;

    private AI_BoosterAction m_BoosterAction;
    private AI_SmartAction m_SmartAction;
    private AI_LevelAction m_LevelAction;


    private bool m_bBackWard = false;
    public bool IsMovingBackWard { get { return m_bBackWard; } }

    public AI_ActionControl(int SlotIndex)
    {
        m_SlotIndex = SlotIndex;
        m_BoosterAction = new AI_BoosterAction(m_SlotIndex);
        m_SmartAction = new AI_SmartAction(m_SlotIndex);
        m_LevelAction = new AI_LevelAction(m_SlotIndex);
    }

    public float GetToraueValue()
    {
        return m_LevelAction.GetToraueValue();
    }

    public float GetSteerValue()
    {
        return m_LevelAction.GetSteerValue();
    }

    public int GetHBLevel()
    {
        return m_LevelAction.GetHBLevel();
    }

    public int GetNBLevel()
    {
        return m_LevelAction.GetNBLevel();
    }

    public float GetMAX_OFFSET_LENGTH()
    {
        return m_LevelAction.GetMAX_OFFSET_LENGTH();
    }

    public void SetLevelActive(bool bLevelActive)
    {
        m_LevelAction.SetLevelActive(bLevelActive);
    }

    public bool GetLevelActive()
    {
        return m_LevelAction.GetLevelActive();
    }

    /// <summary>
    /// Reports 0 once the car's game player has passed the goal, so a finished car stops boosting
    /// while the stored key is kept.
    /// </summary>
    public int GetBoosterKey()
    {
        if ((AI_Mng.GetBOCar(m_SlotIndex).GamePlayer != null) &&
            (AI_Mng.GetBOCar(m_SlotIndex).GamePlayer.IsGoal_IN()))
            return 0;

        return m_BoosterKey;
    }
    /// <summary>
    /// Clears the backward flag, both helper state machines and the key; the settings held by the
    /// level action are left as they were.
    /// </summary>
    public void Reset()
    {            
        m_bBackWard = false;
        m_BoosterAction.Reset();
        m_SmartAction.Reset();
        m_BoosterKey = 0;            
    }
    public void Update(int WayPointIndex)
    {
        if (AI_Mng.GetBoosterMode() == AI_BOOSTER.AI_UNLIMITED_NONE)
        {
            // The backward flag here is the value the smart action set on the previous Update, so
            // no booster decision is made while reversing.
            if (false == m_bBackWard)
            {
                m_BoosterAction.SetAILevel(GetHBLevel(), GetNBLevel());
                m_BoosterAction.UpdateBoosterAction(ref m_BoosterKey,
                    ref m_prevBoosterKey);
            }
        }
        else if (AI_Mng.GetBoosterMode() == AI_BOOSTER.AI_UNLIMITED_HYPER_B)
            m_BoosterKey = 2;
        else if (AI_Mng.GetBoosterMode() == AI_BOOSTER.AI_UNLIMITED_NORMAL_B)
            m_BoosterKey = 1;
        else if (AI_Mng.GetBoosterMode() == AI_BOOSTER.AI_NO_USE_NORMAL_B)
        {
            // These modes only clear the forbidden key and never run the booster state machine, so
            // otherwise the key changes only through the smart action below.
            if (m_BoosterKey == 1)
                m_BoosterKey = 0;
        }
        else if (AI_Mng.GetBoosterMode() == AI_BOOSTER.AI_NO_USE_HYPER_B)
        {
            if (m_BoosterKey == 2)
                m_BoosterKey = 0;
        }

        m_SmartAction.UpdateSmartAction(ref m_bBackWard, ref m_BoosterKey,
            ref m_prevBoosterKey, WayPointIndex);

        m_LevelAction.Update();
    }

    public void SetAILevel(int ToqueLevel, int SteerLevel, int HBLevel, int NBLevel, float MaxLoadLength)
    {
        m_LevelAction.SetAILevel(ToqueLevel,SteerLevel,HBLevel,NBLevel,MaxLoadLength);
    }
}
