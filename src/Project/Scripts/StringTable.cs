/*
 * Builds a message-ID-to-text map for the current language from a resource table. The constructor
 * parses the table once and keeps only the column matching ClientMain.LANGUAGETYPE at that moment.
 * GetMsgString returns the stored text, or the key itself when no entry exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Row shape filled by WinUtil.UTableToST: a message ID plus one column per language.
/// </summary>
public class MessageInfo
{
    public string ID;
    public string MSG_kr;
    public string MSG_en;
    public string MSG_jp;
    public string MSG_ru;
    public string MSG_de;
    public string MSG_it;
    public string MSG_es;
    public string MSG_cn;
    public string MSG_fr;
}

public class StringTable
{
    /// <summary>
    /// Read only by the constructor, so changing this field later does not reload anything.
    /// </summary>
    public string m_MessageXML = "ItemData/XML/message";
    private Dictionary<string, string> m_dirStringTable = new Dictionary<string, string>();

    public StringTable()
    {
        ParseMessageList(m_MessageXML);
    }

    public bool ParseMessageList(string ListFileName)
    {
        UnityTable oUnitTable = new UnityTable();

        // Any exception is logged and turns into false, and messages added before the failure
        // stay. A row with a null ID ends up here, because ContainsKey throws on a null key.
        try
        {
            TextAsset txtAsset = (TextAsset)Resources.Load(ListFileName);
            System.IO.StringReader textReader = new System.IO.StringReader(txtAsset.text);
            oUnitTable.ReadFile((System.IO.TextReader)textReader);
            MakeMessageList(oUnitTable);
        }
        catch (System.Exception ex)
        {
            ClientMain.DebugMsg(ex.ToString());
            return false;
        }


        return true;
    }

    private void MakeMessageList(UnityTable oTable)
    {
        MessageInfo[] pInfo = WinUtil.UTableToST<MessageInfo>(oTable);
        foreach (MessageInfo item in pInfo)
        {
            // The language is fixed at parse time, and a language with no case adds nothing, with
            // no English fallback.
            switch (ClientMain.LANGUAGETYPE)
            {
                case _LANGUAGETYPE_.en: AddMsgString(item.ID, item.MSG_en);
                    break;
                case _LANGUAGETYPE_.jp: AddMsgString(item.ID, item.MSG_jp);
                    break;
                case _LANGUAGETYPE_.kr: AddMsgString(item.ID, item.MSG_kr);
                    break;
                case _LANGUAGETYPE_.ru: AddMsgString(item.ID, item.MSG_ru);
                    break;
                case _LANGUAGETYPE_.de: AddMsgString(item.ID, item.MSG_de);
                    break;
                case _LANGUAGETYPE_.it: AddMsgString(item.ID, item.MSG_it);
                    break;
                case _LANGUAGETYPE_.es: AddMsgString(item.ID, item.MSG_es);
                    break;
                case _LANGUAGETYPE_.cn: AddMsgString(item.ID, item.MSG_cn);
                    break;
                case _LANGUAGETYPE_.fr: AddMsgString(item.ID, item.MSG_fr);
                    break;
            }
        }
    }

    public string GetMsgString(String strKey)
    {
        if (m_dirStringTable.ContainsKey(strKey))
        {
            // Every successful lookup is also written to the debug log.
            ClientMain.DebugMsg(m_dirStringTable[strKey]);
            return m_dirStringTable[strKey];
        }

        // A missing key returns the key itself, so an untranslated ID shows up as raw text.
        return strKey;
    }

    public void AddMsgString(String strKey, String strMsg)
    {
        // The first message for an ID wins; later duplicates are logged and dropped.
        if (m_dirStringTable.ContainsKey(strKey))
        {
            ClientMain.DebugMsg("StringTable Class [" + strKey + "] 해당 키는 이미 존재 합니다.");
            return;
        }

        m_dirStringTable.Add(strKey, strMsg);
    }

    public Dictionary<string, string> GetStringTable()
    {
        // Returns the live dictionary rather than a copy.
        return m_dirStringTable;
    }
}
