/*
 * Builds per-car tech tree templates from a bundled text table and hands out per-car copies. The
 * constructor loads the table through Resources, UnityTable parses it, and MakeData groups its
 * rows four at a time into TechTree objects. Each tree is stored in the base ResMng, keyed by car
 * index. GetTechTreeInstance clones a stored template and stamps the clone with a car ID, so point
 * changes on a car's tree stay off the template.
 */
using System;
using System.IO;
using GS_ST;
using MessageTable;
using UnityEngine;

public class BasicTechTreeMng : ResMng
{
    private const string m_strSkillListFName = "ItemData/XML/BasicTechTree";

    public BasicTechTreeMng()
    {
        this.ParseDataTableSkillList();
    }

    public TechTree GetTechTree(uint carIndex)
    {
        return (this.GetDataByIndex(carIndex) as TechTree);
    }

    /// <summary>
    /// The copy is deep: TechTree.CopyInstance clones every Skill, and each Skill copy gets new
    /// Skill_Info and Skill_Condition objects.
    /// </summary>
    public TechTree GetTechTreeInstance(uint carIndex, uint CarID)
    {
        TechTree techTree = this.GetTechTree(carIndex);
        TechTree tree2 = techTree.CopyInstance();
        tree2.SetCarID(CarID);
        return tree2;
    }

    private void MakeData(UnityTable oTable)
    {
        BasicTechTree[] treeArray = WinUtil.UTableToST<BasicTechTree>(oTable);
        TechTree targetTree = null;
        int num = 0;
        foreach (BasicTechTree tree2 in treeArray)
        {
            // Rows whose Index is 0 and whose Stat_1 is empty are skipped and do not advance the
            // row counter.
            if ((tree2.Index != 0) || !(tree2.Stat_1 == string.Empty))
            {
                // num is the row within the current tree, from 0 to 3; every fourth kept row
                // starts a new tree keyed by that row's Index.
                if (num == 0)
                {
                    targetTree = new TechTree();
                    targetTree.SetCarIndex(tree2.Index);
                }
                // Copies the twenty named columns into the Stat array so TechTree.AddSkill can
                // read them by column number.
                tree2.Stat[0] = tree2.Stat_1;
                tree2.Stat[1] = tree2.Stat_2;
                tree2.Stat[2] = tree2.Stat_3;
                tree2.Stat[3] = tree2.Stat_4;
                tree2.Stat[4] = tree2.Stat_5;
                tree2.Stat[5] = tree2.Stat_6;
                tree2.Stat[6] = tree2.Stat_7;
                tree2.Stat[7] = tree2.Stat_8;
                tree2.Stat[8] = tree2.Stat_9;
                tree2.Stat[9] = tree2.Stat_10;
                tree2.Stat[10] = tree2.Stat_11;
                tree2.Stat[11] = tree2.Stat_12;
                tree2.Stat[12] = tree2.Stat_13;
                tree2.Stat[13] = tree2.Stat_14;
                tree2.Stat[14] = tree2.Stat_15;
                tree2.Stat[15] = tree2.Stat_16;
                tree2.Stat[0x10] = tree2.Stat_17;
                tree2.Stat[0x11] = tree2.Stat_18;
                tree2.Stat[0x12] = tree2.Stat_19;
                tree2.Stat[0x13] = tree2.Stat_20;
                targetTree.AddSkill(num, tree2);
                // The tree is stored only once its fourth row (num 3) is added; a trailing group
                // of fewer than four rows is not stored.
                if (num == 3)
                {
                    base.Add(targetTree.GetCarIndex(), targetTree);
                }
                num++;
                if (num == 4)
                {
                    num = 0;
                }
            }
        }
    }

    private void ParseDataTableSkillList()
    {
        UnityTable table = new UnityTable();
        TextAsset asset = (TextAsset) Resources.Load("ItemData/XML/BasicTechTree");
        StringReader reader = new StringReader(asset.text);
        table.ReadFile(reader);
        this.MakeData(table);
    }
}
