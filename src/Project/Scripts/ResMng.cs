/*
 * Base store for the table-driven managers: one dictionary from uint keys to untyped objects.
 * Subclasses fill it through Add, which keeps the first value for a key, and read it through key
 * lookups, live views of the keys or values, or copies into arrays.
 */
using System.Collections.Generic;

public class ResMng
{
    /// <summary>
    /// Values are stored as object, so every caller casts back to its own row type.
    /// </summary>
    private Dictionary<uint, object> m_dicData = new Dictionary<uint, object>();

    public ResMng()
    {
    }

    public Dictionary<uint, object> GetFullDicData()
    {
        // Returns the live dictionary, so a caller's changes affect this store directly.
        return m_dicData;
    }

    public Dictionary<uint, object>.KeyCollection GetKeyCollection()
    {
        return m_dicData.Keys;
    }

    public Dictionary<uint, object>.ValueCollection GetValueCollection()
    {
        return m_dicData.Values;
    }
    public bool Del(uint iIdx)
    {
        return m_dicData.Remove(iIdx);
    }

    public void Clear()
    {
        m_dicData.Clear();
    }

    public int GetCount()
    {
        return m_dicData.Count;
    }

    public bool IsExist(uint iIdx)
    {
        return m_dicData.ContainsKey(iIdx);
    }

    public object GetDataByIndex(uint iIdx)
    {
        // Returns null instead of throwing for a missing key.
        if (m_dicData.ContainsKey(iIdx))
            return m_dicData[iIdx];
        else
            return null;
    }

    public void Add(uint iIdx, object oData)
    {
        // A key that already exists is silently kept, with no error and no overwrite.
        if (false == m_dicData.ContainsKey(iIdx))
            m_dicData.Add(iIdx, oData);
    }

    public bool Modify(uint iIdx, object oData)
    {
        // Only replaces existing keys and returns false for a new one.
        if (m_dicData.ContainsKey(iIdx))
        {
            m_dicData[iIdx] = oData;
            return true;
        }
        else
            return false;
    }

    public object GetDataByOrderIndex(uint iOrderIndex)
    {
        // Walks the dictionary in enumeration order up to the requested position; out-of-range
        // positions return null.
        if (iOrderIndex < m_dicData.Count)
        {
            uint iTempIndex = 0;
            foreach (KeyValuePair<uint, object> entry in m_dicData)
            {
                if (iTempIndex == iOrderIndex)
                {
                    return entry.Value;
                }
                ++iTempIndex;
            }
        }
        return null;
    }

    public object[] ToCopyArray()
    {
        object[] oDataArray = new object[m_dicData.Count];

        // Copies the references only, so the array's order follows the dictionary's enumeration
        // order.
        m_dicData.Values.CopyTo(oDataArray, 0);
        return oDataArray;
    }

    public System.Array ToArray(System.Type type)
    {
        System.Collections.ArrayList oArray = new System.Collections.ArrayList();
        foreach (object oData in m_dicData.Values)
        {
            oArray.Add(oData);
        }
        // ArrayList.ToArray throws when a stored value cannot be cast to the requested type.
        return oArray.ToArray(type);
    }
}
