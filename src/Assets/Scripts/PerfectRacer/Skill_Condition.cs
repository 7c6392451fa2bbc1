/*
 * Holds a skill's unlock rule, made of the condition kind, the needed point count and a direction
 * value, and turns that rule into a localized message for display.
 */
using MessageTable;

public class Skill_Condition
{
    public ActiveConditionType m_ActiveConditionType;
    public ConditionType m_ConditionType = ConditionType.Condition_None;
    public int m_NeededPoint;

    public Skill_Condition CopyInstance()
    {
        return new Skill_Condition { m_ConditionType = this.m_ConditionType, m_ActiveConditionType = this.m_ActiveConditionType, m_NeededPoint = this.m_NeededPoint };
    }

    /// <summary>
    /// All-points and previous-points rules insert the needed count into their string table entry;
    /// empty and default rules return an empty string.
    /// </summary>
    public string GetActiveConditionMsg()
    {
        string str = string.Empty;
        if (this.m_ActiveConditionType == ActiveConditionType.Condition_AllPoint)
        {
            return string.Format(DataMng.m_StringTable.GetMsgString("GUI_SKILL_OPENCONDITION_0"), this.m_NeededPoint);
        }
        if (this.m_ActiveConditionType == ActiveConditionType.Condition_PrePoint)
        {
            str = string.Format(DataMng.m_StringTable.GetMsgString("GUI_SKILL_OPENCONDITION_1"), this.m_NeededPoint);
        }
        return str;
    }

    public enum ActiveConditionType
    {
        Condition_Empty,
        Condition_Default,
        Condition_AllPoint,
        Condition_PrePoint
    }

    public enum ConditionType
    {
        Condition_Start,
        Condition_Middle,
        Condition_End,
        Condition_None
    }
}
