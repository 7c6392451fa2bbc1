/*
 * Runs the garage scene. On entry it asks the server for the time and loads the level. Once
 * loading completes, it finds the GarageStarter object and builds the car. ReceiveProcess turns
 * server replies about selling, equipping, unequipping and using items, default-car choice and
 * tech-tree skills into updates of DataMng, the 3D car in BoPlayerCarList and the GarageGUI,
 * mostly followed by SaveUserData. The stored server-time reply feeds GetServerTime and
 * GetRemainItemPeriod. m_pGarageStarterPointer is set only in Initialize, so the sell handler's
 * car reload relies on OnLoadingComplete having run first.
 */
using System;
using UnityEngine;

internal class SceneGarage : SceneRoot
{
    /// <summary>
    /// Set by Initialize once the level has loaded; the sell handler uses it to reload the default
    /// car model.
    /// </summary>
    private GarageStarter m_pGarageStarterPointer = null;

    /// <summary>
    /// Last GC_GetServerTime reply; its rawtime is a seconds count that GetServerTime and
    /// GetRemainItemPeriod add to a fixed 1970 base.
    /// </summary>
    private GS_ST.GC_GetServerTime m_ServerTime;

    public TWOTONMENU m_eTwotonMenu;

    public SceneGarage(ESceneID eSceneID) : base(eSceneID) {}

    // Interface
    public override void OnInit()
    {
    }

    // Òã¸ÞÀÎ¿¡¼­ ±âÁö±ÝÀ¸·Î ÀÌµ¿ºÎ
    public override void OnTransitIn(ESceneID PreviousScene)
    {
        // The time request is sent first; ReceiveProcess stores the reply in m_ServerTime whenever
        // it arrives.
        NetMng.Send((byte)C2G_PROTOCOL.C2G_GETSERVERTIME);

        // The scene ID is used as the Unity build index of the level to load.
        Application.LoadLevel((int)m_eSceneID);

        // Car list, resources and visual entities are initialized on every entry; the packet
        // handlers below read and change part data through these managers.
        BoPlayerCarList.Initialize();
        BoResourceManager.Initialize(false);
        BoVisualEntityManager.Initialize();
    }

    public override void OnLoadingComplete()
    {
        // Runs only after the level exists, because Initialize looks up the GarageStarter object
        // inside it.
        Initialize();
    }

    public override void OnTransitOut()
    {
        //Employs the checking of achievement
        DataMng.GetAchiveMng().CheckAchivement();
        //Save User Data;
        EFLocalServer.m_LocalDataMng.SaveUserData();
    }

    public override void OnUpdate()
    {
    }

    public override void OnRender()
    {
    }

    public override void OnDestroy()
    {
    }

    public override bool OnDisconnectNetwork()
    {
        // Returns true without any garage-specific cleanup.
        return true;
    }

    public override void OnGUI()
    {
    }

    /// <summary>
    /// Returns false for packet types this scene does not handle. Every handled case, including
    /// those that leave early with break, reaches the debug log and returns true.
    /// </summary>
    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        G2C_PROTOCOL eType = (G2C_PROTOCOL)btType;

        switch(eType)
        {
            case G2C_PROTOCOL.G2C_SELLITEM:
            {
                    // The pending-sale flag is cleared before the result is checked, so it is
                    // reset on failure as well.
                    GarageMng.bAskingSellItem = false;
                    GS_ST.GC_SellItem p = (GS_ST.GC_SellItem)NetMng.GetByteToStruct(new GS_ST.GC_SellItem(), bData);
                    if (p.btRet == 1)
                    {
                        // Index, name, type and owning car ID are all read before DataMng.SellItem
                        // applies the sale, so they describe the item as it was before the sale.
                        ushort ItemIndex = DataMng.GetItemMng().FindItemIndex(p.uiItemID);
                        string ItemName = DataMng.GetItemMng().GetItemName(ItemIndex);

                        ItemMng.ITEMTYPE eItemType = DataMng.GetItemMng().GetItemType(ItemIndex);
                        uint CarID = DataMng.GetItemMng().GetMyHavingCarList().GetCarIDByItemID(p.uiItemID);

                        DataMng.SellItem(p);
                        // Found by object name on each call; the GarageGUI object must exist in
                        // the loaded level for the refresh to work.
                        GarageGUI GagGUI = Util.FindComponent("GarageGUI", typeof(GarageGUI)) as GarageGUI;
                        GagGUI.RefreshItemList(true);
                        // ÀÚµ¿Â÷¸é ÆÇ¸Å½Ã Á¤º¸¸¦ ±âº» Â÷·®À¸·Î ÀÚµ¿ º¯°æÇÑ´Ù.
                        if (eItemType == ItemMng.ITEMTYPE.IT_CAR_NORMAL)
                        {
                            // The selection falls back to the default car and the 3D model is
                            // reloaded only when the sold car is the one currently selected;
                            // selling any other car leaves the view alone.
                            if (DataMng.m_UserInfo.uiCarID == CarID)
                            {
                                DataMng.m_UserInfo.uiCarID = DataMng.GetItemMng().GetMyHavingCarList().GetDefaultCarID();
                                GS_ST.EfCarInfo oTempCarInfo = (GS_ST.EfCarInfo)DataMng.GetItemMng().GetMyHavingCarList().GetDataByIndex(DataMng.m_UserInfo.uiCarID);
                                m_pGarageStarterPointer.LoadCar(ref oTempCarInfo, true);
                            }
                        }

                        // ÆÄÃ÷ÀÎ°æ¿ì ÆÇ¸Å¹öÆ°¿¡¼­ Ã¢Àº ´ÝÈ÷´Ï ÆÇ¸ÅµÇ´Â ºÎÇ°ÀÎÁö È®ÀÎÇÏ°í Å»°Å ÇÒ ÇÊ¿ä ¾ÆÁ÷ ¾øÀ½
                        if (eItemType == ItemMng.ITEMTYPE.IT_CAR_PART)
                        {
                            // Maps the part item to its slot, so the check below compares it with
                            // what player car 0 currently shows in that slot.
                            EnumCarPartsType eCarPartsType = BoResourceManager.GetPartsItemType(ItemIndex);

                            BoUserCarVisualInfo CarInfo = BoPlayerCarList.GetPlayerCarVisualInfo(0);
                            // ChangeParts is called with the sold item's index only when that part
                            // is currently on car 0; otherwise the visual car is untouched.
                            if (CarInfo.m_uPartsIndexArray[(int)eCarPartsType] == ItemIndex)
                            {
                                Boolean bRet = false;
                                bRet = BoPlayerCarList.ChangeParts(0, ItemIndex, ref ItemName);
                            }
                        }

                        // Á¤»óµ¿ÀÛ È®ÀÎ
                        EFLocalServer.m_LocalDataMng.SaveUserData();
                    }
                    else
                    {
                        // On failure the raw btRet code is shown, and nothing is changed or saved.
                        ClientMain.ShowMessage("Item Selling Fail " + p.btRet.ToString());
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_PUTIN_ITEM:
            {
                // Cleared first, before any of the early exits below.
                GarageMng.bAskingPutIn = false;
                GS_ST.GC_PutInItem p = (GS_ST.GC_PutInItem)NetMng.GetByteToStruct(new GS_ST.GC_PutInItem(), bData);

                // ¸ðº¯»çÇ×ÀÌ ÀÖ´ÂÁö È®ÀÎÇÏ°í ÀüÈ¯½ÃÄÑÁØ´Ù.
                bool bReModel = true;
                // bReModel starts as true, but it is only used inside the garage, where
                // IsNeedChangeParts decides it. It is asked before EquipItem changes the data.
                if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Garage)
                {
                    bReModel = BoPlayerCarList.IsNeedChangeParts(p.uiItemID);
                }
                // The equip data is applied in any scene; only the model change, GUI refresh and
                // save below are limited to the garage.
                DataMng.GetGarageMng().EquipItem(p);


                if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Garage) break;

                // ReModelIngCar changes the model only for car-part items.
                if (bReModel)
                    ReModelIngCar(p);

                GarageGUI CaragGUI = Util.FindComponent("GarageGUI", typeof(GarageGUI)) as GarageGUI;

                CaragGUI.SetRefreshCarAblillity();    // GUI »ó¿¡¼­ ½ÃÀÛ½Ã Ä®·¯Á¤º¸°¡ ¸ÕÀú ÀúÀåµÇ´Â °æ¿ì ÀúÀå¿Í µ¿½Ã
                // Á¤»óµ¿ÀÛ È®ÀÎ
                EFLocalServer.m_LocalDataMng.SaveUserData();
                break;
            }

            case G2C_PROTOCOL.G2C_PUTOUT_ITEM:
            {
                GarageMng.bAskingPutOut = false;
                GS_ST.GC_PutOutItem p = (GS_ST.GC_PutOutItem)NetMng.GetByteToStruct(new GS_ST.GC_PutOutItem(), bData);

                // ItemName is passed by ref to ChangeParts in the non-chipset branch.
                ushort ItemIndex = DataMng.GetItemMng().FindItemIndex(p.uiItemID);
                string ItemName = DataMng.GetItemMng().GetItemName(ItemIndex);
                ItemMng.ITEMTYPE eItemType = DataMng.GetItemMng().GetItemType(ItemIndex);

                // ÆÄÃ÷ÀÎÀÓÀ» È®ÀÎÇÑ´Ù.
                if (eItemType == ItemMng.ITEMTYPE.IT_CHIPSET)
                {
                    // Chipset items are unequipped in data without touching the 3D car.
                    DataMng.GetGarageMng().UnEquipItem((GS_ST._CAR_PARTS_)p.btCarParts, p.uiCarID);
                }
                else
                {
                    Boolean bRet = false;
                    // For any other item, the data is unequipped only if ChangeParts reports
                    // success, so data and model stay in step.
                    bRet = BoPlayerCarList.ChangeParts(0, ItemIndex, ref ItemName);
                    if (bRet)
                        DataMng.GetGarageMng().UnEquipItem((GS_ST._CAR_PARTS_)p.btCarParts, p.uiCarID);
                }

                GarageGUI CaragGUI = Util.FindComponent("GarageGUI", typeof(GarageGUI)) as GarageGUI;

                CaragGUI.SetRefreshCarAblillity();    // GUI »ó¿¡¼­ ½ÃÀÛ½Ã Ä®·¯Á¤º¸°¡ ¸ÕÀú ÀúÀåµÇ´Â °æ¿ì ÀúÀå¿Í µ¿½Ã
                // Á¤»óµ¿ÀÛ È®ÀÎ
                EFLocalServer.m_LocalDataMng.SaveUserData();
                break;
            }

            case G2C_PROTOCOL.G2C_DEL_DISPOSABLEITEM:
            {
                // Cleared before btRet is checked, so it resets on failure as well.
                GarageMng.bAskingUnEquipConsume = false;
                GS_ST.GC_DelDisposableItem p = (GS_ST.GC_DelDisposableItem)NetMng.GetByteToStruct(new GS_ST.GC_DelDisposableItem(), bData);
                if (p.btRet == 1)
                {
                    // ÀåÂøÇÑ ¼Ò¸ð¼º ¾ÆÀÌÅÛ Á¤º¸¸¦ »èÁ¦ÇÑ´Ù.
                    DataMng.GetGarageMng().UnEquipItem((GS_ST._CAR_PARTS_)p.btCarParts, p.uiCarID);

                    // Outside the garage the handler stops after the data change, so the visual
                    // swap and SaveUserData below are skipped there.
                    if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Garage) break;

                    // °¡·¹Áö³»ÀÇ Âø¿ëÆÄÃ÷ Á¤º¸¸¦ °¡Á®¿Â´Ù.
                    uint uiItemIndex = DataMng.GetItemMng().GetSelectedCarPartIndex((GS_ST._CAR_PARTS_)p.btCarParts);
                    // After unequipping, GetSelectedCarPartIndex gives the index now held by that
                    // slot, and ChangeParts shows it on car 0.
                    string ItemName = DataMng.GetItemMng().GetItemName((ushort)uiItemIndex);
                    BoPlayerCarList.ChangeParts(0, (ushort)uiItemIndex, ref ItemName);  // ±âº»Âø¿ë ¼Ò¸ð¼º ¾ÆÀÌÅÛÀ¸·Î ±³Ã¼
                    UnityEngine.Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!");
                    UnityEngine.Debug.Log("ChangeColor............");

                    EFLocalServer.m_LocalDataMng.SaveUserData();
                }
                else
                {
                    // Failures show the packet type name together with its return code.
                    ClientMain.ShowMessage(eType.ToString() + " Ret : " + p.btRet);
                }
                break;
            }

            case G2C_PROTOCOL.G2C_SELECT_DEFAULT_CAR:
            {
                GS_ST.GC_SelectDefaultCar p = (GS_ST.GC_SelectDefaultCar)NetMng.GetByteToStruct(new GS_ST.GC_SelectDefaultCar(), bData);
                // Applied without checking a return code and in any scene, then saved.
                DataMng.ApplyChangeCar(p);
                // Á¤»óµ¿ÀÛ È®ÀÎ
                EFLocalServer.m_LocalDataMng.SaveUserData();
                break;
            }
            case G2C_PROTOCOL.G2C_USE_DISPOSABLEITEM:
            {
                GarageMng.bAskingUseConsume = false;
                GS_ST.GC_UseDisposableItem p = (GS_ST.GC_UseDisposableItem)NetMng.GetByteToStruct(new GS_ST.GC_UseDisposableItem(), bData);

                // ¾ÆÀÌÅÛ DB¿¡ ÀÚ½ÅÀÇ  Ä³¸¯ÅÍDBÀÇ ¹üÆÄ¿¡ ´ëÇÑ ÀåÂø½ÃÅ²´Ù.
                DataMng.GetGarageMng().EquipItem(p);
                // The item is equipped from the packet data, then removed from the inventory by
                // its ID.
                DataMng.DeleteItem(p.uiItemID);

                // Saved before the scene check, so the change is kept even outside the garage.
                EFLocalServer.m_LocalDataMng.SaveUserData();
                if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Garage) break;
                
                // ÇöÀç ¹üÆÄ¿¡ µû¸¥ »ö»ó º¯°æ ÁøÇà
                ReModelIngCar(p);
                break;
            }
            case G2C_PROTOCOL.G2C_SKILL_ADD:
                {
                    GS_ST.GC_SkillAdd p = (GS_ST.GC_SkillAdd)NetMng.GetByteToStruct(new GS_ST.GC_SkillAdd(), bData);
                    ClientMain.DebugMsg("Row Col : " + p.btRow + " " + p.btCol + "  Reslut : " + p.btRet
                        + "  SkillPoint : " + p.btSkillPoint);
                    // For any btRet other than 1, only the debug line above is produced, and
                    // points and tree stay unchanged.
                    if (p.btRet == 1)
                    {
                        // The server's technical point total replaces the local one. The skill
                        // level at row/col is then set, and the tree is recorded to the current
                        // car before the GUIs refresh.
                        DataMng.m_UserInfo.uiTechnicalPoint = p.uiTechnicalPoint;
                        DataMng.GetTechTreeMng().GetCurrentTechTree().SetSkillPoint(p.btRow, p.btCol, p.btSkillPoint);
                        DataMng.GetTechTreeMng().RecordTechInfoToCurCar();

                        // Both TechTreeGUI and GarageGUI are looked up on the same "GarageGUI"
                        // object.
                        TechTreeGUI GagGUI = Util.FindComponent("GarageGUI", typeof(TechTreeGUI)) as TechTreeGUI;
                        GagGUI.ReSetTechTree();

                        GarageGUI CaragGUI = Util.FindComponent("GarageGUI", typeof(GarageGUI)) as GarageGUI;

                        CaragGUI.SetRefreshCarAblillity();    // GUI »ó¿¡¼­ ½ÃÀÛ½Ã Ä®·¯Á¤º¸°¡ ¸ÕÀú ÀúÀåµÇ´Â °æ¿ì ÀúÀå¿Í µ¿½Ã

                        // Á¤»óµ¿ÀÛ È®ÀÎ
                        EFLocalServer.m_LocalDataMng.SaveUserData();
                    }

                }
                break;
            case G2C_PROTOCOL.G2C_SKILL_INIT:
                {
                    GS_ST.GC_SkillInit p = (GS_ST.GC_SkillInit)NetMng.GetByteToStruct(new GS_ST.GC_SkillInit(), bData);

                    if (p.btRet == 1)
                    {
                        // The reset takes the point total from a byte field, clears every skill
                        // point and records the empty tree to the current car.
                        DataMng.m_UserInfo.uiTechnicalPoint = p.btTechnicalPoint;
                        DataMng.GetTechTreeMng().GetCurrentTechTree().ClearSkillPoint();
                        DataMng.GetTechTreeMng().RecordTechInfoToCurCar();

                        // Á¤»óµ¿ÀÛ È®ÀÎ
                        EFLocalServer.m_LocalDataMng.SaveUserData();
                    }
                }
                break;

            case G2C_PROTOCOL.G2C_GETSERVERTIME:
                {
                    // Stored for GetServerTime and GetRemainItemPeriod; nothing else happens on
                    // receipt.
                    m_ServerTime = (GS_ST.GC_GetServerTime)NetMng.GetByteToStruct(new GS_ST.GC_GetServerTime(), bData);
                }
                break;

            default:
            {
                return false;
            }
        }

        NetMng.DebugMsg("Processed PacketType : " + eType.ToString() + " " + PacketOrder.ToString());
        return true;
    }

    public DateTime GetServerTime()
    {
        // Adds rawtime seconds to a 1970-01-01 09:00 base. For example, rawtime 3600 gives
        // 1970-01-01 10:00.
        DateTime ResultData = new DateTime(1970, 01, 01, 9, 0, 0);
        ResultData = ResultData.AddSeconds(m_ServerTime.rawtime);
        return ResultData;
    }

    public TimeSpan GetRemainItemPeriod(uint ItemID)
    {
        // The item list is looked up with the item ID passed in.
        GS_ST.EfNormalItemInfo nItemInfo = (GS_ST.EfNormalItemInfo)DataMng.GetItemMng().GetMyHavingItemList().GetDataByIndex(ItemID);

        long RemainTime = nItemInfo.iEndDay - m_ServerTime.rawtime;

        DateTime Start = new DateTime(1970, 01, 01, 9, 0, 0);
        DateTime End = new DateTime(1970, 01, 01, 9, 0, 0);

        // Both times are built on the same base and subtracted, so the base cancels. For example,
        // iEndDay 1000 and rawtime 400 give 600 seconds, and an item past its end gives a negative
        // span.
        Start = Start.AddSeconds(nItemInfo.iEndDay);
        End = End.AddSeconds(m_ServerTime.rawtime);

        return Start - End;
    }

    /// <summary>
    /// Returns ChangeParts' result for car parts, and false for any other item type, which leaves
    /// the car unchanged.
    /// </summary>
    public bool ReModelIngCar(GS_ST.GC_PutInItem oPutInItem)
    {
        bool bRet = false;
        ushort ItemIndex = DataMng.GetItemMng().FindItemIndex(oPutInItem.uiItemID);
        string ItemName = DataMng.GetItemMng().GetItemName(ItemIndex);
        ItemMng.ITEMTYPE eItemType = DataMng.GetItemMng().GetItemType(ItemIndex);

        if (eItemType == ItemMng.ITEMTYPE.IT_CAR_PART)
            bRet = BoPlayerCarList.ChangeParts(0, ItemIndex, ref ItemName);

        ClientMain.DebugMsg(" ReModelIngCar : " + ItemName + " " + ItemIndex);
        return bRet;
    }

    public bool ReModelIngCar(GS_ST.GC_UseDisposableItem oUseConsumeItem)
    {
        // Unlike the put-in overload, this packet already carries an item index, so no ID lookup
        // is done.
        string ItemName = DataMng.GetItemMng().GetItemName(oUseConsumeItem.uiItemIndex);
        ItemMng.ITEMTYPE eItemType = DataMng.GetItemMng().GetItemType(oUseConsumeItem.uiItemIndex);

        // ÇöÀç ¹üÆÄ³ª ÆÄÃ÷ÀÎ °³¼ö¿¡ ´ëÇÑ º¯°æ ÁøÇàÀÌ Ã³¸®µÇ¾î ÀÖ°í È®Àå°¡´É¼ºÀÌ Àû¾î ¸ðµ¨¸µ¿¡ ÇØ´ç ¾ÆÀÌÅÛÀÌ ¾øÀ¸¹Ç·Î
        //	ÇÊ¿äÇÒ °æ¿ì ¿©±â¿¡ switch¹®À¸·Î Ã³¸®

        GarageGUI CaragGUI = Util.FindComponent("GarageGUI", typeof(GarageGUI)) as GarageGUI;
        // This overload only refreshes the item list with false and always returns true.
        CaragGUI.RefreshItemList(false);


        ClientMain.DebugMsg(" ReModelIngCar : " + ItemName + " " + oUseConsumeItem.uiItemIndex);
        return true;
    }

    // initialize =========================================================

    private void Initialize()
    {
        // The GarageStarter object must exist in the loaded level; its component is kept for later
        // car reloads.
        GameObject GarageStater = GameObject.Find("GarageStarter");
        m_pGarageStarterPointer = GarageStater.GetComponent(typeof(GarageStarter)) as GarageStarter;

        // CreateCar builds the car model that the packet handlers later change.
        m_pGarageStarterPointer.CreateCar();
    }
}
