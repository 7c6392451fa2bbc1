/*
 * Loads the AI level table from Resources once, when the object is built. It turns each row into
 * an AILevelData record and stores it in the inherited ResMng lookup, keyed by its Index, so
 * GetLevelData can return a row by that number.
 */
using System;

public class AILevelData
{
    public uint Index = 0;
    public uint Torque = 0;
    public uint Steer = 0;
    public uint HyperB = 0;
    public uint NormalB = 0;
    public float LoadLength;            // ? ¸?¸³µ?¸?°¢?? ??°? ¸?°§?¸·?
};

// ?¹±×·?Œ¸¦
public class AI_LevelTable : ResMng
{
    const string m_LevelTableFName = "ItemData/XML/AILevelTable";

    public AI_LevelTable()
    {
        ParseDataTableCareerStage();
    }

    public AILevelData GetLevelData(uint Index)
    {
        // The 'as' cast gives null when whatever is stored under Index is not an AILevelData.
        return GetDataByIndex(Index) as AILevelData;
    }

    void ParseDataTableCareerStage()
    {
        UnityTable tempTable = new UnityTable();

        UnityEngine.TextAsset txtAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(m_LevelTableFName);
        System.IO.StringReader stringReadder = new System.IO.StringReader(txtAsset.text);
        tempTable.ReadFile(stringReadder);

        MakeData(tempTable);
    }

    void MakeData(UnityTable oTable)
    {
        AILevelData[] oData = WinUtil.UTableToST<AILevelData>(oTable);

        foreach (AILevelData data in oData)
        {
            Add(data.Index, data);
        }
    }
};
