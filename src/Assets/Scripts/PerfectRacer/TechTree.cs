/*
 * Holds one car's tech tree as a 4 by 20 grid of Skill cells, tied to a car index for the template
 * and to a car ID for an owned copy. Points arrive by cell (AddSkillPoint, SetSkillPoint), by
 * skill index (ApplyTechTree) or in bulk (ClearSkillPoint, SetSkillMax). Each of these paths ends
 * in ApplyActiveSkill, so the unlock flags are recomputed from the new totals. Requests go out
 * through NetMng.Send and leave the grid unchanged. Most loops visit all 80 cells, so every cell
 * must be filled before they run.
 */
using GS_ST;
using MessageTable;
using System.Collections;
using UnityEngine;

public class TechTree
{
    private uint m_CarID;
    private uint m_CarIndex;
    public const int MAX_COL = 20;
    public const int MAX_ROW = 4;
    /// <summary>
    /// Indexed [row, column]; MakeData fills all four rows through AddSkill before it stores the
    /// tree.
    /// </summary>
    private Skill[,] m_Skill = new Skill[4, 20];

    public void SetCarIndex(uint CarIndex)
    {
        this.m_CarIndex = CarIndex;
    }

    public void SetCarID(uint CarID)
    {
        this.m_CarID = CarID;
    }

    public uint GetCarID()
    {
        return this.m_CarID;
    }

    public uint GetCarIndex()
    {
        return this.m_CarIndex;
    }

    public bool IsHappen(uint SkillIndex)
    {
        return this.GetSkill(SkillIndex).IsHappen();
    }

    public string GetActiveConditionMsg(int Row, int Col)
    {
        Skill skill = this.GetSkill(Row, Col);
        return skill.GetActiveConditionMsg();
    }

    /// <summary>
    /// Creates a fresh Skill for each of the 20 columns of Row from that row's stat strings,
    /// replacing whatever the row held.
    /// </summary>
    public void AddSkill(int Row, BasicTechTree pBasicTechTree)
    {
        for (int i = 0; i < 20; i++)
        {
            Skill skill = new Skill();
            skill.Create(pBasicTechTree.Stat[i], Row, i);
            this.m_Skill[Row, i] = skill;
        }
    }

    /// <summary>
    /// Checks the five-point cap and the user's technical points locally and shows a message when
    /// either check fails. Otherwise it sends a CG_SkillAdd with message code 0x34; the grid itself
    /// is not changed here.
    /// </summary>
    public void AskForAddSkillPoint(int Row, int Col, int point)
    {
        if (this.GetSkill(Row, Col).GetSkillPoint() >= 5)
        {
            ClientMain.ShowMessage("IPHONE_COMMON_MSG_5");
        }
        else if (DataMng.m_UserInfo.uiTechnicalPoint <= 0)
        {
            ClientMain.ShowMessage("IPHONE_COMMON_MSG_6");
        }
        else
        {
            CG_SkillAdd data = new CG_SkillAdd();
            data.btRow = (byte) Row;
            data.btCol = (byte) Col;
            data.btSkillIndex = (byte) this.GetSkill(Row, Col).GetSkillIndex();
            data.uiCarID = this.m_CarID;
            NetMng.Send(0x34, data);
        }
    }

    public void AskForClearSkillPoint()
    {
        CG_SkillInit data = new CG_SkillInit();
        data.uiCarID = this.m_CarID;
        NetMng.Send(0x35, data);
    }

    public void AddSkillPoint(int Row, int Col, int point)
    {
        this.GetSkill(Row, Col).AddSkillPoint(point);
        this.ApplyActiveSkill();
    }

    /// <summary>
    /// Points must already be updated, because the active check reads the new total.
    /// </summary>
    private void ApplyActiveSkill()
    {
        int totalSpentedPoint = this.GetTotalSpentedPoint();
        this.CheckActiveSkill(totalSpentedPoint);
    }

    /// <summary>
    /// TechPointInfo is indexed by skill index, not by cell; entries whose index matches no cell
    /// are skipped.
    /// </summary>
    public void ApplyTechTree(byte[] TechPointInfo)
    {
        for (uint i = 0; i < TechPointInfo.Length; i++)
        {
            Skill skill = this.GetSkill(i);
            if (skill != null)
            {
                skill.SetSkillPoint(TechPointInfo[i]);
            }
        }
        this.ApplyActiveSkill();
    }

    public void ClearSkillPoint()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                this.m_Skill[i, j].SetSkillPoint(0);
            }
        }
        this.ApplyActiveSkill();
    }

    private void CheckActiveSkill(int TotalSpentedPoint)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                this.m_Skill[i, j].SetActiveSkillByCondition(TotalSpentedPoint, this.GetPreSpentedPoint(i, j));
            }
        }
    }

    /// <summary>
    /// Scans row by row and keeps the last match; outRow and outCol are left unchanged if no cell
    /// has the index.
    /// </summary>
    public void FindSkillPos(uint SkillIndex, ref int outRow, ref int outCol)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (this.m_Skill[i, j].GetSkillIndex() == SkillIndex)
                {
                    outRow = i;
                    outCol = j;
                }
            }
        }
    }

    public TechTree CopyInstance()
    {
        TechTree tree = new TechTree();
        tree.SetCarIndex(this.m_CarIndex);
        tree.SetCarID(this.m_CarID);
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                Skill skill = this.m_Skill[i, j].CopyInstance();
                tree.SetSkill(i, j, skill);
            }
        }
        return tree;
    }

    public Skill[] GetActivatedSkill()
    {
        ArrayList list = new ArrayList();
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (this.m_Skill[i, j].IsActive())
                {
                    list.Add(this.m_Skill[i, j]);
                }
            }
        }
        return (Skill[]) list.ToArray(typeof(Skill));
    }

    public Skill GetSkill(int Row, int Col)
    {
        return this.m_Skill[Row, Col];
    }

    /// <summary>
    /// Returns the first cell in row-major order with that index, or null.
    /// </summary>
    public Skill GetSkill(uint Skill_Index)
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (this.m_Skill[i, j].GetSkillIndex() == Skill_Index)
                {
                    return this.m_Skill[i, j];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Walks left from Col-1 to the nearest non-empty cell and returns its points. If none is
    /// found, including when Col is 0, column 0 of the row is read. For Col 5 with cell 4 empty and
    /// cell 3 filled, the points of cell 3 are returned.
    /// </summary>
    public int GetPreSpentedPoint(int Row, int Col)
    {
        if (Col < 0)
        {
            return 0;
        }
        int num = 0;
        for (int i = 1; i <= Col; i++)
        {
            if (!this.m_Skill[Row, Col - i].IsEmpty())
            {
                num = Col - i;
                break;
            }
        }
        return this.m_Skill[Row, num].GetSkillPoint();
    }

    /// <summary>
    /// Percent of the maximum points spent: 45 points over 30 non-empty cells (150 maximum) gives
    /// 30. With no non-empty cells, the float division yields NaN or infinity instead of throwing.
    /// </summary>
    public float GetTechProcessRatio()
    {
        return ((((float) this.GetTotalSpentedPoint()) / ((float) this.GetTotalSkillCount())) * 100f);
    }

    public int GetTotalSkillCount()
    {
        int num = 0;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (!this.m_Skill[i, j].IsEmpty())
                {
                    num++;
                }
            }
        }
        // Each non-empty cell can hold up to five points.
        return (num * 5);
    }

    public int GetTotalSpentedPoint()
    {
        int num = 0;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                num += this.m_Skill[i, j].GetSkillPoint();
            }
        }
        return num;
    }

    public void SetSkill(int Row, int Col, Skill skill)
    {
        this.m_Skill[Row, Col] = skill;
    }

    /// <summary>
    /// Fills every non-empty cell to the five-point cap, then recomputes the unlock flags.
    /// </summary>
    public void SetSkillMax()
    {
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                if (!this.m_Skill[i, j].IsEmpty())
                {
                    this.m_Skill[i, j].SetSkillPoint(5);
                }
            }
        }
        this.ApplyActiveSkill();
    }

    public void SetSkillPoint(int Row, int Col, int point)
    {
        this.GetSkill(Row, Col).SetSkillPoint(point);
        this.ApplyActiveSkill();
    }
}
