/// <summary>
/// Stores owned normal items keyed by item ID, built from bought-item and cash-purchase messages
/// with no owner UID set.
/// </summary>
public class MyHavingItemList : ResMng
{
    public void AddBuyItem(GS_ST.GC_BuyItem oBuyItem)
    {
        GS_ST.EfNormalItemInfo pItemInfo = new GS_ST.EfNormalItemInfo();
        pItemInfo.uiItemIndex = oBuyItem.uiItemIndex;
        pItemInfo.uiItemID = oBuyItem.uiItemID;
        pItemInfo.iEndDay = oBuyItem.iEndDay;
        pItemInfo.uiUID = 0;

        // Add keeps an existing entry with the same item ID and drops this one.
        Add(pItemInfo.uiItemID, pItemInfo);
    }

    public void AddBuyCashItem(GS_ST.GC_BuyCashItem pBuyCashItem)
    {
        GS_ST.EfNormalItemInfo pItemInfo = new GS_ST.EfNormalItemInfo();
        pItemInfo.uiItemIndex = pBuyCashItem.uiItemIndex;
        pItemInfo.uiItemID = pBuyCashItem.uiItemID;
        pItemInfo.iEndDay = pBuyCashItem.iEndDay;
        pItemInfo.uiUID = 0;

        Add(pItemInfo.uiItemID, pItemInfo);
    }
}
