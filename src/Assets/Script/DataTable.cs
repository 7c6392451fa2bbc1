/*
 * Loads XML into a list of rows: each Test or MergeTable element is one row, and each child
 * element's text becomes a name/value entry in that row's Hashtable. Index accessors enumerate the
 * Hashtable, so column positions follow hash order, not document order. Names and values stay
 * aligned because Keys and Values enumerate in the same order.
 */
using System;
using System.IO;
using System.Collections;
using System.Xml;

public class UnityTable
{
    /// <summary>
    /// Rows accumulate across ReadFile calls; nothing here clears the list.
    /// </summary>
    private ArrayList XMLData = new ArrayList();

    public int GetRowCount()
    {
        return XMLData.Count;
    }

    public int GetColumnCount()
    {
        if (GetRowCount() > 0)
        {
            Hashtable HashData = XMLData[0] as Hashtable;
            return HashData.Count;
        }
        return 0;
    }

    public string GetColumnName(int Row, int Col)
    {
        if (Row < GetRowCount())
        {
            Hashtable HashData = XMLData[Row] as Hashtable;
            if (Col < HashData.Keys.Count)
            {
                // Each call copies the whole key collection to pick one entry.
                Array HashKeys = Array.CreateInstance(typeof(string), HashData.Keys.Count);
                HashData.Keys.CopyTo(HashKeys, 0);
                return HashKeys.GetValue(Col) as string;
            }
        }
        return string.Empty;
    }

    public string GetColumnValue(int Row, int Col)
    {
        if (Row < GetRowCount())
        {
            Hashtable HashData = XMLData[Row] as Hashtable;
            if (Col < HashData.Values.Count)
            {
                Array HashValues = Array.CreateInstance(typeof(string), HashData.Values.Count);
                HashData.Values.CopyTo(HashValues, 0);
                return HashValues.GetValue(Col) as string;
            }
        }
        return string.Empty;
    }

    public string GetColumnValue(int Row, string ColumnName)
    {
        if (Row < GetRowCount())
        {
            Hashtable HashData = XMLData[Row] as Hashtable;
            // A missing column gives null here, but an out-of-range row gives an empty string.
            return HashData[ColumnName] as string;
        }
        return string.Empty;
    }

    public void ReadFile(System.IO.TextReader Input)
    {
        XmlTextReader reader = new XmlTextReader(Input);
        ReadFile(reader);
    }

    public void ReadFile(string FilePath)
    {
        XmlTextReader reader = new XmlTextReader(FilePath);
        ReadFile(reader);
    }

    private void ReadFile(XmlTextReader pReader)
    {
        if (pReader == null)
        {
            return;
        }

        pReader.XmlResolver = null;

        Hashtable RowData = new Hashtable();
        string CurDataName = string.Empty;

        while (pReader.Read())
        {
            switch (pReader.NodeType)
            {
                case XmlNodeType.Element:
                    if (pReader.Name == "Test" || pReader.Name == "MergeTable")
                    {
                        RowData = new Hashtable();
                    }
                    // Every element becomes the current name, the row element included, so text is
                    // attributed to the most recently opened element.
                    CurDataName = pReader.Name;
                    break;

                case XmlNodeType.Text:
                    // Elements with no text add no entry, so rows can differ in column count. A
                    // repeated child name within one row makes Hashtable.Add throw.
                    RowData.Add(CurDataName, pReader.Value);
                    break;

                case XmlNodeType.EndElement:
                    if (pReader.Name == "Test" || pReader.Name == "MergeTable")
                    {
                        XMLData.Add(RowData);
                    }
                    break;
            }
        }
    }
}
