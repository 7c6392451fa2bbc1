/*
 * Holds the career tree table, loaded from Resources when the object is built, and tracks each
 * cell's medal and active flag. Medals enter through SetMedal, either one result at a time or from
 * the server's GC_CareerInfo byte array. Each public entry point that changes medals then calls
 * RefreshActive, which works out again which cells are open from total medal points and the user
 * level. Linked stage data comes from the career manager. The other methods summarise the table as
 * counts, points and a progress fraction, handling grand-prix cells separately from the rest.
 */
using System;
using System.Collections;

public class CareerTree : ResMng
{
    private const string m_strCareerTreeFName = "ItemData/XML/CareerTree";

    public CareerTree()
    {
        ParseDataTableCareerTree();
    }

    public CareerTreeData GetCareerTreeData(uint Index)
    {
        return GetDataByIndex(Index) as CareerTreeData;
    }

    public bool IsClearSell(uint Index)
    {
        // Unlike GetLinkedCSD and GetMedalPointPerOneSell, this has no null check, so Index must
        // be a row of the table.
        return GetCareerTreeData(Index).IsClear();
    }

    public bool IsActiveSell(uint Index)
    {
        return GetCareerTreeData(Index).IsActive();
    }

    /// <summary>
    /// Returns the stage data for each nonzero entry of the cell's LinkedStage, in order, or null
    /// when the cell is unknown. Zeros are dropped, so positions in the result can differ from
    /// positions in LinkedStage; GetSinglePlayResult indexes this compacted array.
    /// </summary>
    public CareerStageData[] GetLinkedCSD(uint Index)
    {
        CareerTreeData CTD = GetCareerTreeData(Index);
        if (CTD != null)
        {
            ArrayList CSDList = new ArrayList();
            foreach (uint StageIndex in CTD.LinkedStage)
            {
                if (StageIndex != 0)
                    CSDList.Add(DataMng.GetCareerMng().GetCareerStageData(StageIndex));
            }

            return CSDList.ToArray(typeof(CareerStageData)) as CareerStageData[];
        }

        return null;
    }

    /// <summary>
    /// Gives 0 for an index not in the table.
    /// </summary>
    public int GetMedalPointPerOneSell(uint Index)
    {
        CareerTreeData CTD = GetCareerTreeData(Index);
        if (CTD != null)
        {
            return CTD.GetMedalPoint();
        }

        return 0;
    }

    /// <summary>
    /// Fraction of cleared cells: 3 cleared out of 12 gives 0.25. With no rows, the float division
    /// 0/0 gives NaN.
    /// </summary>
    public float GetCareerProgress()
    {
        int ClearCount = 0;
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach (CareerTreeData data in treeList)
        {
            if (data.IsClear())
                ++ClearCount;
        }

        return (float)ClearCount / (float)treeList.Length;
    }

    /// <summary>
    /// Non-grand cells other than Attribute_Final must each have GoldNum == 1; if no cell
    /// qualifies, the result is true.
    /// </summary>
    public bool IsAllGoldMedal()
    {
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach (CareerTreeData data in treeList)
        {
            // ±×·£ÇÁ ÇÁ¸®»ê
            if (data.TreeType == (int)CareerTreeType.TreeType_Grand)
            {
                continue;
            }

            // ÃÖÈÄÀÇ ¸Þ´ÞÀ¸·Î °£Å»½Ã
            if (data.TreeAttribute == (int)CareerTreeAttribute.Attribute_Final)
            {
                continue;
            }

            if (data.GoldNum != 1)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Same test as IsAllGoldMedal, but over grand-prix cells only.
    /// </summary>
    public bool IsGrandPrixAllGoldTrophy()
    {
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach (CareerTreeData data in treeList)
        {
            // ±×·£ÇÁ ÇÁ¸®»ê¸¸
            if (data.TreeType != (int)CareerTreeType.TreeType_Grand)
            {
                continue;
            }

            // ÃÖÈÄÀÇ ¸Þ´ÞÀ¸·Î °£Å»½Ã
            if (data.TreeAttribute == (int)CareerTreeAttribute.Attribute_Final)
            {
                continue;
            }

            if (data.GoldNum != 1 )
                return false;
        }

        return true;
    }

    public int GetAllMedalPoint()
    {
        int TotalPoint = 0;
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach (CareerTreeData data in treeList)
        {
            TotalPoint += data.GetMedalPoint();
        }

        return TotalPoint;
    }

    public int GetAllMedalCount(int iType)
    {
        // The range test relies on Prize_GOLD to Prize_Copper being consecutive enum values; any
        // other type, including none, counts 0.
        if (iType < (int)eCareerPrizeType.Prize_GOLD || iType > (int)eCareerPrizeType.Prize_Copper)
            return 0;

        int iMedalCount = 0;
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        // Counts medals on every non-grand cell, including Attribute_Final cells that
        // IsAllGoldMedal skips.
        foreach (CareerTreeData data in treeList)
        {
            // ±×·£ÇÁ ÇÁ¸®»ê
            if (data.TreeType == (int)CareerTreeType.TreeType_Grand)
            {
                continue;
            }

            switch (iType)
            {
                case (int)eCareerPrizeType.Prize_GOLD:
                    iMedalCount = iMedalCount + data.GoldNum;
                    break;
                case (int)eCareerPrizeType.Prize_SILVER:
                    iMedalCount = iMedalCount + data.SilverNum;
                    break;
                case (int)eCareerPrizeType.Prize_Copper:
                    iMedalCount = iMedalCount + data.CopperNum;
                    break;
            }

        }

        return iMedalCount;
    }


    /// <summary>
    /// Mirror of GetAllMedalCount restricted to grand-prix cells, which are counted as trophies.
    /// </summary>
    public int GetAllTrophyCount(int iType)
    {
        if (iType < (int)eCareerPrizeType.Prize_GOLD || iType > (int)eCareerPrizeType.Prize_Copper)
            return 0;

        int iMedalCount = 0;
        CareerTreeData[] treeList = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach (CareerTreeData data in treeList)
        {
            // ±×·£ÇÁ ÇÁ¸®»ê
            if (data.TreeType != (int)CareerTreeType.TreeType_Grand)
            {
                continue;
            }

            switch (iType)
            {
                case (int)eCareerPrizeType.Prize_GOLD:
                    iMedalCount = iMedalCount + data.GoldNum;
                    break;
                case (int)eCareerPrizeType.Prize_SILVER:
                    iMedalCount = iMedalCount + data.SilverNum;
                    break;
                case (int)eCareerPrizeType.Prize_Copper:
                    iMedalCount = iMedalCount + data.CopperNum;
                    break;
            }

        }

        return iMedalCount;
    }

    public CareerTreeData[] GetAllTreeData()
    {
        CareerTreeData[] tmpData = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        return tmpData;
    }

    public void SetMedalAndRefreshActive(uint uIndex, eCareerPrizeType eMedalPrize)
    {
        // The medal is stored first so that RefreshActive's point total already includes it.
        SetMedal(uIndex, eMedalPrize);
        RefreshActive();
    }

    /// <summary>
    /// Asks the linked stage at SubIndex for its result, then overrides the prize for trees that
    /// are not basic. SubIndex must be within the array GetLinkedCSD returns.
    /// </summary>
    public bool GetSinglePlayResult(uint uTreeIndex, int Order, float DiffTime, 
        int RemainHeartNum, int CollectCubeNum, float LapTime, bool bWin, uint SubIndex, out eCareerPrizeType PrizeType)
    {
        // ÇØ´ç CareerTreeData
        CareerStageData[] LinkedCSD = GetLinkedCSD(uTreeIndex);

        bool bRet = LinkedCSD[SubIndex].GetStageResult(Order, DiffTime, RemainHeartNum, CollectCubeNum, LapTime, bWin, out PrizeType);

        // ·¹ÀÌ½º´Â ÇÏ³ª¸¸ È¹µæÇÏ¹Ç·Î, 2¹ø Ã¹¹øÂ°ÀÎ µ¿½Ã¿¡ ÁøÇàÇÏ´Â ·¹ÀÌ½º¿¡ ´ëÇÑ °á°ú´Â 
        // °÷°±ÈÖÀÌ ¾øÀÌ ¹«Á¶°Ç None Ã³¸®
        CareerTreeType eTreeType = GetCareerTreeData(uTreeIndex).GetTreeType();
        if( eTreeType != CareerTreeType.TreeType_Basic)
        {
            // In non-basic trees the first two linked stages never award a prize, whatever
            // GetStageResult returned; the return value is left unchanged.
            if (SubIndex < 2)       // NOW RACE 2°³°¡ Á¦ÀÏ Ã¹¹øÂ° output
                PrizeType = eCareerPrizeType.Prize_None;        // ¹«Á¶°Ç None
        }

        // ±×·£ÇÁ ÇÁ¸®»êÀÇ °æ¿ì ½ÇÆÐÇß´Ù°í ÇØµµ Æ®·ÎÇÇ´Â ÁÙ ¼ö ÀÖ´Ù.
        // *ÁÖÀÇ iType°úTreeAttribute°¡ °°´Ù°í ¹ÏÁö¸»°Í..

        return bRet;
    }

    public void SetCareerMedalInfo( GS_ST.GC_CareerInfo pCareerInfo )
    {
        // GC_CareerInfo.btMedalInfo¿¡ ÀúÀåµÇ´Â °ªÀº CareerTreeData.Index

        // °ø½Ä ¹®¼­¿¡ ¸í½ÃµÇ¾îÀÖÁö´Â ¾Ê´Ù. 
        // ¹«Á¶°Ç Ã³À½ºÎÅÍ ºÎÅÍ 100°³¸¸ °¡Á®¿Í¼­ ÀúÀåÇÏ°í, 100°³ ÀÌÈÄÀÇ Á¤º¸´Â ¹«½ÃÇÑ´Ù.
        for (uint i = 0; i < pCareerInfo.btMedalInfo.Length; ++i )
        {
            // Byte i holds the prize for cell index i+1, so byte 0 is cell 1. Unknown indices are
            // ignored by SetMedal, and because SetMedal never downgrades, a lower stored medal
            // cannot replace a higher one.
            SetMedal(i+1, (eCareerPrizeType)pCareerInfo.btMedalInfo[i]);
        }

        // Called once after the whole array is applied, not per cell.
        RefreshActive();
    }

    public GS_ST.GC_CareerInfo GetCareerInfo()
    {
        GS_ST.GC_CareerInfo CareerInfo = new GS_ST.GC_CareerInfo();

        int iCnt = 0;
        CareerTreeData[] treeList = GetAllTreeData();
        foreach (CareerTreeData data in treeList)
        {
            // Inverse of SetCareerMedalInfo: cell Index 1 to 100 goes to byte Index-1, and cells
            // outside that range are left out of the packet.
            iCnt = (int)data.Index - 1;
            if (iCnt < 0 || iCnt >= 100)
                continue;

            CareerInfo.btMedalInfo[iCnt] = (byte)data.GetPrize();
        }

        return CareerInfo;
    }

    /// <summary>
    /// Keeps only the best medal per cell. Gold clears silver and copper; silver is ignored once
    /// gold is held; copper is ignored once gold or silver is held. For example, gold then silver
    /// leaves gold, and any other prize value changes nothing.
    /// </summary>
    void SetMedal(uint uIndex, eCareerPrizeType eMedalPrize)
    {
        CareerTreeData CTD = GetCareerTreeData(uIndex);
        if (CTD == null)
            return;

        switch (eMedalPrize)
        {
            // ±ÞÀÌ µé¾î¿Ô´Ù¸é ÀÌ ¸Þ´ÞÀº ±Ý»öÀÌ´Ù.
            case eCareerPrizeType.Prize_GOLD:
                CTD.GoldNum = 1;
                CTD.SilverNum = 0;
                CTD.CopperNum = 0;
                break;
            // ÀÌ¹Ì ÀÌÀü¿¡ ±Þ ÁßÀ» ´ä¾ÒÀ¸´Ï »ö±ò ¹Ù²Ù±â°¡ ¾È µÈ´Ù.
            case eCareerPrizeType.Prize_SILVER:
                if (CTD.GoldNum > 0)
                    return;
                CTD.SilverNum = 1;
                CTD.CopperNum = 0;
                break;
            case eCareerPrizeType.Prize_Copper:
                if (CTD.GoldNum > 0 || CTD.SilverNum > 0)
                    return;
                CTD.CopperNum = 1;
                break;
        }
    }

    /// <summary>
    /// A cell is active only if every linked stage accepts the current total medal points and user
    /// level; a cell with no linked stages stays active because the loop never runs.
    /// </summary>
    public void RefreshActive()
    {
        bool bNew = false;
        int MedalPoint = GetAllMedalPoint();
        CareerTreeData[] CTD = ToArray(typeof(CareerTreeData)) as CareerTreeData[];
        foreach( CareerTreeData data in CTD )
        {
            CareerStageData[] LinkedStage =  GetLinkedCSD(data.Index);

            bool bActive = true;
            for( int i=0; i<LinkedStage.Length; ++i)
            {
                // ·¹º§ Â÷ÀÌ 5°³ ÀÌÇÏ ¿©¾ßÇÔ.. ±âÁØÀ» ¸ô¶ó °íÃßÀÚ.
                if(!LinkedStage[i].IsPossibleActive(MedalPoint, DataMng.m_UserInfo.GetLevel()))
                    bActive = false;
            }

            // Notes whether any cell went from inactive to active in this pass, so the message
            // below appears once however many cells open.
            if (data.bActive == false && bActive == true)
                bNew = true;

            SetActive(data.Index, bActive);
        }
        
        // ½Å±Ô¿Ü¿ì½Ç °»½Å ±âÁØÀ¸·Î Ã³¸®ÇÒ°Í or °ÔÀû¿¡ Æ¯ÁöµÊ.
        // ÀÎ°ÔÀÓÀÏ¶§ ÇÑÀÛ¿¡ 2 ½ºÅØÀÌ»ó ¿­¸®Áö ¾Ê´Â À¯Àú°¡ 2ÆäÀÌÁî ÈÄ ½Ã»ó½Ã ÇÑ ¹ø ¾Ë¸² Ãâ·Â

        if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game
            || ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Premium)
        {
            if (bNew)
            {
                ClientMain.ShowMessage("NEWCAREER_STAGE_OPEN");
            }
        }
    }

    void SetActive(uint Index, bool bActive)
    {
        CareerTreeData CTD = GetCareerTreeData(Index);
        if (CTD != null)
        {
            CTD.bActive = bActive;
        }
    }

    void ParseDataTableCareerTree()
    {
        UnityTable tempTable = new UnityTable();

        UnityEngine.TextAsset txtAsset = (UnityEngine.TextAsset)UnityEngine.Resources.Load(m_strCareerTreeFName);
        System.IO.StringReader stringReadder = new System.IO.StringReader(txtAsset.text);
        tempTable.ReadFile(stringReadder);

        MakeData(tempTable);
    }

    void MakeData(UnityTable oTable)
    {
        CareerTreeData[] oData = WinUtil.UTableToST<CareerTreeData>(oTable);

        foreach (CareerTreeData data in oData)
        {
            // ÇÇ¾î°ü·Ã¸®½ºÆ®´Â ¼º´É¶§¹®¿¡ ³ÑÀå
            // Çªµû.
            switch ((ClientApp.eClientPlatform)UnityEngine.Application.platform)
            {
                case ClientApp.eClientPlatform.IPhonePlayer:
                case ClientApp.eClientPlatform.AndroidPlayer:
                case ClientApp.eClientPlatform.WindowsPlayer:
                    {
                        if (data.TreeAttribute == (int)CareerTreeAttribute.Attribute_Normal)
                            Add(data.Index, data);
                    }
                    break;
                default:
                    {
                        Add(data.Index, data);
                    }
                    break;
            }
        }
    }
}
