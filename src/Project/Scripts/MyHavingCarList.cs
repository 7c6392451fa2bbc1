/// <summary>
/// Keeps the player's owned cars as EfCarInfo objects keyed by car ID in the inherited dictionary.
/// Adding a car also creates its tech tree through DataMng's tech tree manager and applies the
/// stored skill bytes. The query methods scan every stored car to map item IDs or item indices to
/// car IDs, report which slots are filled, and decide whether a car counts as bare or fully tuned.
/// GetRaceCarInfoByCurCar builds race stats from the selected car's base item data and then adds
/// the bonuses of its filled tune-up slots.
/// </summary>
public class MyHavingCarList : ResMng
{

    public void AddCar(GS_ST.GC_AddDefaultCarOk oDefaultCar)
    {
        GS_ST.EfCarInfo pCarInfo = new GS_ST.EfCarInfo();
        pCarInfo.uiCarID = oDefaultCar.uiCarID;
        pCarInfo.uiCarItemID = oDefaultCar.uiCarItemID;
        pCarInfo.iColor = oDefaultCar.iColor;
        // New default cars get a grey tune color of 125,125,125 and 19 skill bytes, each set to
        // zero.
        pCarInfo.iTuneColor = Util.ColorToInt(125, 125, 125);
        pCarInfo.sSkillInfo = new byte[19];

        for (int i = 0; i < pCarInfo.sSkillInfo.Length; i++)
            pCarInfo.sSkillInfo[i] = 0;
        AddCar(pCarInfo);
    }

    public void AddCar(GS_ST.EfCarInfo oCarInfo)
    {
        // EfCarInfo is a reference type, so the caller's object is changed in place and stored as
        // is; later edits to that object show up in the list.
        oCarInfo.iColor = Util.AddAlphaToColor(oCarInfo.iColor);

        // Keyed by uiCarID. Add keeps an existing entry with the same ID, but the tech-tree steps
        // below still run.
        Add(oCarInfo.uiCarID, oCarInfo);

        // The car's item ID is mapped to its item index, which becomes the car index of the new
        // tech tree.
        ushort CarIndex = DataMng.GetItemMng().FindItemIndex(oCarInfo.uiCarItemID);
        TechTree pNewTechTree = DataMng.GetTechTreeMng().AddTechTree(CarIndex, oCarInfo.uiCarID);
        // The stored skill bytes are converted by TechTreeMng.ChangeSkillInfo and applied to the
        // new tree.
        pNewTechTree.ApplyTechTree(TechTreeMng.ChangeSkillInfo(oCarInfo.sSkillInfo));
    }

    public void DeleteCar(uint ItemID)
    {
        ushort ItemIndex = DataMng.GetItemMng().FindItemIndex(ItemID);
        ItemMng.ITEMTYPE type = DataMng.GetItemMng().GetItemType(ItemIndex);

        // Only car items remove an entry; every other item type leaves the list unchanged.
        switch (type)
        {
            case ItemMng.ITEMTYPE.PART_CAR:
                {
                    // When no car carries this item ID, the lookup returns the ID of a freshly
                    // built EfCarInfo, and Del on a missing key removes nothing.
                    uint CarID = DataMng.GetItemMng().GetMyHavingCarList().GetCarIDByItemID(ItemID);
                    DataMng.GetItemMng().GetMyHavingCarList().Del(CarID);
                }
                break;
        }
    }

    //=============================================================================
    // 만약 2개를 보유하고 있다는 가정하에, 첫번째 index를 리턴하도록 하였다.
    // 만약 두개 이상이면, index가 가장 작은 아이템에 장착되어 있다고 판단.
    //=============================================================================
    public uint FindCarIDByCarIndex(ushort CarIndex)
    {
        // Dictionary enumeration order decides which car wins when several share a car index.
        // Values that are not EfCarInfo are skipped, and 0 means no match.
        foreach (object oData in GetValueCollection())
        {
            GS_ST.EfCarInfo pCarInfo = oData as GS_ST.EfCarInfo;
            if (pCarInfo != null)
            {
                ushort Index = DataMng.GetItemMng().FindCarIndex(pCarInfo.uiCarID);
                if (Index == CarIndex)
                    return pCarInfo.uiCarID;
            }
        }
        return 0;
    }

    public GS_ST.EfCarInfo GetCarInfoByItemID(uint ItemID)
    {
        GS_ST.EfCarInfo pCarInfo = new GS_ST.EfCarInfo();

        // Every value is cast directly, so a non-EfCarInfo entry would throw. The first car whose
        // uiCarItemID matches is returned; otherwise a new empty EfCarInfo is returned.
        foreach (object oData in GetValueCollection())
        {
            pCarInfo = (GS_ST.EfCarInfo)oData;
            if (pCarInfo.uiCarItemID == ItemID)
                return pCarInfo;
        }

        return new GS_ST.EfCarInfo();
    }

    //=============================================================================
    // CarID를 이용하여 개조 부품 아이템 정보를 읽어 온다.
    //=============================================================================
    public GS_ST.EfExternalInfo GetExternalInfoByCarInfo(GS_ST.EfCarInfo pCarInfo)
    {
        // Turns the item IDs of the car and its five body parts into item indices through the item
        // manager and copies both colors; tire and tune-up slots are not carried over.
        GS_ST.EfExternalInfo pExternal = new GS_ST.EfExternalInfo();
        pExternal.uiCarItem = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiCarItemID);
        pExternal.uiFrontBumper = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiFrontBumper);
        pExternal.uiRearBumper = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiRearBumper);
        pExternal.uiSideSkirt = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiSideSkirt);
        pExternal.uiWing = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiWing);
        pExternal.uiWheel = DataMng.GetItemMng().FindItemIndex(pCarInfo.uiWheel);
        pExternal.iColor = pCarInfo.iColor;
        pExternal.iTuneColor = pCarInfo.iTuneColor;
        return pExternal;
    }

    //=============================================================================
    // 아이템 인덱스가 개조부품인 경우, 어느 차량에 장착되어 있는지 알아낸다.
    //=============================================================================
    public uint FindHowEquipedCar(uint ItemID)
    {
        // Compares the item ID with thirteen slots of each car: the body parts, wheel, tire,
        // special rare and tune-ups 1 to 6. The first match returns its car ID, and 0 means none.
        foreach (object oData in GetValueCollection())
        {
            GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)oData;

            if (pCarInfo.uiFrontBumper == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiRearBumper == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiSideSkirt == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiWing == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiWheel == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTire == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiSpecialRare == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp1 == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp2 == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp3 == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp4 == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp5 == ItemID)
                return pCarInfo.uiCarID;
            else if (pCarInfo.uiTuneUp6 == ItemID)
                return pCarInfo.uiCarID;

        }
        return 0;
    }

    /// <summary>
    /// This overload is chosen by a ushort argument. It compares item indices rather than IDs over
    /// twelve slots, tune-ups 1 to 5 only, and calls FindItemIndex once per slot checked.
    /// </summary>
    public uint FindHowEquipedCar(ushort ItemIndex)
    {
        foreach (object oData in GetValueCollection())
        {
            GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)oData;
            if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiFrontBumper) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiRearBumper) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiSideSkirt) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiWing) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiWheel) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTire) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiSpecialRare) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTuneUp1) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTuneUp2) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTuneUp3) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTuneUp4) == ItemIndex)
                return pCarInfo.uiCarID;
            else if (DataMng.GetItemMng().FindItemIndex(pCarInfo.uiTuneUp5) == ItemIndex)
                return pCarInfo.uiCarID;
        }
        return 0;
    }

    public uint GetCarIDByItemID(uint ItemID)
    {
        GS_ST.EfCarInfo pCarInfo = GetCarInfoByItemID(ItemID);
        return pCarInfo.uiCarID;
    }

    public uint GetIndexByPart(uint CarID, GS_ST._CAR_PARTS_ ePart)
    {
        // CarID must be a stored key; otherwise the cast yields null and the first field read
        // throws.
        GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)GetDataByIndex(CarID);
        switch (ePart)
        {
            case GS_ST._CAR_PARTS_.CP_DECAL: return pCarInfo.uiDecal;
            case GS_ST._CAR_PARTS_.CP_STICKER1: return pCarInfo.uiSticker1;
            case GS_ST._CAR_PARTS_.CP_STICKER2: return pCarInfo.uiSticker2;
            case GS_ST._CAR_PARTS_.CP_STICKER3: return pCarInfo.uiSticker3;
            case GS_ST._CAR_PARTS_.CP_STICKER4: return pCarInfo.uiSticker4;
            case GS_ST._CAR_PARTS_.CP_FRONTBUMPER: return pCarInfo.uiFrontBumper;
            case GS_ST._CAR_PARTS_.CP_REARBUMPER: return pCarInfo.uiRearBumper;
            case GS_ST._CAR_PARTS_.CP_SIDESKIRT: return pCarInfo.uiSideSkirt;
            case GS_ST._CAR_PARTS_.CP_WING: return pCarInfo.uiWing;
            case GS_ST._CAR_PARTS_.CP_WHEEL: return pCarInfo.uiWheel;
            case GS_ST._CAR_PARTS_.CP_TIRE: return pCarInfo.uiTire;
            case GS_ST._CAR_PARTS_.CP_SPECIALRARE: return pCarInfo.uiSpecialRare;
            case GS_ST._CAR_PARTS_.CP_TUNEUP1: return pCarInfo.uiTuneUp1;
            case GS_ST._CAR_PARTS_.CP_TUNEUP2: return pCarInfo.uiTuneUp2;
            case GS_ST._CAR_PARTS_.CP_TUNEUP3: return pCarInfo.uiTuneUp3;
            case GS_ST._CAR_PARTS_.CP_TUNEUP4: return pCarInfo.uiTuneUp4;
            case GS_ST._CAR_PARTS_.CP_TUNEUP5: return pCarInfo.uiTuneUp5;
            case GS_ST._CAR_PARTS_.CP_TUNEUP6: return pCarInfo.uiTuneUp6;
            // The signed color is reinterpreted as uint, so a negative color comes back as a large
            // value.
            case GS_ST._CAR_PARTS_.CP_COLOR: return (uint)pCarInfo.iColor;
            // Parts without a case return 0.
            default: return 0;
        }
    }

    //=============================================================================
    // 디폴트 차량이 무엇인지 리턴한다.
    //=============================================================================
    public uint GetDefaultCarID()
    {
        // Returns the first car in enumeration order with iRelationship 1, or 0 when no car has
        // it.
        foreach (GS_ST.EfCarInfo oCarInfo in GetValueCollection())
        {
            if (oCarInfo.iRelationship == 1)
            {
                return oCarInfo.uiCarID;
            }
        }
        return 0;
    }

    //=============================================================================
    // 각 CarIndex에 대해 중복되는 차량이 있는지 체크를 한다.
    //=============================================================================
    public bool IsDupleCar(ushort uItemIndex)
    {
        bool bDupleCar = false;
        foreach (GS_ST.EfCarInfo oCarInfo in GetValueCollection())
        {
            // True as soon as any owned car maps to the given car index through FindCarIndex.
            if (DataMng.GetItemMng().FindCarIndex(oCarInfo.uiCarID) == uItemIndex)
            {
                return true;
            }
        }
        return bDupleCar;
    }

    //=============================================================================
    // 특정차량에 아무런 부착물이 장착되지 않았는가?
    //=============================================================================
    public bool IsNotEquipCar(uint CarID)
    {
        GS_ST.EfCarInfo pCarInfo = GetDataByIndex(CarID) as GS_ST.EfCarInfo;
        // The car index and default wheel are looked up before the null check, so they are
        // computed even for an unknown car.
        ushort CarIndex = DataMng.GetItemMng().FindCarIndex(CarID);
        uint uiDefaultWheelIndex = BoResourceManager.GetDefaultWheelIndex((EnumCarGameObjectType)CarIndex);
        // An unknown car counts as equipped, so the method returns false.
        if (pCarInfo != null)
        {
            // A wheel equal to the car type's default wheel counts as not equipped. A car with
            // only that wheel and every other checked slot at 0 returns true. Tire, special rare
            // and tune-up 6 are not checked.
            if (pCarInfo.uiWheel > 0 && pCarInfo.uiWheel != uiDefaultWheelIndex)
                return false;
            else if (pCarInfo.uiFrontBumper > 0)
                return false;
            else if (pCarInfo.uiRearBumper > 0)
                return false;
            else if (pCarInfo.uiSideSkirt > 0)
                return false;
            else if (pCarInfo.uiWing > 0)
                return false;
            else if (pCarInfo.uiTuneUp1 > 0)
                return false;
            else if (pCarInfo.uiTuneUp2 > 0)
                return false;
            else if (pCarInfo.uiTuneUp3 > 0)
                return false;
            else if (pCarInfo.uiTuneUp4 > 0)
                return false;
            else if (pCarInfo.uiTuneUp5 > 0)
                return false;
        }
        else
            return false;
        return true;
    }

    public int GetCountFullTunningCar()
    {
        int FullTuningCarCount = 0;
        foreach (GS_ST.EfCarInfo oCarInfo in GetValueCollection())
        {
            // IsFullTunning looks each car up again by its ID.
            if (IsFullTunning(oCarInfo.uiCarID))
                FullTuningCarCount++;
        }
        return FullTuningCarCount;
    }

    //=============================================================================
    // 풀튜닝 차량입니다.
    //=============================================================================
    public bool IsFullTunning(uint CarID)
    {
        GS_ST.EfCarInfo pCarInfo = GetDataByIndex(CarID) as GS_ST.EfCarInfo;

        if (pCarInfo != null)
        {
            TechTree pMyTechTree = DataMng.GetTechTreeMng().GetTechTree(pCarInfo.uiCarID);
            float fProcessRatio = 0.0f;

            // A car without a tech tree skips the progress check. One with a tree needs a ratio of
            // at least 100, so 99.5 fails.
            if (pMyTechTree != null)
            {
                fProcessRatio = pMyTechTree.GetTechProcessRatio();

                if (fProcessRatio < 100)
                    return false;
            }

            // Besides the tree progress, all ten slots must be non-zero: the body parts, wheel and
            // tune-ups 1 to 5.
            if (pCarInfo.uiFrontBumper == 0)
                return false;
            else if (pCarInfo.uiRearBumper == 0)
                return false;
            else if (pCarInfo.uiSideSkirt == 0)
                return false;
            else if (pCarInfo.uiWing == 0)
                return false;
            else if (pCarInfo.uiWheel == 0)
                return false;
            else if (pCarInfo.uiTuneUp1 == 0)
                return false;
            else if (pCarInfo.uiTuneUp2 == 0)
                return false;
            else if (pCarInfo.uiTuneUp3 == 0)
                return false;
            else if (pCarInfo.uiTuneUp4 == 0)
                return false;
            else if (pCarInfo.uiTuneUp5 == 0)
                return false;
        }
        else
            return false;
        return true;
    }

    public GS_ST.GC_RaceCarInfo GetRaceCarInfoByCurCar()
    {
        GS_ST.GC_RaceCarInfo pRaceCarInfo = new GS_ST.GC_RaceCarInfo();

        //차에 대한 minSteeringAngle ~ BackSideSlip 까지 입력.
        ItemMng.ItemData pi = DataMng.GetItemMng().GetItemData(DataMng.GetItemMng().GetSelectedCarIndex());
        pRaceCarInfo.minSteeringAngle = pi.minSteeringAngle;
        pRaceCarInfo.maxSteeringAngle = pi.maxSteeringAngle;
        pRaceCarInfo.highSpeed = pi.highSpeed;
        pRaceCarInfo.motorDrag = pi.motorDrag;
        pRaceCarInfo.maxAcceleration = pi.maxAcceleration;
        pRaceCarInfo.maxMotorSpeed = pi.maxMotorSpeed;
        pRaceCarInfo.maxLimitSpeed = pi.maxLimitSpeed;
        pRaceCarInfo.BrakeSpeed = pi.BrakeSpeed;
        pRaceCarInfo.FrontSideSlip = pi.FrontSideSlip;
        pRaceCarInfo.BackSideSlip = pi.BackSideSlip;

        pRaceCarInfo.driftStartTime = pi.driftStartTime;
        pRaceCarInfo.driftEndTime = pi.driftEndTime;
        pRaceCarInfo.respawnTime = pi.respawnTime;

        pRaceCarInfo.normalBoosterGageInc = pi.normalBoosterGageInc;
        pRaceCarInfo.normalBoosterGageDec = pi.normalBoosterGageDec;
        pRaceCarInfo.normalMaxAcceleration = pi.normalMaxAcceleration;
        pRaceCarInfo.normalMaxMotorSpeed = pi.normalMaxMotorSpeed;
        pRaceCarInfo.normalMaxLimitSpeed = pi.normalMaxLimitSpeed;

        pRaceCarInfo.hyperBoosterInitDec = pi.hyperBoosterInitDec;
        pRaceCarInfo.hyperBoosterGageDec = pi.hyperBoosterGageDec;
        pRaceCarInfo.hyperMaxAcceleration = pi.hyperMaxAcceleration;
        pRaceCarInfo.hyperMaxMotorSpeed = pi.hyperMaxMotorSpeed;
        pRaceCarInfo.hyperMaxLimitSpeed = pi.hyperMaxLimitSpeed;


        //현재 장착한 부품에 대한 설정을 건다.
        GS_ST.EfCarInfo pCarInfo = DataMng.GetItemMng().GetSelectedCarInfo();

        IncreaseAbility(ref pRaceCarInfo, pCarInfo.uiTuneUp1);
        IncreaseAbility(ref pRaceCarInfo, pCarInfo.uiTuneUp2);
        IncreaseAbility(ref pRaceCarInfo, pCarInfo.uiTuneUp3);
        IncreaseAbility(ref pRaceCarInfo, pCarInfo.uiTuneUp4);
        IncreaseAbility(ref pRaceCarInfo, pCarInfo.uiTuneUp5);

        return pRaceCarInfo;
    }

    private void IncreaseAbility(ref GS_ST.GC_RaceCarInfo pRaceCarInfo, uint ItemID)
    {
        // ItemID is unsigned, so this only skips an empty slot with value 0.
        if (ItemID <= 0)
            return;

        // Despite the variable name, this is the item index of the tune-up part, not of the car.
        ushort CarIndex = DataMng.GetItemMng().FindItemIndex(ItemID);

        ItemMng.ItemData pi = DataMng.GetItemMng().GetItemData(CarIndex);
        // Ability must hold at least eight entries, and the bonuses add up. Two tune-ups with
        // Ability[0] of 5 raise a base maxMotorSpeed of 100 to 110.
        pRaceCarInfo.maxMotorSpeed += pi.Ability[0];
        pRaceCarInfo.maxLimitSpeed += pi.Ability[1];
        pRaceCarInfo.maxAcceleration += pi.Ability[2];
        pRaceCarInfo.normalMaxAcceleration += pi.Ability[3];
        pRaceCarInfo.normalBoosterGageDec += pi.Ability[4];
        pRaceCarInfo.hyperBoosterGageDec += pi.Ability[5];
        pRaceCarInfo.BrakeSpeed += pi.Ability[6];

        pRaceCarInfo.minSteeringAngle += pi.Ability[7];
    }
}
