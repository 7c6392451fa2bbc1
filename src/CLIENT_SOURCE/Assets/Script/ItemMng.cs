/*
 * Holds the client-side item catalogue, which is loaded once from a Resources table into a ResMng
 * keyed by item table index, together with the player's owned items, owned cars and pending
 * deletions. Most lookups first turn a player item ID into a table index through the owned-item
 * list, then read that row's ItemData for its type, attach slot and applicable cars. The purchase
 * and sell helpers check balances, level and equip state, and build buy results with freshly
 * generated random IDs, expiry times and refunds. Two further data classes sit alongside: a
 * level-up reward table and a plain tooltip record.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
/// <summary>
/// Two kinds of key run through this class. A uint "ItemID" or "CarID" identifies one owned
/// instance, and a UInt16 "Index" identifies a catalogue row; several overloads differ only in
/// which of the two they expect.
/// </summary>
public class ItemMng
{
    /// <summary>
    /// One catalogue row, filled from the item table by WinUtil.UTableToST. The sequential, pack-1
    /// layout and the fixed SizeConst arrays tie the field order and array lengths to that row
    /// format. ToApplyCarIndex and AttachPart are overwritten after loading by MakeItemData.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ItemData
    {
        public UInt16 Index;
        public string Name;
        public byte ItemType;
        public byte MinGrade;
        public string IconName;
        public byte SellType;
        public byte EnergyType;
        public byte IsSell;
        public byte IsConsume;
        public int UISpeed;
        public int UIAcceleration;
        public int UIBooster;
        public int UIControl;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_VABILITY_NUM)]
        public float[] Ability = new float[MAX_VABILITY_NUM];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        // Price[0] : 1Week , Price[1] : 2Week , Price[2] : 4Week , Price[3] : Consume
        public int[] Price = new int[4];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_VABILITY_NUM)]
        public string[] VAbility = new string[MAX_VABILITY_NUM];
        /// <summary>
        /// After loading, this holds null when the item fits every car; otherwise it lists the
        /// table indexes of the cars the item applies to, as built by MakeApplyCarIndex.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_APPLYCARINDEX_NUM)]
        // CAR, DRIVER, STIKCER, DECAL
        public UInt16[] ToApplyCarIndex = new UInt16[MAX_APPLYCARINDEX_NUM];
        public // 차량 사이즈
        string VisualName;

        public // config
        float minSteeringAngle;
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

        public // text
        string ExplainString_en;
        public string ExplainString_jp;
        public string ExplainString_kr;
        public string ExplainString_it;
        public string ExplainString_de;
        public string ExplainString_ru;
        public string ExplainString_es;
        public string ExplainString_cn;
        public string ExplainString_fr;
        /// <summary>
        /// Filled with an ATTACHEDPART value by MakeAttachedPart after the row is loaded, whatever
        /// the table supplied.
        /// </summary>
        public int AttachPart;
    }
    public enum ABILITY
    {
        MaxMoterSpeed,
        MaxLimitSpeed,
        MaxAcceleration,
        NormalMaxAcceleration,
        NormalBoosterGageDec,
        HyperBoosterGageDec,
        BrakeSpeed,
        MinSteeringAngle,
    }
    /// <summary>
    /// Values fall into three numbered groups: stickers are 1–4, tuning chips 11–15, and equipment
    /// 21–26 (WHEEL 21 up to TIRE 26), so ATTACH_MAX is 27.
    /// </summary>
    public enum ATTACHEDPART
    {
        ATTACH_NONE = 0,
        // 스티커
        ATTACH_TOP,
        ATTACH_FRONT,
        ATTACH_SIDE_L,
        ATTACH_SIDE_R,
        // 튜닝
        ATTACH_BODY = 11,   // 흔들림 방지
        ATTACH_BRAKE,       // 제동력
        ATTACH_BOOSTER,     // 부스터 게이지 충전
        ATTACH_ENGINE,      // 엔진력
        ATTACH_STEERING,    // 좌우 조종력
        // 장비
        ATTACH_WHEEL = 21,
        ATTACH_WING,
        ATTACH_FRONTBUMPER,
        ATTACH_REARBUMPER,
        ATTACH_SIDESKIRT,
        ATTACH_TIRE,
        ATTACH_MAX
    }
    /// <summary>
    /// IT_CAR_PART is 10, so IT_MAX is 11 and IT_ERROR is 12. IT_CAR_NORMAL and PART_CAR are
    /// aliases equal to IT_CAR, which is 0. ItemData.ItemType is compared against these as a byte.
    /// </summary>
    public enum ITEMTYPE
    {
        IT_CAR,  // xml에서 car type과 일치시켜줘야 된다.
        IT_DRIVER, // 드라이버
        IT_COLOR,
        IT_DECAL,
        IT_STICKER,
        IT_CHIPSET,
        IT_CAR_PART = 10,
        IT_MAX,
        IT_ERROR,
        IT_CAR_NORMAL = IT_CAR,   // 자동차 (판매시)
        PART_CAR = IT_CAR,        // 자동차 (삭제시)
    }
    public enum enumSellType
    {
        CASH = (int)ItemSellType.ESellType_CASH,
    }

    /// <summary>
    /// Owned car IDs are drawn from [200000, 300000) and owned item IDs from [300000, 500000). The
    /// two ranges meet at 300000 without overlapping, which CreateCarID relies on.
    /// </summary>
    public const int CAR_ID_START_NUM = 200000; //< 중복되면 안됨
    public const int CAR_ID_END_NUM   = 300000; //< 중복되면 안됨

    public const int ITEM_ID_START_NUM = 300000; //< 중복되면 안됨
    public const int ITEM_ID_END_NUM   = 500000; //< 중복되면 안됨

    /// <summary>
    /// Sentinels for GetItemListByCondition: a car index of 0 and a minimum grade of -1 together
    /// mean "no car or grade filter".
    /// </summary>
    public const int IGNORE_SELECTED_CAR = 0;
    public const int IGNORE_EQUIP_LEVEL = -1;

    
    /// <summary>
    /// m_ItemList is the catalogue keyed by table index. The two owned lists are looked up by owned
    /// item ID and owned car ID respectively.
    /// </summary>
    ResMng m_ItemList = new ResMng();
    MyHavingItemList m_MyHavingItemList = new MyHavingItemList();
    MyHavingCarList m_MyHavingCarList = new MyHavingCarList();
    DeleteUserItem m_DeleteUserItem = new DeleteUserItem();
    const int MAX_PRICE_NUM = 4;
    const int MAX_APPLYCARINDEX_NUM = 20;
    const int MAX_VABILITY_NUM = 10;
    const string m_strItemListFName = "ItemData/XML/Item";
    /// <summary>
    /// Cached table index of the selected car. It is 0 until SetSelectedCar runs and is not
    /// refreshed from DataMng.m_UserInfo.uiCarID automatically.
    /// </summary>
    ushort m_iSelectedCarIdex;

    /// <summary>
    /// Construction parses the catalogue at once, so every lookup below can assume m_ItemList is
    /// populated.
    /// </summary>
    public ItemMng()
    {
        ParseDataTableItemList();
    }
    public MyHavingItemList GetMyHavingItemList()
    {
        return m_MyHavingItemList;
    }
    public MyHavingCarList GetMyHavingCarList()
    {
        return m_MyHavingCarList;
    }
    public DeleteUserItem GetDeleteUsertem()
    {
        return m_DeleteUserItem;
    }
    /// <summary>
    /// Reads the car whose ID is in DataMng.m_UserInfo.uiCarID, independently of the cached
    /// m_iSelectedCarIdex.
    /// </summary>
    public GS_ST.EfCarInfo GetSelectedCarInfo()
    {
        return (GS_ST.EfCarInfo)m_MyHavingCarList.GetDataByIndex((uint)DataMng.m_UserInfo.uiCarID);
    }
    public uint GetSelectedCarPartIndex(GS_ST._CAR_PARTS_ ePart)
    {
        return m_MyHavingCarList.GetIndexByPart((uint)DataMng.m_UserInfo.uiCarID, ePart);
    }
    public UInt16 GetSelectedCarIndex()
    {
        return m_iSelectedCarIdex;
    }
    /// <summary>
    /// Converts an owned car ID to its catalogue index through FindCarIndex. An unknown ID logs a
    /// warning and caches 0.
    /// </summary>
    public void SetSelectedCar(uint uiCarID)
    {
        m_iSelectedCarIdex = FindCarIndex(uiCarID);
    }
    public ResMng GetAllItemList()
    {
        return m_ItemList;
    }
    public ItemData GetItemData(uint ItemIndex)
    {
        return (ItemData)m_ItemList.GetDataByIndex(ItemIndex);
    }
    /// <summary>
    /// Resolves the owned item ID to a table index, then uses the UInt16 overload. An unknown ID
    /// becomes index 0.
    /// </summary>
    public ATTACHEDPART GetAttachedPart(uint ItemID)
    {
        return GetAttachedPart(FindItemIndex(ItemID));
    }
    public ATTACHEDPART GetAttachedPart(UInt16 ItemIndex)
    {
        return (ATTACHEDPART)GetItemData(ItemIndex).AttachPart;
    }
    /// <summary>
    /// With both sentinels set, every item of eType is returned. Otherwise an item passes if its
    /// MinGrade is at least iMinGrade and it can fit CarIndex. For example, with iMinGrade 5 an
    /// item of grade 3 is skipped, while one of grade 7 is kept only if its ToApplyCarIndex is null
    /// or contains CarIndex.
    /// </summary>
    public ItemData[] GetItemListByCondition(UInt16 CarIndex, int iMinGrade, ITEMTYPE eType)
    {
        ArrayList ItemList = new ArrayList();

        ICollection CurCollection = m_ItemList.GetValueCollection();
        foreach (ItemData Item in CurCollection)
        {
            if ((int)eType == Item.ItemType) // 대상 아이템 타입
            {
                if (iMinGrade == IGNORE_EQUIP_LEVEL && CarIndex == IGNORE_SELECTED_CAR)
                {
                    ItemList.Add(Item);
                }
                else
                {
                    // MinGrade is a byte, so when iMinGrade is -1 with a real car index, no item
                    // is skipped here and only the car filter applies.
                    if (Item.MinGrade < iMinGrade)
                        continue;

                    if (IsUseItem(CarIndex, Item))
                        ItemList.Add(Item);
                }
            }
        }

        // 리턴
        return (ItemData[])ItemList.ToArray(typeof(ItemData));
    }
    public bool IsCanUseItemToSelectedCar(uint ItemID) // 현재 선택된 차량에 사용 가능한가
    {
        return IsCanUseItemToCar(ItemID, GetSelectedCarIndex());
    }
    public bool IsCanUseItemToCar(uint ItemID, UInt16 CarIndex)
    {
        UInt16 iItemIndex = FindItemIndex(ItemID);
        // FindItemIndex returns 0 for an ID that is not owned, and that is treated as "cannot
        // use".
        if (iItemIndex > 0)
        {
            ItemData item = GetItemData(iItemIndex);
            return IsUseItem(CarIndex, item);
        }
        return false;
    }
    public string GetItemName(UInt16 ItemIndex)
    {
        ItemData item = GetItemData(ItemIndex);
        if (item != null)
        {
            return item.Name;
        }
        return string.Empty;
    }
    public string GetVisualName(UInt16 ItemIndex)
    {
        ItemData item = GetItemData(ItemIndex);
        if (item != null)
        {
            return item.VisualName;
        }
        return string.Empty;
    }
    public ITEMTYPE GetItemType(UInt16 ItemIndex)
    {
        ItemData item = GetItemData(ItemIndex);
        if (item != null)
        {
            return (ITEMTYPE)item.ItemType;
        }
        return ITEMTYPE.IT_ERROR;
    }
    /// <summary>
    /// Picks the description for ClientMain.LANGUAGETYPE. Any language not listed, including
    /// English, falls back to ExplainString_en.
    /// </summary>
    public string GetItemExplain(UInt16 ItemIndex)
    {
        ItemData item = GetItemData(ItemIndex);
        if (item != null)
        {
            switch (ClientMain.LANGUAGETYPE)
            {
                case _LANGUAGETYPE_.kr:
                    return item.ExplainString_kr;
                case _LANGUAGETYPE_.jp:
                    return item.ExplainString_jp;
                case _LANGUAGETYPE_.it:
                    return item.ExplainString_it;
                case _LANGUAGETYPE_.de:
                    return item.ExplainString_de;
                case _LANGUAGETYPE_.ru:
                    return item.ExplainString_ru;
                case _LANGUAGETYPE_.es:
                    return item.ExplainString_es;
                case _LANGUAGETYPE_.cn:
                    return item.ExplainString_cn;
                case _LANGUAGETYPE_.fr:
                    return item.ExplainString_fr;
                default:
                    return item.ExplainString_en;
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// This is a two-step lookup: car ID to EfCarInfo, then that car's uiCarItemID to the owned
    /// item, whose uiItemIndex is the catalogue row. A miss at either step warns and returns 0.
    /// </summary>
    public UInt16 FindCarIndex(uint CarID)  // 차량 ID로 인덱스 찾기
    {
        object objCarInfo = m_MyHavingCarList.GetDataByIndex(CarID);
        if(objCarInfo == null)
        {
            ClientMain.WarningMsg("FindCarIndex Func() CAR_ID ERROR - FIND FAILED  CAR_ID : " + CarID);
            return 0;
        }
        
        GS_ST.EfCarInfo CarInfo = (GS_ST.EfCarInfo)objCarInfo;
        objCarInfo = m_MyHavingItemList.GetDataByIndex(CarInfo.uiCarItemID);

        if(objCarInfo == null)
        {
            ClientMain.WarningMsg("FindCarIndex Func() CAR_ID ERROR - FIND FAILED  CAR_ID : " + CarID);
            return 0;
        }
        
        GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)objCarInfo;

        return ItemInfo.uiItemIndex;
    }
    /// <summary>
    /// Returns 0 when the ID is not among the owned items; callers use 0 as "not found".
    /// </summary>
    public UInt16 FindItemIndex(uint ItemID)
    {
        object objItemInfo = m_MyHavingItemList.GetDataByIndex(ItemID);
        if(objItemInfo == null)
            return 0;

        GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)objItemInfo;

        return ItemInfo.uiItemIndex;
    }
    /// <summary>
    /// For every owned item whose catalogue index matches, this looks up the car built on that item
    /// and collects its car ID. Two owned copies of the same car model therefore give two IDs.
    /// </summary>
    public uint[] FindCarIDListByIndex(uint CarIndex)
    {
        ArrayList CarIDList = new ArrayList();

        // 전체 아이템을 돌면서 인덱스가 같으면 아이템 ID를 얻는다
        foreach (object temp in m_MyHavingItemList.ToCopyArray())
        {
            GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)temp;
            if (ItemInfo.uiItemIndex == CarIndex)
            {
                GS_ST.EfCarInfo Car = m_MyHavingCarList.GetCarInfoByItemID(ItemInfo.uiItemID);

                CarIDList.Add(Car.uiCarID);
            }
            
        }
        return (uint[])CarIDList.ToArray(typeof(uint));
    }
    public uint[] FindItemIDListByIndex(uint ItemIndex)
    {
        ArrayList CarIDList = new ArrayList();

        // 전체 아이템을 돌면서 인덱스가 같으면 아이템 ID를 얻는다
        foreach (object temp in m_MyHavingItemList.ToCopyArray())
        {
            GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)temp;

            if (ItemInfo.uiItemIndex == ItemIndex)
            {
                CarIDList.Add(ItemInfo.uiItemID);
            }
        }
        return (uint[])CarIDList.ToArray(typeof(uint));
    }
    public uint[] FindCarIDListByType(ITEMTYPE eType)
    {
        ArrayList CarIDList = new ArrayList();

        // 전체 아이템을 돌면서 차량 타입이면 차량ID를 얻는다.
        foreach (object temp in m_MyHavingItemList.ToCopyArray())
        {
            GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)temp;
            if (GetItemType(ItemInfo.uiItemIndex) == eType)
            {
                GS_ST.EfCarInfo Car = m_MyHavingCarList.GetCarInfoByItemID(ItemInfo.uiItemID);
                
                CarIDList.Add(Car.uiCarID);
            }
        }
        return (uint[])CarIDList.ToArray(typeof(uint));
    }
    public uint[] FindItemIDListByType(ITEMTYPE eType)
    {
        ArrayList CarID = new ArrayList();

        foreach (object temp in m_MyHavingItemList.ToCopyArray())
        {
            GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)temp;
            if (GetItemType(ItemInfo.uiItemIndex) == eType)
            {
                CarID.Add(ItemInfo.uiItemID);
            }
        }
        return (uint[])CarID.ToArray(typeof(uint));
    }
    /// <summary>
    /// Collects owned item IDs whose catalogue type equals either of the two types.
    /// </summary>
    public uint[] FindItemIDListBy2Type(ITEMTYPE eType1, ITEMTYPE eType2)
    {
        ArrayList CarID = new ArrayList();

        foreach (object temp in m_MyHavingItemList.ToCopyArray())
        {
            GS_ST.EfNormalItemInfo ItemInfo = (GS_ST.EfNormalItemInfo)temp;
            if (GetItemType(ItemInfo.uiItemIndex) == eType1 ||
                GetItemType(ItemInfo.uiItemIndex) == eType2)
            {
                CarID.Add(ItemInfo.uiItemID);
            }
        }
        return (uint[])CarID.ToArray(typeof(uint));
    }
    /// <summary>
    /// Gathers owned item IDs of the type and part with no car filter, since 0 is passed, then maps
    /// each to its table index. Owned copies sharing an index appear once per copy.
    /// </summary>
    public uint[] FindIndexDByCondition(ITEMTYPE eType, ATTACHEDPART ePart)
    {
        uint[] ItemID = FindItemIDByCondition(eType, ePart, 0);

        ArrayList ItemIndex = new ArrayList();

        foreach (uint Temp in ItemID)
            ItemIndex.Add(FindItemIndex(Temp));


        return (uint[])ItemIndex.ToArray(typeof(uint));
    }
    /// <summary>
    /// Starts from every owned item ID of eType. ATTACH_NONE disables the part check, and an
    /// iCarIndex of 0 disables the car check. For example, (IT_STICKER, ATTACH_TOP, 0) keeps every
    /// owned top sticker.
    /// </summary>
    public uint[] FindItemIDByCondition(ITEMTYPE eType, ATTACHEDPART ePart, UInt16 iCarIndex)
    {
        ArrayList CarID = new ArrayList();

        uint[] ItemID = FindItemIDListByType(eType);

        foreach (uint ID in ItemID)
        {
            if (ATTACHEDPART.ATTACH_NONE != ePart)
            {
                // The argument is a uint item ID, so the overload that first resolves it through
                // FindItemIndex is the one called.
                if (GetAttachedPart(ID) == ePart)
                {
                    if (iCarIndex == 0)
                    {
                        CarID.Add(ID);
                    }
                    else
                    {
                        if (IsCanUseItemToCar(ID, iCarIndex))
                        {
                            CarID.Add(ID);
                        }
                    }
                }
            }
            else
            {
                if (iCarIndex == 0)
                {
                    CarID.Add(ID);
                }
                else
                {
                    if (IsCanUseItemToCar(ID, iCarIndex))
                    {
                        CarID.Add(ID);
                    }
                }
            }
        }
        return (uint[])CarID.ToArray(typeof(uint));
    }
    /// <summary>
    /// Two overloads, one for an owned item ID (uint) and one for a table index (UInt16), are
    /// chosen by the argument's static type and passed on to the car list.
    /// </summary>
    public uint FindHowEquipedCar(uint ItemID)
    {
        return GetMyHavingCarList().FindHowEquipedCar(ItemID);
    }
    public uint FindHowEquipedCar(UInt16 ItemIndex)
    {
        return GetMyHavingCarList().FindHowEquipedCar(ItemIndex);
    }
    /// <summary>
    /// Linear search of the catalogue. It returns the first matching row's Index, or -1 if none
    /// matches.
    /// </summary>
    public int GetIndexByName(string strItemName)
    {
        ICollection CurCollection = m_ItemList.GetValueCollection();
        foreach (ItemData Item in CurCollection)
        {
            if (Item.Name == strItemName)
                return Item.Index;
        }
        return -1;
    }
    public GS_ST._CAR_PARTS_ FindCarPart(uint ItemID)
    {
        UInt16 uItemIndex = FindItemIndex(ItemID);
        return GetCarPart(uItemIndex);
    }
    /// <summary>
    /// Decals and colours map by item type alone. Every other item maps through its AttachPart, so
    /// both the item type and the attach slot must be set before this gives a real slot.
    /// </summary>
    public GS_ST._CAR_PARTS_ GetCarPart(UInt16 uItemIndex)
    {
        ItemData item = GetItemData(uItemIndex);
        if (item.ItemType == (byte)ITEMTYPE.IT_DECAL)
        {
            return GS_ST._CAR_PARTS_.CP_DECAL;
        }
        else if (item.ItemType == (byte)ITEMTYPE.IT_COLOR)
        {
            return GS_ST._CAR_PARTS_.CP_COLOR;
        }
        else
        {
            // ATTACHEDPART
            switch ((ATTACHEDPART)item.AttachPart)
            {
                case ATTACHEDPART.ATTACH_TOP:
                    return GS_ST._CAR_PARTS_.CP_STICKER1;
                case ATTACHEDPART.ATTACH_FRONT:
                    return GS_ST._CAR_PARTS_.CP_STICKER2;
                case ATTACHEDPART.ATTACH_SIDE_L:
                    return GS_ST._CAR_PARTS_.CP_STICKER3;
                case ATTACHEDPART.ATTACH_SIDE_R:
                    return GS_ST._CAR_PARTS_.CP_STICKER4;
                case ATTACHEDPART.ATTACH_FRONTBUMPER:
                    return GS_ST._CAR_PARTS_.CP_FRONTBUMPER;
                case ATTACHEDPART.ATTACH_REARBUMPER:
                    return GS_ST._CAR_PARTS_.CP_REARBUMPER;
                case ATTACHEDPART.ATTACH_SIDESKIRT:
                    return GS_ST._CAR_PARTS_.CP_SIDESKIRT;
                case ATTACHEDPART.ATTACH_WING:
                    return GS_ST._CAR_PARTS_.CP_WING;
                case ATTACHEDPART.ATTACH_WHEEL:
                    return GS_ST._CAR_PARTS_.CP_WHEEL;
                case ATTACHEDPART.ATTACH_TIRE:
                    return GS_ST._CAR_PARTS_.CP_TIRE;
                case ATTACHEDPART.ATTACH_BODY:
                    return GS_ST._CAR_PARTS_.CP_TUNEUP1;
                case ATTACHEDPART.ATTACH_BRAKE:
                    return GS_ST._CAR_PARTS_.CP_TUNEUP2;
                case ATTACHEDPART.ATTACH_BOOSTER:
                    return GS_ST._CAR_PARTS_.CP_TUNEUP3;
                case ATTACHEDPART.ATTACH_ENGINE:
                    return GS_ST._CAR_PARTS_.CP_TUNEUP4;
                case ATTACHEDPART.ATTACH_STEERING:
                    return GS_ST._CAR_PARTS_.CP_TUNEUP5;
                // ATTACH_NONE and any unlisted slot map to CP_EMPTY.
                default:
                    return GS_ST._CAR_PARTS_.CP_EMPTY;
            }
        }
    }
    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes its maximum, so IDs fall in
    /// 300000–499999. The loop retries until an ID not already owned comes up.
    /// </summary>
    public uint CreateItemID()
    {
        uint iCreatedItemID = 0;
        while (true)
        {
            iCreatedItemID = (uint)UnityEngine.Random.Range((int)ITEM_ID_START_NUM, (int)ITEM_ID_END_NUM);
            if (false == GetMyHavingItemList().IsExist(iCreatedItemID))
                break;
        }
        return iCreatedItemID;
    }
    public uint CreateCarID()
    {
        uint iCreatedCarID = 0;
        while (true)
        {
            // Draws from 200000–299999, using ITEM_ID_START_NUM as the exclusive upper bound (the
            // same value as CAR_ID_END_NUM), and retries while the car ID is taken.
            iCreatedCarID = (uint)UnityEngine.Random.Range((int)CAR_ID_START_NUM, (int)ITEM_ID_START_NUM);
            if (false == GetMyHavingCarList().IsExist(iCreatedCarID))
                break;
        }
        return iCreatedCarID;
    }
    /// <summary>
    /// Always resets RecoveryMoney to 0 first, so a refusal or a non-refundable item reports 0.
    /// </summary>
    public bool IsSellingAvailable(uint ItemID, ref int RecoveryMoney)
    {
        RecoveryMoney = 0;
        bool Available = true;
        uint Index = FindItemIndex(ItemID);
        ItemData Item = GetItemData(Index);
        // 판매 가능 여부

        // 차량일 경우 현재 장착중인지
        if (Item.ItemType == (int)ITEMTYPE.IT_CAR)
        {
            // 대표 차량은 판매 불가
            uint CarID = GetMyHavingCarList().GetCarIDByItemID(ItemID);
            // The default car can never be sold, and the later checks are skipped once Available
            // is false.
            if (CarID == GetMyHavingCarList().GetDefaultCarID())
                Available = false;

            if (Available)
            {
                // A car that IsNotEquipCar reports as equipped is refused.
                if (false == GetMyHavingCarList().IsNotEquipCar(CarID))
                    Available = false;
            }

            // 차량 파츠가 차량에 적용되어 있는지
            if (Available)
            {
                // For a car, the item's table index is its car index. Any owned car part that can
                // fit this model, whether through a null apply list or a matching entry, blocks
                // the sale.
                uint CarIndex = Index;
                uint[] CanUseList = FindItemIDByCondition(ITEMTYPE.IT_CAR_PART, ATTACHEDPART.ATTACH_NONE, (UInt16)CarIndex);
                if (CanUseList.Length > 0)
                    Available = false;
            }
        }
        else
        {
            // A non-car item is refused while any car reports it as equipped; FindHowEquipedCar
            // returning 0 means none.
            if (DataMng.GetMyHavingCarList().FindHowEquipedCar(ItemID) != 0)
                Available = false;
        }

        if (Available)
        {
            // A refund applies only when Price[3] is non-zero, the item is not consumable and
            // SellType is not 1. It is 40% truncated: for example, Price[3] 1250 gives 500 and 999
            // gives 399.
            if (Item.Price[3] != 0)	// sell
            {
                if (Item.IsConsume == 0)					// consume
                {
                    if (Item.SellType != 1)		// bp
                    {
                        RecoveryMoney = (int)(Item.Price[3] * 0.4f);
                    }
                }
            }
        }
        return Available;
    }
    /// <summary>
    /// btPriceType indexes Price, so it must be 0–3. SellType 1 charges uiCash and anything else
    /// charges iBM. The checks run in order and each failure overwrites Result, so the last failing
    /// check is reported: a level shortfall hides a lack of money, and a duplicate car hides both.
    /// </summary>
    public _G2C_BUYITEM_RESULT_ BuyAvailable(ItemData pItem, byte btPriceType, ref int RemainGP, ref uint RemainCash)
    {
        _G2C_BUYITEM_RESULT_ Result = _G2C_BUYITEM_RESULT_.G2C_BUYITEM_COMPLETE;
        if (pItem.SellType == 1)						// CASH소비 아이템인지
        {
            // Example: with uiCash 1000 and a price of 1500 this fails with LACKCASH. If it
            // succeeds, iBM is passed through unchanged and only the cash balance drops.
            if (DataMng.m_UserInfo.uiCash >= pItem.Price[(int)btPriceType])	// 가진 돈이 충분한가
            {
                RemainGP = DataMng.m_UserInfo.iBM;
                RemainCash = DataMng.m_UserInfo.uiCash - (uint)pItem.Price[(int)btPriceType];
            }
            else
            {
                Result = _G2C_BUYITEM_RESULT_.G2C_BUYITEM_LACKCASH;
            }
        }
        else																// BP소비 아이템인지
        {
            if (DataMng.m_UserInfo.iBM >= pItem.Price[(int)btPriceType])		// 가진 돈이 충분한가
            {
                RemainGP = DataMng.m_UserInfo.iBM - pItem.Price[(int)btPriceType];
                RemainCash = DataMng.m_UserInfo.uiCash;
            }
            else
            {
                Result = _G2C_BUYITEM_RESULT_.G2C_BUYITEM_LACKBM;
            }
        }

        // 레벨이 충분한가
        if (DataMng.m_UserInfo.GetLevel() < pItem.MinGrade)
            Result = _G2C_BUYITEM_RESULT_.G2C_BUYITEM_LACKGRADE;

        //! 차량 중복 확인				
        if (pItem.ItemType == (byte)ItemMng.ITEMTYPE.IT_CAR)
        {
            if (true == DataMng.GetMyHavingCarList().IsDupleCar(pItem.Index) )
                Result = _G2C_BUYITEM_RESULT_.G2C_BUYITEM_DUPLICATE_CAR;
        }
        
        // On any failure both out values are reset to the current balances, so callers never see a
        // partial deduction.
        if(Result != _G2C_BUYITEM_RESULT_.G2C_BUYITEM_COMPLETE)
        {
            RemainGP = DataMng.m_UserInfo.iBM;
            RemainCash = DataMng.m_UserInfo.uiCash;
        }
        return Result;
    }
    /// <summary>
    /// Only on success does the result receive an expiry, a new item ID and the index. For cash
    /// items the remaining cash is written into iBM, the only balance field used here. On failure
    /// iBM holds the current iBM set by BuyAvailable.
    /// </summary>
    public GS_ST.GC_BuyItem CreateItem(GS_ST.CG_BuyItem pBuyItem)
    {
        uint RemainCash = 0;

        ItemData item = GetItemData(pBuyItem.uiItemIndex);
        GS_ST.GC_BuyItem ResultItem = new GS_ST.GC_BuyItem();
        ResultItem.btRet = (byte)BuyAvailable(item, pBuyItem.btPriceType, ref ResultItem.iBM, ref RemainCash);
        if (ResultItem.btRet == (byte)_G2C_BUYITEM_RESULT_.G2C_BUYITEM_COMPLETE)
        {
            ResultItem.btPriceType = pBuyItem.btPriceType;
            ResultItem.iEndDay = GetEndDays(pBuyItem.btPriceType);
            ResultItem.uiItemID = CreateItemID();
            ResultItem.uiItemIndex = (ushort)pBuyItem.uiItemIndex;
            if (item.SellType == 1)
                ResultItem.iBM = (int)RemainCash;
        }
        return ResultItem;
    }
    /// <summary>
    /// Like CreateItem, but it reports both balances and, on success, creates two IDs: one for the
    /// owned item and one for the car. It also copies the requested colour.
    /// </summary>
    public GS_ST.GC_AddDefaultCarOk CreateCar(GS_ST.CG_AddDefaultCar pBuyItem)
    {
        ItemData item = GetItemData(pBuyItem.uiItemIndex);
        GS_ST.GC_AddDefaultCarOk ResultItem = new GS_ST.GC_AddDefaultCarOk();
        ResultItem.btRet = (byte)BuyAvailable(item, pBuyItem.btPriceType, ref ResultItem.iBM, ref ResultItem.uiCash);
        if (ResultItem.btRet == (byte)_G2C_BUYITEM_RESULT_.G2C_BUYITEM_COMPLETE)
        {
            ResultItem.btPriceType = pBuyItem.btPriceType;
            ResultItem.iEndDay = GetEndDays(pBuyItem.btPriceType);
            ResultItem.uiCarItemID = CreateItemID();
            ResultItem.uiCarID = CreateCarID();
            ResultItem.uiItemIndex = (ushort)pBuyItem.uiItemIndex;
            ResultItem.iColor = pBuyItem.iColor;
        }
        return ResultItem;
    }
    /// <summary>
    /// Price types 0, 1 and 2 give 7, 15 and 30 days. Type 3 returns 0 to mean no expiry, and any
    /// other value yields the current time with no days added.
    /// </summary>
    long GetEndDays(byte PeriodType)
    {
        long EndDay;
        int Days = 0;

        if (PeriodType == 0)
            Days = 7;
        else if (PeriodType == 1)
            Days = 15;
        else if (PeriodType == 2)
            Days = 30;

        // Seconds between DateTime.Now plus Days and 1970-01-01 09:00:00. For example, type 2
        // gives the count of seconds to thirty days from now.
        EndDay = (long)(System.DateTime.Now.AddDays(Days) - new DateTime(1970, 1, 1, 9, 0, 0, 0)).TotalSeconds;
        if (PeriodType == 3)
        {
            EndDay = 0; //계속 사용이면 0
        }
        return EndDay;
    }

    void ParseDataTableItemList()
    {
        UnityTable UTable = new UnityTable();
        // Resources.Load returns null when the asset is missing, and reading .text would then
        // throw, so the table asset must exist at this path.
        TextAsset textAsset = (TextAsset)Resources.Load(m_strItemListFName);
        StringReader SR = new StringReader(textAsset.text);

        UTable.ReadFile(SR);
        MakeItemData(UTable);
    }
    /// <summary>
    /// The order is required. Every row is added to m_ItemList before the derived fields are
    /// computed, because MakeApplyCarIndex searches m_ItemList for cars; computing them in the
    /// first loop would miss cars that appear later in the table.
    /// </summary>
    void MakeItemData(UnityTable oTable)
    {
        ItemData[] NewData = WinUtil.UTableToST<ItemData>(oTable);
        foreach (ItemData Temp in NewData)
            m_ItemList.Add(Temp.Index, Temp);
        foreach (ItemData Temp in NewData)
        {
            Temp.ToApplyCarIndex = MakeApplyCarIndex(Temp);
            Temp.AttachPart = (int)MakeAttachedPart(Temp);
        }
    }
    /// <summary>
    /// Car, driver, colour and chipset items fit any car and get null. Decals and car parts get the
    /// list of matching car indexes, and any other type also gets null.
    /// </summary>
    UInt16[] MakeApplyCarIndex(ItemData item)
    {
        UInt16[] ApplyCarIndex = null;

        ITEMTYPE eType = (ITEMTYPE)item.ItemType;
        switch (eType)
        {
            case ITEMTYPE.IT_CAR:
            case ITEMTYPE.IT_DRIVER:
            case ITEMTYPE.IT_COLOR:
            case ITEMTYPE.IT_CHIPSET:
                return null;		// 타입에 상관없이 적용 가능한 아이템은 null을 return한다.

            case ITEMTYPE.IT_DECAL:
            case ITEMTYPE.IT_CAR_PART:
                ApplyCarIndex = MakeApplyCarIndex(item.Name);	// 적용 차량 인덱스 생성
                break;

            default:
                return null;
        }
        return ApplyCarIndex;
    }
    UInt16[] MakeApplyCarIndex(string ItemName)
    {
        // 아이템명을 split해서 적용 가능한 차량명을 만들어낸다
        ArrayList Temp = new ArrayList();
        // Only the first underscore-separated token of the name is used, since the loop runs for i
        // = 0 alone. Every car whose Name contains that token is accepted, so a part named "abc_x"
        // fits cars "abc" and "abc2" alike. A name with no underscore uses the whole name.
        string[] Splited = ItemName.Split('_');
        ItemData[] CarItemList = GetItemListByCondition(IGNORE_SELECTED_CAR, IGNORE_EQUIP_LEVEL, ITEMTYPE.IT_CAR);	// 모든 차량 수만큼

        string CarString = string.Empty;
        for (int i = 0; i < 1; i++)
        {
            CarString = Splited[i];
            foreach (ItemData item in CarItemList)
            {
                if (item.Name.Contains(CarString))
                    Temp.Add(item.Index);
            }
        }
        return (UInt16[])Temp.ToArray(typeof(UInt16));
    }
    /// <summary>
    /// Derives the attach slot from the item type and name. Car, driver, colour and decal items get
    /// no slot.
    /// </summary>
    ATTACHEDPART MakeAttachedPart(ItemData item)
    {
        ITEMTYPE eType = (ITEMTYPE)item.ItemType;
        switch (eType)
        {
            case ITEMTYPE.IT_CAR:
            case ITEMTYPE.IT_DRIVER:
            case ITEMTYPE.IT_COLOR:
            case ITEMTYPE.IT_DECAL:
                return ATTACHEDPART.ATTACH_NONE;

            case ITEMTYPE.IT_STICKER:
                {
                    string[] Splited = item.Name.Split('_');
                    // Sticker names need at least three underscore-separated tokens. The third
                    // picks the side, so "a_b_T" maps to ATTACH_TOP, and any other letter gives
                    // ATTACH_NONE.
                    if (Splited[2] == "T")
                        return ATTACHEDPART.ATTACH_TOP;
                    else if (Splited[2] == "F")
                        return ATTACHEDPART.ATTACH_FRONT;
                    else if (Splited[2] == "L")
                        return ATTACHEDPART.ATTACH_SIDE_L;
                    else if (Splited[2] == "R")
                        return ATTACHEDPART.ATTACH_SIDE_R;
                    else
                        return ATTACHEDPART.ATTACH_NONE;
                }
            case ITEMTYPE.IT_CAR_PART:
                {
                    // Name is passed by ref, so this call is able to change the item's stored
                    // name. Only the six equipment part types map to a slot; anything else gives
                    // ATTACH_NONE.
                    GS_ST._CAR_PARTS_ ePartType = BoResourceManager.GetPartsTypeForWriteServer(item.Index, ref item.Name);
                    switch (ePartType)
                    {
                        case GS_ST._CAR_PARTS_.CP_FRONTBUMPER:
                            return ATTACHEDPART.ATTACH_FRONTBUMPER;
                        case GS_ST._CAR_PARTS_.CP_REARBUMPER:
                            return ATTACHEDPART.ATTACH_REARBUMPER;
                        case GS_ST._CAR_PARTS_.CP_SIDESKIRT:
                            return ATTACHEDPART.ATTACH_SIDESKIRT;
                        case GS_ST._CAR_PARTS_.CP_WING:
                            return ATTACHEDPART.ATTACH_WING;
                        case GS_ST._CAR_PARTS_.CP_WHEEL:
                            return ATTACHEDPART.ATTACH_WHEEL;
                        case GS_ST._CAR_PARTS_.CP_TIRE:
                            return ATTACHEDPART.ATTACH_TIRE;

                        default:
                            return ATTACHEDPART.ATTACH_NONE;
                    }
                }
            case ITEMTYPE.IT_CHIPSET:
                {
                    string[] Splited = item.Name.Split('_');
                    // A chipset's slot comes from its first name token: e engine, b body, s
                    // booster, k brake, h steering.
                    if (Splited[0] == "e")
                        return ATTACHEDPART.ATTACH_ENGINE;
                    else if (Splited[0] == "b")
                        return ATTACHEDPART.ATTACH_BODY;
                    else if (Splited[0] == "s")
                        return ATTACHEDPART.ATTACH_BOOSTER;
                    else if (Splited[0] == "k")
                        return ATTACHEDPART.ATTACH_BRAKE;
                    else if (Splited[0] == "h")
                        return ATTACHEDPART.ATTACH_STEERING;
                    else
                        return ATTACHEDPART.ATTACH_NONE;
                }
            default:
                return ATTACHEDPART.ATTACH_NONE;
        }
    }
    /// <summary>
    /// A null apply list fits every car. Otherwise the car index must appear in the list, and an
    /// empty list fits none.
    /// </summary>
    bool IsUseItem(UInt16 CarIndex, ItemData item)
    {
        if (item.ToApplyCarIndex == null)
            return true;	// nullise 모든 차량에 적용 가능

        foreach (UInt16 CarKind in item.ToApplyCarIndex)
        {
            if (CarIndex == CarKind)
                return true;
        }

        return false;
    }
}
/// <summary>
/// One level row, keyed by Index. NeededExp is the experience compared against in IsLevelUp.
/// </summary>
public class LevelUpRewordData
{
    public UInt32 Index;
    public int Level;
    public int TechPoint;
    public int NeededExp;
}
/// <summary>
/// Loads the level table from Resources into this ResMng keyed by row Index, which works the same
/// way as ItemMng's catalogue load.
/// </summary>
public class LevelUpReword : ResMng
{
    const string m_FName = "ItemData/XML/LevelUP_Reword";

    public LevelUpReword()
    {
        ParseData();
    }
    public LevelUpRewordData GetData(UInt32 Index)
    {
        return GetDataByIndex(Index) as LevelUpRewordData;
    }

    void ParseData()
    {
        UnityTable UTable = new UnityTable();
        TextAsset textAsset = (TextAsset)Resources.Load(m_FName);
        StringReader SR = new StringReader(textAsset.text);

        UTable.ReadFile(SR);
        MakeData(UTable);
    }
    void MakeData(UnityTable oTable)
    {
        LevelUpRewordData[] NewData = WinUtil.UTableToST<LevelUpRewordData>(oTable);
        foreach (LevelUpRewordData Temp in NewData)
        {
            Add(Temp.Index, Temp);
        }
    }
    /// <summary>
    /// Counts the rows of the instance returned by DataMng.GetLevelUpReword(), not of this object,
    /// so the row count is taken as the top level.
    /// </summary>
    public int GetMaxLevel()
    {
        return (int)DataMng.GetLevelUpReword().GetCount();
    }
    public LevelUpRewordData GetCurLevelUpData()
    {
        return (LevelUpRewordData)DataMng.GetLevelUpReword().GetData((uint)DataMng.m_UserInfo.GetLevel());
    }
    /// <summary>
    /// The next level is clamped to the row count. For example, with 50 rows and the player at
    /// level 50, the next level 51 is clamped back to 50.
    /// </summary>
    public LevelUpRewordData GetNextLevelUpData()
    {
        uint NextLevel = (uint)DataMng.m_UserInfo.GetLevel() + 1;
        if (NextLevel >= GetMaxLevel())//maxlevel 넘어가지 않도록 해야한다.
            NextLevel = (uint)GetMaxLevel();

        return (LevelUpRewordData)DataMng.GetLevelUpReword().GetData(NextLevel);
    }
    public int GetNextLevelUpExp()
    {
        return GetNextLevelUpData().NeededExp;
    }

    /// <summary>
    /// This returns false once the player is at or above the max level. Otherwise it compares iBP
    /// plus the added amount against the next row's NeededExp. For example, at level 3 with iBP 80
    /// and 30 added against a NeededExp of 100, the result is true.
    /// </summary>
    public bool IsLevelUp(int iAddExp)
    {
        if (DataMng.m_UserInfo.GetLevel() >= GetMaxLevel())
            return false;

        if ((DataMng.m_UserInfo.iBP + iAddExp) >= GetNextLevelUpExp())
            return true;

        return false;
    }

}

/// <summary>
/// Plain tooltip record carrying its placement, a kind tag and a text per language; no lookup logic
/// is attached here.
/// </summary>
public class ToolTipInfo
{
    public UInt32 Index;
    public string DisplayPositon;
    public string KindOf;
    public string Explain_kr;
    public string Explain_en;
    public string Explain_jp;
    public string Explain_ru;
    public string Explain_de;
    public string Explain_it;
    public string Explain_es;
    public string Explain_cn;
    public string Explain_fr;
}
