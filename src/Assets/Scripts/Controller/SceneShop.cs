/*
 * Runs the shop scene. On load it finds and initialises the ShopStarter. ReceiveProcess first
 * offers each packet to the garage scene, then handles purchase results for single items, cash
 * items, item sets and default cars. A successful purchase is recorded in DataMng, a timed message
 * is shown and user data is saved. If SetBuyAndEquip was called beforehand, BuyAndApplyItem then
 * equips the item on the car shown in the shop. Leaving the scene checks achievements and saves
 * again.
 */
using UnityEngine;

internal class SceneShop : SceneRoot
{
    /// <summary>
    /// ShopStarter found on load; it supplies the car currently on show for equipping.
    /// </summary>
    private ShopStarter m_pShopStarterPointer = null;

    /// <summary>
    /// One-shot flag set by SetBuyAndEquip. The next successful purchase is equipped and clears it.
    /// </summary>
    private bool m_bBuyAndEquip = false;
	public TWOTONMENU m_eTwotonMenu;

    public SceneShop(ESceneID eSceneID)
		: base(eSceneID)
	{
	}
	
	#region SCENE_MGR
	
	public override void OnInit()
	{
	}

    public override void OnTransitIn(ESceneID PreviousScene)
    {
        // Cleared on entry so an arming left from a previous visit cannot equip a later purchase.
        m_bBuyAndEquip = false;
        Application.LoadLevel((int)m_eSceneID);
    }
	
	public override void OnLoadingComplete()
	{
        GameObject starterGmaeObject = GameObject.Find("ShopStarter");
        m_pShopStarterPointer = starterGmaeObject.GetComponent(typeof(ShopStarter)) as ShopStarter;
        m_pShopStarterPointer.Initialize();
	}

    public override void OnTransitOut()
    {
        // 업적 체크.
        DataMng.GetAchiveMng().CheckAchivement();
        // 랙체크하도록 데이타 세이브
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
		return true;
    }
    
	/// <summary>
	/// GUI
	/// </summary>
	public override void OnGUI()
	{
	}
	#endregion

    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
   
    {
        // The garage scene sees every packet first; if it handles one, the shop does not.
        SceneGarage Garage = ClientMain.GetScene(ESceneID.EScene_Garage) as SceneGarage;
        if (Garage.ReceiveProcess(btType, bData, PacketOrder) == true)
            return true;
		
        G2C_PROTOCOL PacketType = (G2C_PROTOCOL)btType;
        switch (PacketType)
        {

            case G2C_PROTOCOL.G2C_BUYITEM:
                {
                    GS_ST.GC_BuyItem pBuyItem =
                    (GS_ST.GC_BuyItem)NetMng.GetByteToStruct(new GS_ST.GC_BuyItem(), bData);

                    // btRet 1 is success; other values are shown as _G2C_BUYITEM_RESULT_ names.
                    if (1 == pBuyItem.btRet)    //성공?
                    {
                        DataMng.BuyItem(pBuyItem);

                        ClientMain.DebugMsg("G2C_BUYITEM : " + pBuyItem.uiItemID.ToString() + " " + pBuyItem.uiItemIndex.ToString());
						 
                        string szItemName = DataMng.GetItemMng().GetVisualName(pBuyItem.uiItemIndex);
						 
						ClientMain.ShowMessageTimeClose("IPHONE_COMMON_MSG_2", 2.0f);

                        // Equipping only happens if the flag was armed; the data is saved either
                        // way.
                        BuyAndApplyItem(pBuyItem);
						EFLocalServer.m_LocalDataMng.SaveUserData();
					}
                    else
                    {
                        _G2C_BUYITEM_RESULT_ eBuyItemResult = (_G2C_BUYITEM_RESULT_)pBuyItem.btRet;
                        ClientMain.ShowMessage(eBuyItemResult.ToString());
					}
                }
                break;

            case G2C_PROTOCOL.G2C_BUYITEM_NO:
                {
                    GS_ST.GC_BuyItem_NO pBuyItemNo
                        = (GS_ST.GC_BuyItem_NO)NetMng.GetByteToStruct(new GS_ST.GC_BuyItem_NO(), bData);

                    // This reply carries its result code in iBuyItemState rather than btRet.
                    ClientMain.ShowMessage(((_G2C_BUYITEM_RESULT_)pBuyItemNo.iBuyItemState).ToString());
                }
                break;
				
			case G2C_PROTOCOL.G2C_BUYCASHITEM:
                {
                    GS_ST.GC_BuyCashItem pBuyCashItem =
                    (GS_ST.GC_BuyCashItem)NetMng.GetByteToStruct(new GS_ST.GC_BuyCashItem(), bData);

                    if (1 == pBuyCashItem.btRet)    //성공?
                    {
                        DataMng.BuyCashItem(pBuyCashItem);
                        ClientMain.DebugMsg("G2C_BUYITEM : " + pBuyCashItem.uiItemID.ToString() + " " + pBuyCashItem.uiItemIndex.ToString());
						 
                        string szItemName = DataMng.GetItemMng().GetVisualName(pBuyCashItem.uiItemIndex);
						 
						ClientMain.ShowMessageTimeClose("IPHONE_COMMON_MSG_2", 2.0f);

                        BuyAndApplyItem(pBuyCashItem);
						EFLocalServer.m_LocalDataMng.SaveUserData();
                    }
                    else
                    {
                        _G2C_BUYITEM_RESULT_ eBuyItemResult = (_G2C_BUYITEM_RESULT_)pBuyCashItem.btRet;
                        ClientMain.ShowMessage(eBuyItemResult.ToString());
                    }
                }
                break;
            case G2C_PROTOCOL.G2C_ADD_DEFAULT_CAR_OK:
                {
                    GS_ST.GC_AddDefaultCarOk pBuyDefaultCar =
                    (GS_ST.GC_AddDefaultCarOk)NetMng.GetByteToStruct(new GS_ST.GC_AddDefaultCarOk(), bData);
                    if (1 == pBuyDefaultCar.btRet)    //성공?
                    {
                        DataMng.BuyCar(pBuyDefaultCar);
                        ClientMain.ShowMessageTimeClose("IPHONE_COMMON_MSG_1", 2.0f);
						
                        BuyAndApplyItem(pBuyDefaultCar);
						EFLocalServer.m_LocalDataMng.SaveUserData();
                    }
                    else
                    {
                        _G2C_BUYITEM_RESULT_ eBuyItemResult = (_G2C_BUYITEM_RESULT_)pBuyDefaultCar.btRet;
                        ClientMain.ShowMessage(eBuyItemResult.ToString());
                    }
                }
                break;
            case G2C_PROTOCOL.G2C_ADD_DEFAULT_CAR_NO:
                {
                    GS_ST.GC_AddDefaultCarNo pBuyDefaultCarNo =
                    (GS_ST.GC_AddDefaultCarNo)NetMng.GetByteToStruct(new GS_ST.GC_AddDefaultCarNo(), bData);
                    _G2C_BUYITEM_RESULT_ eBuyItemResult = (_G2C_BUYITEM_RESULT_)pBuyDefaultCarNo.btRet;
                    ClientMain.ShowMessage(eBuyItemResult.ToString());
                }
                break;
				
            case G2C_PROTOCOL.G2C_BUYITEMSETS:
                {
                    GS_ST.GC_BuyItemSets pBuyItemSets =
                    (GS_ST.GC_BuyItemSets)NetMng.GetByteToStruct(new GS_ST.GC_BuyItemSets(), bData);

                    if (1 == pBuyItemSets.btRet)    //성공?
                    {
                        GS_ST.GC_BuyItem pBuyItem = new GS_ST.GC_BuyItem();
                        // The set reply carries parallel ID and index arrays. One reused
                        // GC_BuyItem is filled with entry i plus the shared iBM, price type and
                        // end day, then recorded, so three IDs record three items. Sets are never
                        // equipped.
                        for (int i = 0; i < pBuyItemSets.uiItemID.Length; i++)
                        {
                            pBuyItem.iBM = pBuyItemSets.iBM;
                            pBuyItem.uiItemID = pBuyItemSets.uiItemID[i];
                            pBuyItem.uiItemIndex = pBuyItemSets.uiItemIndex[i];
                            pBuyItem.btPriceType = pBuyItemSets.btPriceType;
                            pBuyItem.iEndDay = pBuyItemSets.iEndDay;
                            DataMng.BuyItem(pBuyItem);
                        }

                        ClientMain.ShowMessageTimeClose("IPHONE_COMMON_MSG_1", 2.0f);
                        EFLocalServer.m_LocalDataMng.SaveUserData();
                    }
                    else
                        ClientMain.ShowMessage("Set Item Buying Fail Ret : " + pBuyItemSets.btRet);
                        
                }
                break;

            default:
                return false;
        }
        NetMng.DebugMsg("Processed PacketType : " + PacketType.ToString() + " " + PacketOrder.ToString());

        return true;
    }

    #region For GUI
    public void SetBuyAndEquip()
    {
        m_bBuyAndEquip = true;
    }

    /// <summary>
    /// Single-item request; TermType goes into the price type field.
    /// </summary>
    public void AskForBuyItem(ushort iItemIndex, byte TermType)
    {
        GS_ST.CG_BuyItem pPacket = new GS_ST.CG_BuyItem();
        pPacket.uiItemIndex      = iItemIndex;
        pPacket.btPriceType = TermType;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_BUYITEM, pPacket);
    }

    /// <summary>
    /// The whole set goes in one request, and the reply comes back as G2C_BUYITEMSETS.
    /// </summary>
    public void AskForBuyItem(ushort[] ItemIndexArray, byte TermType)
    {
        GS_ST.CG_BuyItemSets pPacket = new GS_ST.CG_BuyItemSets();
        pPacket.uiItemIndex = ItemIndexArray;
        pPacket.btPriceType = TermType;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_BUYITEMSETS, pPacket);
    }

    /// <summary>
    /// The chosen color travels with the default car request.
    /// </summary>
    public void AskAddDefaultCar(ushort CarItemIndex, byte TermType, int iColor)
    {
        GS_ST.CG_AddDefaultCar pPacket = new GS_ST.CG_AddDefaultCar();
        pPacket.uiItemIndex = CarItemIndex;
        pPacket.btPriceType = TermType;
        pPacket.iColor = iColor;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_ADD_DEFAULT_CAR, pPacket);
    }

    /// <summary>
    /// The flag is cleared before acting, so one arming equips one purchase. The target car is the
    /// one on show, mapped to an owned car ID through its object type.
    /// </summary>
    public void BuyAndApplyItem(GS_ST.GC_BuyItem pBuyItem)
    {
        if (m_bBuyAndEquip == false)
            return;
        m_bBuyAndEquip = false;

        ItemMng.ItemData itemData = DataMng.GetItemMng().GetItemData(pBuyItem.uiItemIndex);
        GS_ST._CAR_PARTS_ eType = DataMng.GetItemMng().FindCarPart(pBuyItem.uiItemID);

        EnumCarGameObjectType carType = m_pShopStarterPointer.GetCurrentVisualEntity().GetCarGoType();

        uint carId = DataMng.GetMyHavingCarList().FindCarIDByCarIndex((ushort)carType);

        // Consumable items are used at once. Their first three Ability values are packed into a
        // color and sent with the use request.
        if (itemData.IsConsume == 1)
        {
            int color = Util.ColorToInt((int)itemData.Ability[0], (int)itemData.Ability[1], (int)itemData.Ability[2]);

            DataMng.GetGarageMng().AskForUseConsumeItem(color, carId, pBuyItem.uiItemID, eType);
        }
        else
        {
            // If the shown car already has any part set, its part color becomes gray before the
            // part request goes out.
            bool bPartExist = false;

            BoUserCarVisualInfo currentCarinfo = m_pShopStarterPointer.GetCurrentCarInfo();

            foreach (uint iUID in currentCarinfo.m_uPartsIndexArray)
            {
                if (iUID != 0) // 파츠 입힘..
                {
                    bPartExist = true;
                    break;
                }
            }

            if (bPartExist == true)
            {
                currentCarinfo.m_colParts = Color.gray;
            }

            DataMng.GetGarageMng().AskForPutInItem(pBuyItem.uiItemID, eType, carId);
        }
    }

    /// <summary>
    /// Copies only the ID and index, which is all the equip path reads. The flag is cleared by the
    /// called overload.
    /// </summary>
    public void BuyAndApplyItem(GS_ST.GC_BuyCashItem pBuyCashItem)
    {
        if (m_bBuyAndEquip == false)
            return;

        GS_ST.GC_BuyItem pBuyItem = new GS_ST.GC_BuyItem();
        pBuyItem.uiItemID = pBuyCashItem.uiItemID;
        pBuyItem.uiItemIndex = pBuyCashItem.uiItemIndex;

        BuyAndApplyItem(pBuyItem);
    }

    /// <summary>
    /// A bought default car is selected in the garage rather than fitted as a part.
    /// </summary>
    public void BuyAndApplyItem(GS_ST.GC_AddDefaultCarOk pDefaultCar)
    {
        if (m_bBuyAndEquip == false)
            return;
        m_bBuyAndEquip = false;

        DataMng.GetGarageMng().AskForSelectDefaultCar(pDefaultCar.uiCarID);
    }
    #endregion
}
