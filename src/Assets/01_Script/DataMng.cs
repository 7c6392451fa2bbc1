/*
 * Keeps the client's shared game data in static fields, all created together by Init. Init must
 * run before any getter or update method here, because those methods dereference the fields
 * without checks. Server reply structs come in through BuyItem, BuyCashItem, BuyCar, SellItem and
 * ApplyChangeCar. Each one updates the owned item and car lists through ItemMng, then copies the
 * balances or the selected car from the reply into m_UserInfo. GetLicense maps the user's level
 * onto a license tier using the grade constants.
 */
using UnityEngine;

/// <summary>
/// Data를 갖고 있는 Mng Class
/// </summary>
public class DataMng
{
	/// <summary>
	/// These are level thresholds. GetLicense reads GRADE_MAX_EF3 and GRADE_MAX_EF1 as the tier
	/// boundaries.
	/// </summary>
	public const int GRADE_MAX_EF5 = 1;
	public const int GRADE_MAX_EF3 = 21;
	public const int GRADE_MAX_EF1 = 41;
	public const int GRADE_MAX = 55;
	
	public static GS_ST.EfUserCommonInfo	m_UserInfo = null;
	
	public static StringTable				m_StringTable = null;
	public static LoadingToolTip			m_LoadToolTip = null;
	public static GameOption				m_GameOption = null;
	public static GameRecord				m_GameRecord = null;

	/// <summary>
	/// These managers are private and reached only through the static getters below, so they are
	/// null until Init runs.
	/// </summary>
	private static ItemMng					m_ItemMng = null;
	private static GarageMng                m_GarageMng = null;
	private static TrackList                m_TrackList = null;
	private static TechTreeMng				m_TechTreeMng = null;
	private static CareerMng                m_CareerMng = null;
	private static AchiveMng				m_AchiveMng = null;
	private static AI_LevelTable			m_LevelTable = null;
	private static AI_List					m_AIList = null;
	private static LevelUpReword			m_LevelUpReword = null;
	private static Race_Reword				m_RaceReword = null;

    /// <summary>
    /// Forwards to m_ItemMng, so calling this before Init throws a null reference.
    /// </summary>
    public static MyHavingItemList GetMyHavingItemList()
    {
        return m_ItemMng.GetMyHavingItemList();
    }
    public static MyHavingCarList GetMyHavingCarList()
    {
        return m_ItemMng.GetMyHavingCarList();
    }
    public static DeleteUserItem GetDeleteUsertem()
    {
        return m_ItemMng.GetDeleteUsertem();
    }
    public static ItemMng GetItemMng()
    {
        return m_ItemMng;
    }
    public static GarageMng GetGarageMng()
    {
        return m_GarageMng;
    }
    public static TrackList GetTrackList()
    {
        return m_TrackList;
    }
    public static TechTreeMng GetTechTreeMng()
    {
        return m_TechTreeMng;
    }
    public static CareerMng GetCareerMng()
    {
        return m_CareerMng;
    }
    public static AchiveMng GetAchiveMng()
    {
        return m_AchiveMng;
    }
    public static AI_LevelTable GetAILevelTable()
    {
        return m_LevelTable;
    }
    public static AI_List GetAIList()
    {
        return m_AIList;
    }
    public static LevelUpReword GetLevelUpReword()
    {
        return m_LevelUpReword;
    }
    public static Race_Reword GetRaceReword()
    {
        return m_RaceReword;
    }

    /// <summary>
    /// Every field is replaced with a fresh instance, so a second call throws away all loaded
    /// state. Creating GameOption also reads the option file from disk.
    /// </summary>
    public static void Init()
    {
		m_UserInfo		= new GS_ST.EfUserCommonInfo();
        m_StringTable = new StringTable();
		m_LoadToolTip	= new LoadingToolTip();
		m_GameOption	= new GameOption();
		m_GameRecord	= new GameRecord();
		m_ItemMng		= new ItemMng();
		m_GarageMng		= new GarageMng();
		m_TrackList		= new TrackList();
		m_TechTreeMng	= new TechTreeMng();
		m_CareerMng		= new CareerMng();
		m_AchiveMng		= new AchiveMng();
		m_LevelTable	= new AI_LevelTable();
		m_AIList		= new AI_List();
		m_LevelUpReword = new LevelUpReword();
		m_RaceReword	= new Race_Reword();
    }

    public static void BuyItem(GS_ST.GC_BuyItem oBuyItem)
    {
        // The item is added first, then the local BM balance is overwritten with the value from
        // the reply instead of having a price subtracted.
        DataMng.GetMyHavingItemList().AddBuyItem(oBuyItem);
        m_UserInfo.iBM = oBuyItem.iBM;
    }
    public static void BuyCashItem(GS_ST.GC_BuyCashItem pBuyCashItem)
    {
        DataMng.GetMyHavingItemList().AddBuyCashItem(pBuyCashItem);
        m_UserInfo.uiCash = pBuyCashItem.uiCash;
    }
    /// <summary>
    /// The default car reply is recast as a GC_BuyItem, so the car is recorded both as an owned
    /// item and as a car entry. Both currency balances are then taken from the reply.
    /// </summary>
    public static void BuyCar(GS_ST.GC_AddDefaultCarOk oDefaultCar)
    {
        GS_ST.GC_BuyItem buyItem        = new GS_ST.GC_BuyItem();
        buyItem.uiItemID                = oDefaultCar.uiCarItemID;
        buyItem.uiItemIndex             = oDefaultCar.uiItemIndex;
        buyItem.iEndDay                 = oDefaultCar.iEndDay;

        GetMyHavingItemList().AddBuyItem(buyItem);
        GetMyHavingCarList().AddCar(oDefaultCar);

        m_UserInfo.iBM          = oDefaultCar.iBM;
        m_UserInfo.uiCash       = oDefaultCar.uiCash;
    }
    public static void SellItem(GS_ST.GC_SellItem oSellItem)
    {
        // DeleteItem removes the ID from the car list and the item list, so selling a car clears
        // both entries.
        DataMng.DeleteItem(oSellItem.uiItemID);
        m_UserInfo.iBM = oSellItem.iBM;
    }
    public static void DeleteItem(uint uiDeleteItemID)
    {
        // The same ID is used as the key for both lists.
        GetMyHavingCarList().DeleteCar(uiDeleteItemID);
        GetMyHavingItemList().Del(uiDeleteItemID);
    }

    public static bool ApplyChangeCar(GS_ST.GC_SelectDefaultCar oSelDefaultCar)
    {
        // A btRet of 0 is the only value that applies the change. Any other value leaves the
        // current car untouched and returns false.
        if (oSelDefaultCar.btRet == 0)
        {
            m_UserInfo.uiCarID = oSelDefaultCar.uiCarID;            
            m_ItemMng.SetSelectedCar(m_UserInfo.uiCarID);
            return true;
        }
        return false;
    }

    public static _LICENSE_ GetLicense()
    {
        // Traced through the checks: levels 0 to 20 give EF5, levels 21 to 41 give EF3, and 42 or
        // more give EF1. For example, level 41 passes the <= 41 test and gets EF3.
        ushort iLevel = m_UserInfo.GetLevel();

        if (iLevel >= 0 && iLevel < GRADE_MAX_EF3)
        {
            return _LICENSE_.LICENSE_EF5;
        }
        else if (iLevel >= GRADE_MAX_EF3 && iLevel <= GRADE_MAX_EF1)
        {
            return _LICENSE_.LICENSE_EF3;
        }
        else if (iLevel >= GRADE_MAX_EF1)
        {
            return _LICENSE_.LICENSE_EF1;
        }

        // 기본은 EF5로 초기화
        return _LICENSE_.LICENSE_EF5;
    }


	public static void AskForUserInfo(uint UID)
	{
		// Sends request code 56 with no payload.
		NetMng.Send((byte)56);
	}
    
	public static void ResetStringTable()
	{
		// A new table is assigned, so callers that kept a reference to the old StringTable still
		// hold the old instance.
		m_StringTable = null;
		m_StringTable = new StringTable();
	}


}
