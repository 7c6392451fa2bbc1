/*
 * Loads purchasable package definitions and race reward tables from resource tables, each into a
 * ResMng dictionary keyed by the row's Index. Buying a package first checks with the user info,
 * then creates a new car and matching item for each car index in the package. It then adds cash,
 * unlocks the package tracks in the quick race and time attack scenes, refreshes career and
 * achievements, and saves the user data. Race_Reword turns a finished race's rank into experience
 * and GP using a table row chosen by play mode and room size.
 */
using UnityEngine;

/// <summary>
/// Row shape filled from the table by WinUtil.UTableToST; BuyPackageItem reads Index, AddCarIndex
/// and Identify.
/// </summary>
public class PackageData
{
    public uint Index;
    public int[] AddCarIndex;
    public int[] AddTrackIndex;
    public int[] AddCareerTreeIndex;
    public int AddTQ;
    public float Price;
    public string Identify;
}

public class PackageItem : ResMng
{
    /// <summary>
    /// Resources.Load path, given without a file extension.
    /// </summary>
    private const string m_FName = "ItemData/XML/PackageItem";

    public PackageItem()
    {
        // No exception is caught here, so a missing or unreadable asset makes construction throw,
        // unlike the tool-tip and message loaders.
        ParseData();
    }


    public PackageData GetData(uint Index)
    {
        // Returns null for an unknown index or for a value that is not PackageData.
        return GetDataByIndex(Index) as PackageData;
    }

    private void ParseData()
    {
        UnityTable oUnitTable = new UnityTable();
        TextAsset txtAsset = (TextAsset)Resources.Load(m_FName);
        System.IO.StringReader textReader = new System.IO.StringReader(txtAsset.text);
        oUnitTable.ReadFile((System.IO.TextReader)textReader);
        MakeData(oUnitTable);
    }

    private void MakeData(UnityTable oTable)
    {
        PackageData[] pInfo = WinUtil.UTableToST<PackageData>(oTable);

        //데이터를 읽어 리스트로 구성한다.
        foreach (PackageData item in pInfo)
        {
            // Rows sharing an Index keep only the first.
            Add(item.Index, item);
        }
    }


    public void BuyPackageItem(uint Index)
    {
        PackageData pData = GetData(Index);

        // An unknown package or a refusal from the user info ends the purchase with no changes.
        if (pData == null)
            return;

        // Index is narrowed to a byte, so values above 255 wrap, for example 256 becomes 0.
        if (!DataMng.m_UserInfo.BuyPackageItem((byte)Index))
            return;

        // Both message objects are reused on every pass. Only their fields are read, and each add
        // copies them into new stored objects, so no entries share them.
        GS_ST.GC_AddDefaultCarOk pDefaultCar = new GS_ST.GC_AddDefaultCarOk();
        GS_ST.GC_BuyItem pBuyItem = new GS_ST.GC_BuyItem();
        foreach (int item in pData.AddCarIndex)
        {
            pDefaultCar.uiCarID = DataMng.GetItemMng().CreateCarID();
            pDefaultCar.uiCarItemID = DataMng.GetItemMng().CreateItemID();
            // The car index doubles as the item index, and the default color is taken from it.
            pDefaultCar.iColor = BoResourceManager.GetDefaultColor((uint)item);

            pBuyItem.uiItemIndex = (ushort)item;
            // The car and its item entry share one new item ID, which is what GetCarIDByItemID and
            // DeleteCar use to link them.
            pBuyItem.uiItemID = pDefaultCar.uiCarItemID;
            pBuyItem.iEndDay = 0;

            DataMng.GetMyHavingItemList().AddBuyItem(pBuyItem);
            // The item entry is added first, and AddCar then looks up the item index of
            // uiCarItemID to build the tech tree.
            DataMng.GetMyHavingCarList().AddCar(pDefaultCar);
        }
        // Every successful purchase adds a flat 100, whatever the package.
        DataMng.m_UserInfo.uiCash += 100;

        SceneQuickRace pQuick = ClientMain.GetScene(ESceneID.EScene_QuickRace) as SceneQuickRace;
        // Both scenes must be returned by ClientMain.GetScene with the expected types, or the null
        // result throws here or below.
        pQuick.AddPackageTrack(Index);

        SceneTimeAttack pTimeAttack = ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack;
        pTimeAttack.AddPackageTrack(Index);

        DataMng.GetCareerMng().RefreshActive();
        DataMng.GetAchiveMng().CheckAchivement();
        // Saving comes after every change so the stored data includes the new cars, cash and
        // tracks.
        EFLocalServer.m_LocalDataMng.SaveUserData();

        ClientMain.ShowMessage("IPHONE_COMMON_MSG_2");
    }

    public void BuyPackageItem(string Identify)
    {
        // Buys every package whose Identify matches, not just the first; no match does nothing.
        foreach (PackageData oData in GetValueCollection())
        {
            if (oData.Identify == Identify)
                BuyPackageItem(oData.Index);
        }
    }

    //아이템 식별자를 이용해 index를 찾는다.
    public uint GetPackageItemIndexByIden(string Identify)
    {
        foreach (PackageData oData in GetValueCollection())
        {
            // The first matching package's Index is returned, or 0 when none matches.
            if (oData.Identify == Identify)
                return oData.Index;
        }
        return 0;
    }
}
/// <summary>
/// One reward row per race type; Exp and GP hold four values indexed by rank 0 to 3.
/// </summary>
public class Race_RewordData
{
    public uint Index;
    public string RaceType;
    public int[] Exp = new int[4];
    public int[] GP = new int[4];
}


public class Race_Reword : ResMng
{
    private const string m_FName = "ItemData/XML/RaceReword";

    public Race_Reword()
    {
        // Parses at construction and, like PackageItem, lets load errors propagate.
        ParseData();
    }

    public Race_RewordData GetData(uint Index)
    {
        return GetDataByIndex(Index) as Race_RewordData;
    }

    private void ParseData()
    {
        UnityTable oUnitTable = new UnityTable();
        TextAsset txtAsset = (TextAsset)Resources.Load(m_FName);
        System.IO.StringReader textReader = new System.IO.StringReader(txtAsset.text);
        oUnitTable.ReadFile((System.IO.TextReader)textReader);
        MakeData(oUnitTable);
    }

    private void MakeData(UnityTable oTable)
    {
        Race_RewordData[] pInfo = WinUtil.UTableToST<Race_RewordData>(oTable);

        //데이터를 읽어 리스트로 구성한다.
        foreach (Race_RewordData item in pInfo)
        {
            Add(item.Index, item);
        }
    }

    public GS_ST.GC_FinalResult GetFinalResult(GS_ST.CG_GameResult pGameResult)
    {
        GS_ST.GC_FinalResult pFinalResult = new GS_ST.GC_FinalResult();
        pFinalResult.uiUID = pGameResult.uiUID;
        pFinalResult.btFinalRank = pGameResult.btRank;

        // Exp and GP are written straight into the result's fields.
        GetAddExp(ref pFinalResult.iAddExp, ref pFinalResult.iAddGP,
             pFinalResult.btFinalRank);

        //갱신된 계급 정보를 내려 보낸다.
        if (pFinalResult.uiUID == DataMng.m_UserInfo.uiUID)
        {
            LevelUpRewordData oLevelUpReword = DataMng.GetLevelUpReword().GetNextLevelUpData();

            pFinalResult.iGradeMaxExp = oLevelUpReword.NeededExp;
            pFinalResult.iTotalGP = DataMng.m_UserInfo.iBM + pFinalResult.iAddGP;
        }
        return pFinalResult;
    }

    private void GetAddExp(ref int iAddExp, ref int iAddGP, byte Rank)
    {
        Race_RewordNum eRaceType = Race_RewordNum.Race_Type_None;
        // Pro race maps its sub-type to a reward row. A network race uses 2 plus the room member
        // count, so four members select row 6.
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
        {
            SceneProRace pScene = ClientMain.GetScene(ESceneID.EScene_ProRace) as SceneProRace;
            if (pScene.m_eProRaceType == PRORACE_TYPE.PRORACE_EF5)
                eRaceType = Race_RewordNum.PRORACE_EF5;
            else if (pScene.m_eProRaceType == PRORACE_TYPE.PRORACE_EF3)
                eRaceType = Race_RewordNum.PRORACE_EF3;
            else if (pScene.m_eProRaceType == PRORACE_TYPE.PRORACE_EF1)
                eRaceType = Race_RewordNum.PRORACE_EF1;
        }
        else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_NETWORK)
        {
            //여기서 리스트의 멤버수를 받아온다.
            SceneReady pReadyScene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
            eRaceType = (Race_RewordNum)(2 + pReadyScene.GetRoomMemberMng().GetMemberCount());
        }

        // In any other mode, or with an unmatched pro race type, the outputs are left as they
        // were.
        if (eRaceType != Race_RewordNum.Race_Type_None)
        {
            iAddExp = GetExp(Rank, eRaceType);
            iAddGP = GetGP(Rank, eRaceType);
        }
    }

    private int GetExp(byte Rank, Race_RewordNum eRaceType)
    {
        // The table must contain a row for the race type, or the array read below throws.
        Race_RewordData pRaceReword = GetData((uint)eRaceType);
        // Rank 0xFF takes the lowest non-zero reward, scanning from index 3 down: Exp of 100, 60,
        // 30, 0 gives 30.
        if (Rank == 0xFF)
        {
            for (int i = 3; i >= 0; i--)
            {
                if (pRaceReword.Exp[i] != 0)
                    return pRaceReword.Exp[i];
            }
        }
        // Any other rank indexes the array directly, so it must be 0 to 3.
        return pRaceReword.Exp[Rank];
    }

    private int GetGP(byte Rank, Race_RewordNum eRaceType)
    {
        // Same lookup as GetExp, applied to the GP column.
        Race_RewordData pRaceReword = GetData((uint)eRaceType);
        if (Rank == 0xFF)
        {
            for (int i = 3; i >= 0; i--)
            {
                if (pRaceReword.GP[i] != 0)
                    return pRaceReword.GP[i];
            }
        }
        return pRaceReword.GP[Rank];
    }
}
