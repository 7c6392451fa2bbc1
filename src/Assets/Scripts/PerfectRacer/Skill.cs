/*
 * Represents one cell of a car's tech tree: a skill index, its spent points, and an unlock rule
 * parsed from a table string. Create fills the cell. After points change, TechTree keeps the
 * Default, Active and Empty flags current through SetActiveSkillByCondition. IsHappen rolls
 * whether a skill with points fires, and UseSkill with UpdateTime tracks how long a time-type
 * skill has been running. Chance, use type and duration values come from the skill base data
 * reached through DataMng and TechTreeMng.
 */
using GS_ST;
using MessageTable;
using System;
using UnityEngine;

public class Skill
{
    public int m_Col;
    private bool m_bActive;
    private bool m_bDefault;
    private bool m_bEmpty;
    /// <summary>
    /// Elapsed seconds and total duration of the current use; both stay 0 until UseSkill starts a
    /// time-type skill, and they are cleared when UpdateTime runs past the end.
    /// </summary>
    private float m_fCurUseTime;
    private float m_fMaxUseTime;
    public const int MAX_POINT = 5;
    public int m_Row;
    private Skill_Condition m_Skill_Condition;
    private Skill_Info m_Skill_Info;

    /// <summary>
    /// A new Skill counts as empty until Create parses a non-empty stat string.
    /// </summary>
    public Skill()
    {
        this.m_Skill_Info = new Skill_Info();
        this.m_Skill_Condition = new Skill_Condition();
        this.m_bEmpty = true;
    }

    public void AddSkillPoint(int point)
    {
        this.m_Skill_Info.m_SkillPoint += point;
    }

    /// <summary>
    /// Builds a use request carrying the skill index as a byte and writes that index to the debug
    /// log.
    /// </summary>
    public void AskForUseSkill()
    {
        CG_SkillUse data = new CG_SkillUse();
        data.btSkillIndex = (byte) this.GetSkillIndex();
        ClientMain.DebugMsg("Ask For Skill !!! : " + data.btSkillIndex);
    }

    /// <summary>
    /// Stat has the form index_Xn_dir, for example "7_A10_R": index 7, unlock letter A (D default,
    /// A all-points, P previous-points), needed point count 10, and direction R, LR, L or E, mapped
    /// to Start, Middle, End or None. "EMPTY" marks an empty cell, and a string that does not split
    /// into three parts keeps the constructor's defaults.
    /// </summary>
    public void Create(string Stat, int Row, int Col)
    {
        if (Stat == "EMPTY")
        {
            this.m_bDefault = false;
            this.m_bActive = false;
            this.m_bEmpty = true;
            this.m_Skill_Condition.m_ActiveConditionType = Skill_Condition.ActiveConditionType.Condition_Empty;
        }
        else
        {
            this.m_Row = Row;
            this.m_Col = Col;
            string[] strArray = Stat.Split(new char[] { '_' });
            if (strArray.Length == 3)
            {
                this.m_Skill_Info.m_SkillIndex = int.Parse(strArray[0]);
                // The first character picks the unlock rule and the rest is parsed as the needed
                // point count; with an unknown letter the flags keep their old values, but the
                // count is still parsed.
                string str = strArray[1].Substring(0, 1);
                string str2 = strArray[1].Substring(1, strArray[1].Length - 1);
                if (str == "D")
                {
                    this.m_bDefault = true;
                    this.m_bActive = true;
                    this.m_bEmpty = false;
                    this.m_Skill_Condition.m_ActiveConditionType = Skill_Condition.ActiveConditionType.Condition_Default;
                }
                else if (str == "A")
                {
                    this.m_bDefault = false;
                    this.m_bActive = false;
                    this.m_bEmpty = false;
                    this.m_Skill_Condition.m_ActiveConditionType = Skill_Condition.ActiveConditionType.Condition_AllPoint;
                }
                else if (str == "P")
                {
                    this.m_bDefault = false;
                    this.m_bActive = false;
                    this.m_bEmpty = false;
                    this.m_Skill_Condition.m_ActiveConditionType = Skill_Condition.ActiveConditionType.Condition_PrePoint;
                }
                this.m_Skill_Condition.m_NeededPoint = int.Parse(str2);
                if (strArray[2] == "R")
                {
                    this.m_Skill_Condition.m_ConditionType = Skill_Condition.ConditionType.Condition_Start;
                }
                else if (strArray[2] == "LR")
                {
                    this.m_Skill_Condition.m_ConditionType = Skill_Condition.ConditionType.Condition_Middle;
                }
                else if (strArray[2] == "L")
                {
                    this.m_Skill_Condition.m_ConditionType = Skill_Condition.ConditionType.Condition_End;
                }
                else if (strArray[2] == "E")
                {
                    this.m_Skill_Condition.m_ConditionType = Skill_Condition.ConditionType.Condition_None;
                }
            }
        }
    }

    /// <summary>
    /// The use timers are not copied, so they start at 0 in the copy.
    /// </summary>
    public Skill CopyInstance()
    {
        return new Skill { m_Skill_Info = this.m_Skill_Info.CopyInstance(), m_Skill_Condition = this.m_Skill_Condition.CopyInstance(), m_Row = this.m_Row, m_Col = this.m_Col, m_bDefault = this.m_bDefault, m_bActive = this.m_bActive, m_bEmpty = this.m_bEmpty };
    }

    public float GetCurUseTime()
    {
        return this.m_fCurUseTime;
    }

    public Skill_Condition.ActiveConditionType GetActiveConditionType()
    {
        return this.m_Skill_Condition.m_ActiveConditionType;
    }

    public string GetActiveConditionMsg()
    {
        return this.m_Skill_Condition.GetActiveConditionMsg();
    }

    public int GetActiveNeededPoint()
    {
        return this.m_Skill_Condition.m_NeededPoint;
    }

    public Skill_Condition.ConditionType GetConditionType()
    {
        return this.m_Skill_Condition.m_ConditionType;
    }

    public float GetMaxUseTime()
    {
        return this.m_fMaxUseTime;
    }

    /// <summary>
    /// The use type comes from the skill's base data, looked up by skill index through the tech
    /// tree manager.
    /// </summary>
    public ESKILL_USE_TYPE GetSkillType()
    {
        return DataMng.GetTechTreeMng().GetUseType((uint) this.GetSkillIndex());
    }

    public int GetSkillIndex()
    {
        return this.m_Skill_Info.m_SkillIndex;
    }

    public int GetSkillPoint()
    {
        return this.m_Skill_Info.m_SkillPoint;
    }

    public bool IsActive()
    {
        return this.m_bActive;
    }

    public bool IsDefault()
    {
        return this.m_bDefault;
    }

    public bool IsEmpty()
    {
        return this.m_bEmpty;
    }

    /// <summary>
    /// Rolls an integer in 0..9999 (Range with int arguments excludes the maximum) and fires when
    /// the roll is below Chance[points-1]*100. A Chance of 25 at one point therefore fires on
    /// 0..2499, a 25 percent hit. A skill with zero points never fires.
    /// </summary>
    public bool IsHappen()
    {
        if (this.GetSkillPoint() == 0)
        {
            return false;
        }
        BasicSkill skill = TechTreeMng.GetBasicSkillMng().GetSkill((uint) this.GetSkillIndex());
        int num = UnityEngine.Random.Range(0, 0x2710);
        return ((num >= (skill.Chance[this.GetSkillPoint() - 1]*100f)) ? false : true);
    }

    public void SetSkillCondition(Skill_Condition skill_Condition)
    {
        this.m_Skill_Condition = skill_Condition;
    }

    public void SetSkillInfo(Skill_Info skill_Info)
    {
        this.m_Skill_Info = skill_Info;
    }

    public void SetSkillPoint(int point)
    {
        this.m_Skill_Info.m_SkillPoint = point;
    }

    /// <summary>
    /// Recomputes the flags from the unlock rule. All-points cells compare the needed count with
    /// the whole tree's spent total, but only for Start or None direction. Previous-points cells
    /// compare it with the points of the nearest non-empty cell to the left, but only for Middle or
    /// End. Other pairings keep their current flags. For example, needed 10 with a total of 12
    /// makes an all-points Start cell active. Returns the active flag.
    /// </summary>
    public bool SetActiveSkillByCondition(int TotalSpentedPoint, int PreSpentedPoint)
    {
        if (this.GetActiveConditionType() == Skill_Condition.ActiveConditionType.Condition_Empty)
        {
            this.m_bDefault = false;
            this.m_bActive = false;
            this.m_bEmpty = true;
        }
        else if (this.GetActiveConditionType() == Skill_Condition.ActiveConditionType.Condition_Default)
        {
            this.m_bDefault = true;
            this.m_bActive = true;
            this.m_bEmpty = false;
        }
        else if (this.GetActiveConditionType() == Skill_Condition.ActiveConditionType.Condition_AllPoint)
        {
            if ((this.GetConditionType() == Skill_Condition.ConditionType.Condition_Start) || (this.GetConditionType() == Skill_Condition.ConditionType.Condition_None))
            {
                if (this.GetActiveNeededPoint() <= TotalSpentedPoint)
                {
                    this.m_bActive = true;
                    this.m_bDefault = false;
                    this.m_bEmpty = false;
                }
                else
                {
                    this.m_bActive = false;
                    this.m_bDefault = false;
                    this.m_bEmpty = false;
                }
            }
        }
        else if (this.GetActiveConditionType() == Skill_Condition.ActiveConditionType.Condition_PrePoint)
        {
            if ((this.GetConditionType() == Skill_Condition.ConditionType.Condition_Middle) || (this.GetConditionType() == Skill_Condition.ConditionType.Condition_End))
            {
                if (this.GetActiveNeededPoint() <= PreSpentedPoint)
                {
                    this.m_bActive = true;
                    this.m_bDefault = false;
                    this.m_bEmpty = false;
                }
                else
                {
                    this.m_bActive = false;
                    this.m_bDefault = false;
                    this.m_bEmpty = false;
                }
            }
        }
        return this.m_bActive;
    }

    /// <summary>
    /// Call once per frame while a skill runs: it adds Time.deltaTime and returns true until the
    /// elapsed time passes the duration, then clears both values and returns false. With a duration
    /// of 0, the first call still adds a frame and returns true, and the next call ends it.
    /// </summary>
    public bool UpdateTime()
    {
        if (this.m_fCurUseTime > this.m_fMaxUseTime)
        {
            this.m_fCurUseTime = 0f;
            this.m_fMaxUseTime = 0f;
            return false;
        }
        this.m_fCurUseTime += Time.deltaTime;
        return true;
    }

    /// <summary>
    /// Only time-type skills get a duration, taken as the State value for this skill's current
    /// points at its row and column in the current car's tree; other types leave the timers alone.
    /// </summary>
    public void UseSkill()
    {
        if (this.GetSkillType() == ESKILL_USE_TYPE.USETYPE_TIME)
        {
            this.m_fCurUseTime = 0f;
            this.m_fMaxUseTime = DataMng.GetTechTreeMng().GetCurTechSkillState((uint) this.GetSkillIndex(), this.m_Row, this.m_Col);
        }
    }
}
