/*
 * Loads the loading-screen tool tips from a resource table into the ResMng dictionary, keyed by
 * each row's Index, and returns a random tip in the current language. The constructor picks the
 * macOS table on Apple desktop platforms and parses it at once. While parsing, it records the
 * 1-based position of the first Career row, and the random pickers draw keys from ranges bounded
 * by that position or by the entry count.
 */
using UnityEngine;

public class LoadingToolTip : ResMng
{
    /// <summary>
    /// 1-based row position of the first row whose DisplayPositon is Career; stays -1 when no row
    /// is marked Career.
    /// </summary>
    private int CareerStart = -1;
    /// <summary>
    /// Number of rows before the first Career row: ten general rows followed by a Career row give
    /// CareerStart 11 and AllEnd 10.
    /// </summary>
    private int AllEnd = -1;

    public LoadingToolTip()
    {
        if (Application.platform == RuntimePlatform.OSXDashboardPlayer
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.OSXEditor)
            ParseTrackList("ItemData/XML/LoadingToolTip_mac");
        else
            ParseTrackList("ItemData/XML/LoadingToolTip");
    }

    public bool ParseTrackList(string ListFileName)
    {
        UnityTable oUnitTable = new UnityTable();

        // Any exception is logged and turns into false, including a missing asset that leaves
        // txtAsset null; entries added before the failure stay in the dictionary.
        try
        {
            TextAsset txtAsset = (TextAsset)Resources.Load(ListFileName);
            System.IO.StringReader textReader = new System.IO.StringReader(txtAsset.text);
            oUnitTable.ReadFile((System.IO.TextReader)textReader);
            MakeData(oUnitTable);
        }
        catch (System.Exception ex)
        {
            ClientMain.DebugMsg(ex.ToString());
            return false;
        }
        return true;
    }

    private void MakeData(UnityTable oTable)
    {
        ToolTipInfo[] pInfo = WinUtil.UTableToST<ToolTipInfo>(oTable);
        int i = 1;
        foreach (ToolTipInfo item in pInfo)
        {
            // Add ignores a repeated Index and keeps the first row.
            Add(item.Index, item);
            if (item.DisplayPositon == "Career" && CareerStart == -1)
            {
                CareerStart = i;
                AllEnd = i - 1;
            }
            i++;
        }
    }

    private string GetToolTip(uint Index)
    {
        ToolTipInfo pInfo = GetDataByIndex(Index) as ToolTipInfo;
        if (pInfo == null)
            return string.Empty;

        switch (ClientMain.LANGUAGETYPE)
        {
            case _LANGUAGETYPE_.en: return pInfo.Explain_en;
            case _LANGUAGETYPE_.jp: return pInfo.Explain_jp;
            case _LANGUAGETYPE_.kr: return pInfo.Explain_kr;
            case _LANGUAGETYPE_.ru: return pInfo.Explain_ru;
            case _LANGUAGETYPE_.de: return pInfo.Explain_de;
            case _LANGUAGETYPE_.it: return pInfo.Explain_it;
            case _LANGUAGETYPE_.es: return pInfo.Explain_es;
            case _LANGUAGETYPE_.cn: return pInfo.Explain_cn;
            case _LANGUAGETYPE_.fr: return pInfo.Explain_fr;
            // Language types without their own case fall back to English.
            default: return pInfo.Explain_en;
        }
    }

    public string GetRandomToolTipAll()
    {
        // Random.Range with int arguments excludes its upper bound, so with AllEnd 10 the key is 1
        // to 9. A key with no matching Index yields an empty string.
        uint Index = (uint)UnityEngine.Random.Range(1, AllEnd);
        return GetToolTip(Index);
    }

    public string GetRandomToolTipCareer()
    {
        // Draws 1 to GetCount() - 1 and uses the number as a dictionary key, not as a row
        // position.
        uint Index = (uint)UnityEngine.Random.Range(1, GetCount());
        return GetToolTip(Index);
    }

}
