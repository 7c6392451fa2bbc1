/*
 * Manages the player's garage. It builds arrays from the owned car and item lists held by DataMng,
 * sends garage requests to the server, and applies server replies to the cached car entries. Most
 * AskFor methods set a static busy flag for their request type and return early while it is set.
 * This class never clears those flags, so each request type stays blocked after one send until
 * other code resets the flag. EquipItem and UnEquipItem fetch a car entry, change one part through
 * _EquipItemPart, and write the entry back with Modify so the list holds the changed value.
 */
using UnityEngine;

/**
 @Brief 차고 관리자.
 */

public class GarageMng
{
    /// <summary>
    /// Holds the car ID most recently requested through AskForSelectDefaultCar, and is read back
    /// through GetAskChangeCarID.
    /// </summary>
    private uint m_AskChangeCarID;
    /// <summary>
    /// These flags are static, so all GarageMng instances share one busy state for each request
    /// type.
    /// </summary>
    public static bool bAskingPutIn = false;
    public static bool bAskingPutOut = false;
    public static bool bAskingUnEquipConsume = false;
    public static bool bAskingSellItem = false;
    public static bool bAskingUseConsume = false;

	public uint	GetAskChangeCarID()
	{
		return m_AskChangeCarID;
	}
	
	
	/// <summary>
	/// The array follows the car list's value order. Each car's uiCarItemID is looked up in the
	/// item list, and that item's uiItemIndex resolves its ItemData. The result therefore lines up
	/// index by index with GetMyCarItem as long as the list does not change between the two calls.
	/// </summary>
	public ItemMng.ItemData[] GetMyCarItemBasicProp()
	{
		System.Collections.Generic.Dictionary<uint, object>.ValueCollection oCarList = DataMng.GetMyHavingCarList().GetValueCollection();
		
		ItemMng.ItemData[] pItem = new ItemMng.ItemData[oCarList.Count];
		
		int i = 0;
		foreach (object va in oCarList)
		{
			GS_ST.EfCarInfo pItemCar = (GS_ST.EfCarInfo)va;
			
			GS_ST.EfNormalItemInfo pCarItem = (GS_ST.EfNormalItemInfo)DataMng.GetMyHavingItemList().GetDataByIndex(pItemCar.uiCarItemID);
			
			pItem[i] = DataMng.GetItemMng().GetItemData(pCarItem.uiItemIndex);	
			
			i++;
		}		
		
		return pItem;	
	}
	
	/// <summary>
	/// Copies the car entries into an array in the collection's order.
	/// </summary>
	public GS_ST.EfCarInfo[] GetMyCarItem()
	{
		System.Collections.Generic.Dictionary<uint, object>.ValueCollection oCarList = DataMng.GetMyHavingCarList().GetValueCollection();
		
		GS_ST.EfCarInfo[] pItem = new GS_ST.EfCarInfo[oCarList.Count];
		
		int i = 0;
		foreach (object va in oCarList)
		{
			pItem[i] = (GS_ST.EfCarInfo)va;
			i++;
		}		
		
		return pItem;	
	}
	
	
	/// <summary>
	/// Resolves the ItemData of every owned item, in the item list's value order.
	/// </summary>
	public ItemMng.ItemData[] GetMyItemBasicProp()
	{
		System.Collections.Generic.Dictionary<uint, object>.ValueCollection oItemList = DataMng.GetMyHavingItemList().GetValueCollection();
		
		ItemMng.ItemData[] pItem = new ItemMng.ItemData[oItemList.Count];
		
		int i = 0;
		foreach (object va in oItemList)
		{
			GS_ST.EfNormalItemInfo pCarItem = (GS_ST.EfNormalItemInfo)va;
			
			pItem[i] = DataMng.GetItemMng().GetItemData(pCarItem.uiItemIndex);	
			
			i++;
		}		
		
		return pItem;	
	}
	
	public GS_ST.EfNormalItemInfo[] GetMyItem()
	{
		System.Collections.Generic.Dictionary<uint, object>.ValueCollection oItemList = DataMng.GetMyHavingItemList().GetValueCollection();
		
		GS_ST.EfNormalItemInfo[] pItem = new GS_ST.EfNormalItemInfo[oItemList.Count];
		
		int i = 0;
		foreach (object va in oItemList)
		{
			
			pItem[i] = (GS_ST.EfNormalItemInfo)va;
			
			i++;
		}		
		
		return pItem;	
	}
	
    public void EquipItem(GS_ST.GC_PutInItem oPutInItem)
    {
		// Here a btRet of 1 means success; any other value leaves the car unchanged.
		if(oPutInItem.btRet == 1)
		{
	        object Data = DataMng.GetMyHavingCarList().GetDataByIndex(oPutInItem.uiCarID);
	        if (Data != null)
	        {
	            GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)Data;
				
				// The put-in reply carries only the item ID, so the item index is looked up and
				// the color is passed as 0.
				ushort itemIndex = DataMng.GetItemMng().FindItemIndex(oPutInItem.uiItemID);
					
	            _EquipItemPart((GS_ST._CAR_PARTS_)oPutInItem.btCarParts, itemIndex, oPutInItem.uiItemID, 0, ref pCarInfo);
	           
	            DataMng.GetMyHavingCarList().Modify(pCarInfo.uiCarID, pCarInfo);
	        }
		}
    }
    public void EquipItem(GS_ST.GC_UseDisposableItem oUseConsumeItem)
    {
        if (oUseConsumeItem.btRet == 1)
        {
            object Data = DataMng.GetMyHavingCarList().GetDataByIndex(oUseConsumeItem.uiCarID);
            if (Data != null)
            {
                GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)Data;

                // The consume reply carries the item index and the color directly.
                _EquipItemPart((GS_ST._CAR_PARTS_)oUseConsumeItem.btCarParts, oUseConsumeItem.uiItemIndex, oUseConsumeItem.uiItemID, oUseConsumeItem.iColor, ref pCarInfo);

                DataMng.GetMyHavingCarList().Modify(pCarInfo.uiCarID, pCarInfo);
            }
        }
    }

	public void UnEquipItem(GS_ST._CAR_PARTS_ ePart, uint uiCarID)
    {
		object Data = DataMng.GetMyHavingCarList().GetDataByIndex(uiCarID);
		
        if (Data != null)
        {
            GS_ST.EfCarInfo pCarInfo = (GS_ST.EfCarInfo)Data;
            
			// Passing zeros resets the slot for the given part to 0.
			_EquipItemPart(ePart, 0, 0, 0, ref pCarInfo);
			
            DataMng.GetMyHavingCarList().Modify(pCarInfo.uiCarID, pCarInfo);
        }
    }

    public void AskForPutInItem(uint ItemID, GS_ST._CAR_PARTS_ ePart, uint CarID)
    {
        // A request already in flight for this type drops the new call without sending.
        if (bAskingPutIn == true) return;
        bAskingPutIn = true;            
        
		GS_ST.CG_PutInItem put = new GS_ST.CG_PutInItem();
        put.uiItemID                    = ItemID;
        put.btCarParts                  = (byte)ePart;
        put.uiCarID                     = CarID;

        NetMng.Send((byte)41, put);
    }

	public void AskForPutOutItem(uint ItemID, GS_ST._CAR_PARTS_ ePart, uint CarID)
    {
        if (bAskingPutOut == true) return;
        bAskingPutOut = true;            
        
		GS_ST.CG_PutOutItem put			= new GS_ST.CG_PutOutItem();
        put.uiItemID                    = ItemID;
        put.btCarParts                  = (byte)ePart;
        put.uiCarID                     = CarID;

        NetMng.Send((byte)42, put);
    }

    public void AskForUnEquipConsumeItem(GS_ST._CAR_PARTS_ ePart, uint CarID)
    {
        if (bAskingUnEquipConsume == true) return;
        bAskingUnEquipConsume = true;

		GS_ST.CG_DelDisposableItem put = new GS_ST.CG_DelDisposableItem();

        put.btCarParts = (byte)ePart;
        put.uiCarID = CarID;

        NetMng.Send((byte)58, put);
    }

    public void AskForSellItem(uint ItemID)
    {
        if (bAskingSellItem == true) return;
        bAskingSellItem = true;

		GS_ST.CG_SellItem oSellItem = new GS_ST.CG_SellItem();
        oSellItem.uiItemID = ItemID;

        NetMng.Send((byte)25, oSellItem);
    }

    /// <summary>
    /// Unlike the other requests, this one has no busy flag, so each call sends a request.
    /// </summary>
    public void AskForSelectDefaultCar(uint CarID)
    {
		GS_ST.CG_SelectDefaultCar oSelDefaultCar = new GS_ST.CG_SelectDefaultCar();
        // The chained assignment records the requested ID before sending, so GetAskChangeCarID
        // returns it while the reply is pending.
        oSelDefaultCar.uiCarID =  m_AskChangeCarID = CarID;

        NetMng.Send((byte)44, oSelDefaultCar);
    }

    public void AskForUseConsumeItem(int iColor, uint CarID, uint ItemID, GS_ST._CAR_PARTS_ eCarPart)
    {
        if (bAskingUseConsume == true) return;
        bAskingUseConsume = true;
        
        GS_ST.CG_UseDisposableItem put = new GS_ST.CG_UseDisposableItem();
        put.uiCarID     = CarID;
        put.uiItemID    = ItemID;
        put.iColor      = iColor;
        put.btCarParts  = (byte)eCarPart;
        
        NetMng.Send((byte)57, put);
    }

    
    /// <summary>
    /// Decal and sticker slots store the item index, body parts and tune-ups store the item ID, and
    /// the color part stores the color with alpha added. The method returns false only for a part
    /// not covered by the switch.
    /// </summary>
    private bool _EquipItemPart(GS_ST._CAR_PARTS_ eCarPart, ushort PartItemIndex, uint ItemID, int iColor, ref GS_ST.EfCarInfo pCarInfo)
    {
        switch (eCarPart)
        {
            case GS_ST._CAR_PARTS_.CP_DECAL:
                pCarInfo.uiDecal = PartItemIndex;
                break;
            case GS_ST._CAR_PARTS_.CP_STICKER1:
                pCarInfo.uiSticker1 = PartItemIndex;
                break;
            case GS_ST._CAR_PARTS_.CP_STICKER2:
                pCarInfo.uiSticker2 = PartItemIndex;
                break;
            case GS_ST._CAR_PARTS_.CP_STICKER3:
                pCarInfo.uiSticker3 = PartItemIndex;
                break;
            case GS_ST._CAR_PARTS_.CP_STICKER4:
                pCarInfo.uiSticker4 = PartItemIndex;
                break;
            case GS_ST._CAR_PARTS_.CP_FRONTBUMPER:
                pCarInfo.uiFrontBumper = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_REARBUMPER:
                pCarInfo.uiRearBumper = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_SIDESKIRT:
                pCarInfo.uiSideSkirt = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_WING:
                pCarInfo.uiWing = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_WHEEL:
                pCarInfo.uiWheel = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TIRE:
                pCarInfo.uiTire = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_SPECIALRARE:
                pCarInfo.uiSpecialRare = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP1:
                pCarInfo.uiTuneUp1 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP2:
                pCarInfo.uiTuneUp2 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP3:
                pCarInfo.uiTuneUp3 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP4:
                pCarInfo.uiTuneUp4 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP5:
                pCarInfo.uiTuneUp5 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_TUNEUP6:
                pCarInfo.uiTuneUp6 = ItemID;
                break;
            case GS_ST._CAR_PARTS_.CP_COLOR:
                {
                    TWOTONMENU eTwoTonMenu = TWOTONMENU.BODY;
                    // The current scene's two-tone menu decides between body color and tune color.
                    // Outside the Shop and Garage scenes, the body color is changed.
                    if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Shop)
                        eTwoTonMenu = (ClientMain.GetScene(ESceneID.EScene_Shop) as SceneShop).m_eTwotonMenu;
                    else if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Garage)
                        eTwoTonMenu = (ClientMain.GetScene(ESceneID.EScene_Garage) as SceneGarage).m_eTwotonMenu;

                    if (eTwoTonMenu == TWOTONMENU.BODY)
                    {
                        pCarInfo.iColor = Util.AddAlphaToColor(iColor);
                    }
                    else
                    {
                        pCarInfo.iTuneColor = Util.AddAlphaToColor(iColor);
                    }
                }
                break;
            default:
                // For an unhandled part, the car info is left unchanged and an error message names
                // the part.
                ClientMain.ErrorMsg(eCarPart.ToString() + " Change Error");
                return false;
        }//end switch
        return true;
    }

}//End of class
