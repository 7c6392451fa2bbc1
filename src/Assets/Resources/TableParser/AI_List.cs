/*
 * Loads the AI_List table from Resources into AIData records keyed by their index, then builds
 * room-member packets for computer-controlled racers. GetRoomMemberIn_AI takes a join request,
 * bumps the shared slot counter, derives a level from the requested id and calls GetAIMember.
 * GetAIMember picks a table row not yet used in this room, stamps it with a UID and records it in
 * m_CurAIList. That list and the slot counter are the state shared across calls; AI_CurListClear
 * resets both. GetCurAIInfoList later turns the list into driving-parameter packets.
 */
using System;
using System.Collections;
using UnityEngine;
using System.IO;

/// <summary>
/// One row of the AI list: its cosmetic parts, its driving and booster tuning, and a UID that
/// GetAIMember sets when the row joins a room.
/// </summary>
public class AIData
{
	public uint UID;


    public uint index;
    public string name;
    public int grade;

    public int car;
    public int decal;
    public int sticker1;
    public int sticker2;
    public int sticker3;
    public int sticker4;
    public int frontbumper;
    public int rearbumper;
    public int sideskirt;
    public int wing;
    public int wheel;
    public int tire;
    public int color;

    public float minSteeringAngle;
    public float maxSteeringAngle;
    public float highSpeed;
    public float motorDrag;

    public float maxAcceleration;
    public float maxMotorSpeed;
    public float maxLimitSpeed;

    public float BrakeSpeed;
    public float FrontSideSlip;
    public float BackSideSlip;
    public float driftStartTime;
    public float driftEndTime;

    public float respawnTime;

    public float normalBoosterGageInc;
    public float normalBoosterGageDec;
    public float normalMaxAcceleration;
    public float normalMaxMotorSpeed;
    public float normalMaxLimitSpeed;
	
	public float hyperBoosterInitDec;
    public float hyperBoosterGageDec;
    public float hyperMaxAcceleration;
    public float hyperMaxMotorSpeed;
    public float hyperMaxLimitSpeed;

}

public class AI_List : ResMng
{
    /// <summary>
    /// First UID handed to an AI: slot 1 gets 10001, slot 2 gets 10002, and so on, since
    /// GetRoomMemberIn_AI passes AI_UID_STARTNUM + slot - 1.
    /// </summary>
    public const uint AI_UID_STARTNUM = 10001;

    const string m_AIListFName = "ItemData/XML/AI_List";

    /// <summary>
    /// Rows already placed in the current room; IsDupleAI checks it and GetCurAIInfoList reads it
    /// in insertion order.
    /// </summary>
    private ArrayList m_CurAIList = new ArrayList(); // ÇöÀç ³¯ÀÇ AI
    /// <summary>
    /// Counts AI joins since the last clear, and doubles as the next AI's slot number and UID
    /// offset.
    /// </summary>
    public int m_AISlotIndex;                        // AI ½½¸Ô °ªÀÇ º¯°æ

	public AI_List()
	{
		ParseDataTableAIList();
	}

    public AIData GetAIData(uint Index)
    {
        return GetDataByIndex(Index) as AIData;
    }

	void ParseDataTableAIList()
    {
        UnityTable tempTable = new UnityTable();

        UnityEngine.TextAsset txtAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(m_AIListFName);
        System.IO.StringReader stringReadder = new System.IO.StringReader(txtAsset.text);
        tempTable.ReadFile(stringReadder);
        
        MakeData(tempTable);
    }

    void MakeData(UnityTable oTable)
    {
        AIData[] oData = WinUtil.UTableToST<AIData>(oTable);

        foreach (AIData data in oData)
        {
            Add(data.index, data);
        }
    }

    //???Ì½? AI¸í´ÜÀ» ÃÊ±âÈ­ ½ÃÅ´.
    public void AI_CurListClear()
    {
        // Clearing both together makes the next AI start again at slot 1 and UID 10001, and frees
        // every table index for reuse.
        m_CurAIList.Clear();
        m_AISlotIndex = 0;
    }

    public GS_ST.GC_RoomMemberIn GetRoomMemberIn_AI(GS_ST.CG_JoinRoom_AI pJoinRoomAI)
    {
        GS_ST.GC_RoomMemberIn RInInfo = new GS_ST.GC_RoomMemberIn();

        // Incremented before use, so the first AI after a clear gets slot 1.
        m_AISlotIndex++;

        // 1~20 BEST, 21~40 ³ë¸Ö, 41~60 ¿À¸®Áö³Î, 61~80 °íº£³× ¼øÀ¸·Î ¾Æ¿ôÀ¸¸é 20ÀÛµ¿ÇÒ ¶§¸¶´Ù
        ushort AI_Level = (ushort)(28 - (((int)pJoinRoomAI.iId - 1)/20));

        // The requested id goes through as the AI index; GetAIMember picks a random row only when
        // it is 0 or already taken.
        GS_ST.GC_RoomMemberList RInList = GetAIMember(
            pJoinRoomAI.iId,
            AI_Level,
            (byte)m_AISlotIndex,
            (int)AI_UID_STARTNUM + m_AISlotIndex-1,
            false
        );

        // Copies the shared fields into the join packet; owner, ready and pit-in flags from the
        // list packet are not carried over.
        RInInfo.btSlotIndex = RInList.btSlotIndex;
        RInInfo.iUID = RInList.iUID;
        RInInfo.btNickname = RInList.btNickname;
        RInInfo.btSerialNumber = RInList.btSerialNumber;

        RInInfo.stInfo = RInList.stInfo;
        RInInfo.iGrade = RInList.iGrade;
        RInInfo.btMyClub = RInList.btMyClub;
        RInInfo.btTeam = RInList.btTeam;
        RInInfo.iPCBNode = RInList.iPCBNode;

        RInInfo.btAi = RInList.btAi;

        RInInfo.sIP = RInList.sIP;

        return RInInfo;
    }


    // ÇöÀç Ãß°¡ÇßÀ¸·Á°í ÇÏ´Â AI Å¸ÀÔÀ» ¼ö¿ëÇÒ ¼ö ÀÖ´ÂÁö µÎÄÉÀÌÁö Ã¼Å©
    // CurrentAILsit¿¡ ÀÖ´Â Ã¤·æÀ» ´ÙÀúÀåÇÏ´Â ÆÇ´Ü
    // µÎÄÉÀÌÁö ÆÇ´Ü±ÔÄ¢Àº ±¸Á¶Ã¼ÀÇ AI_Index¸¦ º¸°í È®ÀÎÇÔ
    public bool IsDupleAI(int AI_Index)
    {
        // Linear scan comparing the table index of each AI already placed in this room.
        foreach (AIData temp in m_CurAIList)
        {
            if (temp.index == AI_Index)
                return true;
        }

        return false;
    }

	// GC_RoomMemberList ¸¦ ±¸¼ºÇÏ¿© »ý¼ºÇÑ´Ù.
	public GS_ST.GC_RoomMemberList GetAIMember( int AI_Index, ushort Level, byte iSlotIndex, int iUID, bool IsTeam )
	{
        // A nonzero, unused AI_Index is kept as is. Otherwise an index is drawn from the level's
        // block of 20, (28 - Level) * 20 + 1..20; for Level 27 that is 21 to 40. A taken index is
        // reset to 0 so the next pass draws again.
        while (true)
        {
            // 1~20 ¿øÇÏ´Â ÀÎµ¦½º ¶Ç´Â ·£´ý°ª
            // ÀÎµ¦½º°¡ ÇöÀç °ªÀÌ 0 ÀÏ¶§ ·£´ý°ª È®ÀÎÇÏ°í ±× °ªÀÌ Áßº»µÇ¾ú´ÂÁö È®ÀÎ
            int tempIndex = UnityEngine.Random.Range(1, 21); ;
            if (AI_Index == 0)
            {
                // ·¹º§ ´ë Ç×¸ñÀÌ ÇÕ»ê°ªÀÌ (27~6, 28 - Level º¯¼ö)*20 + º¤ÅÍ °ª
                AI_Index = (28 - Level) * 20 + tempIndex;
            }

            if (IsDupleAI(AI_Index))
            {
                AI_Index = 0;
                continue;
            }
            else
                break;
        }

        AIData RI_tempData = GetAIData((uint)AI_Index);
		
		// °ÔÀÓ¼­¹öÀÇ AI¸®½ºÆ®¿¡ ¾ÈÅÊÀ¸·Î ÀüÇÏ±â À§ÇÑ ÀÓ½Ã ÀÎµ¦½º ÀúÀåÇÔ.
		// AIÅ¬·¡½ºÀÇ °æ¿ì Server.cs³»¿¡ m_iCurAllUserÀÇ ÀÎµ¦½º¿¡¼­ ÀáÀÔ ÈÄ Ã¤À¯¸¦ ÀÎµ¦½º·Î ¾Æ¸§´Ù·Æ Ã³¸®
		// »ý¼º ÈÄ ÀÌ´Ù½Ã  UID¸¦ ÆÐÅ¶ÀÇ UID·Î ¼³Á¤ÇÏ¿© »ç¿ëÇÔ.
		RI_tempData.UID = (uint)iUID;
		
        // Recording the row here is what makes later IsDupleAI calls treat this index as taken.
        m_CurAIList.Add(RI_tempData);

        GS_ST.GC_RoomMemberList RInInfo = new GS_ST.GC_RoomMemberList();
        // The AI member reports the loopback address as its IP.
        RInInfo.sIP = NetMng.GetStringToByte("127.0.0.1", RInInfo.sIP.Length);
        //«Í ½½·ÔÀÎµ¦½º 1~8
        RInInfo.btSlotIndex = iSlotIndex;
        //«Í À¯Àú ÀÎµ¦½º UID

		RInInfo.iUID = iUID;

        //«Í NickName
        RInInfo.btNickname = NetMng.GetStringToByte(RI_tempData.name, RInInfo.btNickname.Length);
        //«Í À¯Àú ID     Salve
        RInInfo.btSerialNumber = NetMng.GetStringToByte("1", RInInfo.btSerialNumber.Length);
        //«Í ¹æÀå ¿©ºÎ     
        RInInfo.btOwner = 0;
        //«Í ·¹µð ¿©ºÎ         
        RInInfo.btReady = 1;
        //«Í ÇÇÆ®ÀÎ ¿©ºÎ
        RInInfo.btPitIn = 0;
        //«Í AI À¯¹«
        RInInfo.btAi = 1;
        //«Í µî±Þ Á¤º¸ 
        RInInfo.iGrade = Level;        //0 ~ 27 <---¥µ¯?Å¤ ?¥´¹?z¸°
        //«Í ?µ¸?¹?¹® Á¤º¸ 
        RInInfo.btMyClub = 0;
        //«Í ?Ò¼?Á¤º¸ 
        if (IsTeam && iSlotIndex > 1)
        {
            RInInfo.btTeam = 1;
        }

        //«Í Å¬·»½Â PCB Node
        RInInfo.iPCBNode = 0;

        // Table values are int, but the packet part fields are ushort, so each is narrowed here;
        // colour stays int.
        RInInfo.stInfo.uiCarItem = (ushort)RI_tempData.car;
        RInInfo.stInfo.uiFrontBumper = (ushort)RI_tempData.frontbumper;
        RInInfo.stInfo.uiRearBumper = (ushort)RI_tempData.rearbumper;
        RInInfo.stInfo.uiSideSkirt = (ushort)RI_tempData.sideskirt;
        RInInfo.stInfo.uiWing = (ushort)RI_tempData.wing;
        RInInfo.stInfo.uiWheel = (ushort)RI_tempData.wheel;
        RInInfo.stInfo.iColor = RI_tempData.color;

        return RInInfo;
    }
    
    // Å¬·¡½ºÀÇ ´õÆÐÅ¥ ·³»æ¿¡ ÀüÇÏ´Â Data
    public GS_ST.GC_RaceAiInfo[] GetCurAIInfoList()
    {
        // Builds one GC_RaceAiInfo per placed AI, in the order they joined; an empty room list
        // gives an empty typed array.
        ArrayList RI_ArrayList = new ArrayList();
        foreach (AIData tempData in m_CurAIList)
        {
            GS_ST.GC_RaceAiInfo tempAiInfo = new GS_ST.GC_RaceAiInfo();

            tempAiInfo.uiAiID               = tempData.UID;
            tempAiInfo.minSteeringAngle     = tempData.minSteeringAngle;
            tempAiInfo.maxSteeringAngle     = tempData.maxSteeringAngle;
            tempAiInfo.highSpeed            = tempData.highSpeed;
            tempAiInfo.motorDrag            = tempData.motorDrag;
            tempAiInfo.maxAcceleration      = tempData.maxAcceleration;
            tempAiInfo.maxMotorSpeed        = tempData.maxMotorSpeed;
            tempAiInfo.maxLimitSpeed        = tempData.maxLimitSpeed;
            tempAiInfo.BrakeSpeed           = tempData.BrakeSpeed;
            tempAiInfo.FrontSideSlip        = tempData.FrontSideSlip;
            tempAiInfo.BackSideSlip         = tempData.BackSideSlip;
            tempAiInfo.driftStartTime       = tempData.driftStartTime;
            tempAiInfo.driftEndTime         = tempData.driftEndTime;
            tempAiInfo.respawnTime          = tempData.respawnTime;
            tempAiInfo.normalBoosterGageInc = tempData.normalBoosterGageInc;
            tempAiInfo.normalBoosterGageDec = tempData.normalBoosterGageDec;
            tempAiInfo.normalMaxAcceleration = tempData.normalMaxAcceleration;
            tempAiInfo.normalMaxMotorSpeed   = tempData.normalMaxMotorSpeed;
            tempAiInfo.normalMaxLimitSpeed   = tempData.normalMaxLimitSpeed;
            tempAiInfo.hyperBoosterInitDec   = tempData.hyperBoosterInitDec;
            tempAiInfo.hyperBoosterGageDec   = tempData.hyperBoosterGageDec;
            tempAiInfo.hyperMaxAcceleration   = tempData.hyperMaxAcceleration;
            tempAiInfo.hyperMaxMotorSpeed    = tempData.hyperMaxMotorSpeed;
            tempAiInfo.hyperMaxLimitSpeed    = tempData.hyperMaxLimitSpeed;

            RI_ArrayList.Add(tempAiInfo);
        }

        return RI_ArrayList.ToArray(typeof(GS_ST.GC_RaceAiInfo)) as GS_ST.GC_RaceAiInfo[];
    }
}
