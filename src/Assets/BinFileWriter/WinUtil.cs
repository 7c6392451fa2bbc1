/// <summary>
/// Turns a loaded UnityTable into an array of objects by matching each column name to a public
/// instance field of T and parsing the cell text into that field's type. It also converts race
/// times between a packed integer and float seconds. UTableToST reads the table only through its
/// row count, column count and per-index name and value getters, so column order comes from the
/// table. The two time methods are inverses over minute, second and hundredth fields packed one
/// byte each.
/// </summary>
public class WinUtil
{
    public static T[] UTableToST<T>(UnityTable pTable) where T : new()
    {
        // One element per row, in table order; each row gets a fresh T even if none of its cells
        // match a field.
        T[] Data = new T[pTable.GetRowCount()];
        System.Reflection.FieldInfo Info;

        for (int iRow = 0; iRow < pTable.GetRowCount(); ++iRow)
        {
            T CurData = new T();
            // The column count comes from the first row only. A row with fewer entries yields an
            // empty name past its end, which matches no field, and extra entries in a later row
            // are never visited.
            for (int iCol = 0; iCol < pTable.GetColumnCount(); ++iCol)
            {
                // Lookup is by exact, case-sensitive name; a column with no matching public
                // instance field is skipped silently.
                Info = typeof(T).GetField(pTable.GetColumnName(iRow, iCol), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);

                // Empty cells leave the field at whatever T's constructor gave it.
                if (Info != null && pTable.GetColumnValue(iRow, iCol).Length > 0)
                {
                    // Dispatch uses Type.Name, so the namespace is ignored and array types carry a
                    // trailing [] such as Int32[]. Scalar cases use Parse, which throws on
                    // malformed or out-of-range text and aborts the whole conversion.
                    switch (Info.FieldType.Name)
                    {
                        case "Boolean":
                            Info.SetValue(CurData, bool.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "SByte":
                            Info.SetValue(CurData, sbyte.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "Byte":
                            Info.SetValue(CurData, byte.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "Int16":
                            Info.SetValue(CurData, short.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "UInt16":
                            Info.SetValue(CurData, ushort.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "Int32":
                            Info.SetValue(CurData, int.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "UInt32":
                            Info.SetValue(CurData, uint.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "Single":
                            Info.SetValue(CurData, float.Parse(pTable.GetColumnValue(iRow, iCol)));
                            break;
                        case "String":
                            Info.SetValue(CurData, pTable.GetColumnValue(iRow, iCol));
                            break;
                        case "SByte[]":
                            // Array cells are underscore-separated: "3_5_7" for an Int32[] gives
                            // {3, 5, 7}, while an empty part as in "3__7" makes Parse throw.
                            string[] SCSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            sbyte[] SCNum = new sbyte[SCSplitData.Length];
                            for (int i = 0; i < SCSplitData.Length; ++i)
                            {
                                SCNum[i] = sbyte.Parse(SCSplitData[i]);
                            }
                            Info.SetValue(CurData, SCNum);
                            break;
                        case "Byte[]":
                            string[] BYSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            byte[] BYNum = new byte[BYSplitData.Length];
                            for (int i = 0; i < BYSplitData.Length; ++i)
                            {
                                BYNum[i] = byte.Parse(BYSplitData[i]);
                            }
                            Info.SetValue(CurData, BYNum);
                            break;
                        case "Int16[]":
                            string[] SSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            short[] SNum = new short[SSplitData.Length];
                            for (int i = 0; i < SSplitData.Length; ++i)
                            {
                                SNum[i] = short.Parse(SSplitData[i]);
                            }
                            Info.SetValue(CurData, SNum);
                            break;
                        case "UInt16[]":
                            string[] USSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            ushort[] USNum = new ushort[USSplitData.Length];
                            for (int i = 0; i < USSplitData.Length; ++i)
                            {
                                USNum[i] = ushort.Parse(USSplitData[i]);
                            }
                            Info.SetValue(CurData, USNum);
                            break;
                        case "Int32[]":
                            string[] SIData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            int[] SINum = new int[SIData.Length];
                            for (int i = 0; i < SIData.Length; ++i)
                            {
                                SINum[i] = int.Parse(SIData[i]);
                            }
                            Info.SetValue(CurData, SINum);
                            break;
                        case "UInt32[]":
                            string[] SUIData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            uint[] SUINum = new uint[SUIData.Length];
                            for (int i = 0; i < SUIData.Length; ++i)
                            {
                                SUINum[i] = uint.Parse(SUIData[i]);
                            }
                            Info.SetValue(CurData, SUINum);
                            break;
                        case "Single[]":
                            string[] FSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            float[] FNum = new float[FSplitData.Length];
                            float TempNum = 0.0f;
                            for (int i = 0; i < FSplitData.Length; ++i)
                            {
                                // Unlike the integer arrays, elements that fail TryParse stay 0
                                // instead of throwing, so "1.5_x_2" gives {1.5, 0, 2}.
                                if (float.TryParse(FSplitData[i], out TempNum))
                                {
                                    FNum[i] = TempNum;
                                }
                            }
                            Info.SetValue(CurData, FNum);
                            break;
                        case "String[]":
                            // Parts are kept as they are, empty ones included, so "a__b" yields
                            // three elements.
                            string[] StrSplitData = pTable.GetColumnValue(iRow, iCol).Split('_');
                            Info.SetValue(CurData, StrSplitData);
                            break;
                        default:
                            // An unsupported field type only logs a warning; the field keeps its
                            // prior value and the row still goes into the result.
                            ClientMain.WarningMsg("[WrtieServerBinFile ]Not Defined Type : " + Info.FieldType.Name);
                            break;
                    }
                }
            }
            Data[iRow] = CurData;
        }
        return Data;
    }

    public static float ConvertServerTimeTofloat(int ServerTime)
    {
        // Bits 16-23 hold minutes, 8-15 seconds and 0-7 hundredths, and bits above 23 are masked
        // away. For 0x0001020F this gives 1 min, 2 s and 15 hundredths, about 62.15.
        int iMin = (ServerTime >> 16) & 0x000000FF;
        int iSec = (ServerTime >> 8) & 0x000000FF;
        int iMSec = (ServerTime) & 0x000000FF;
        float fClientTime = (float)(iMin * 60.0f + iSec) + iMSec * 0.01f;
        return fClientTime;
    }

    public static int ConvertFloatToServerTime(float ClientTime)
    {
        // The cast binds before the division, so whole seconds split into minutes and leftover
        // seconds. The fraction is truncated to hundredths, not rounded: 75.5 gives 1 min, 15 s
        // and 50 hundredths, packed as (1<<16)|(15<<8)|50 = 69426.
        int iMin = (int)ClientTime / 60;
        int iSec = (int)ClientTime % 60;
        int iMSec = (int)((ClientTime - (int)ClientTime) * 100);
        int ServerTime = (iMin << 16) | (iSec << 8) | iMSec;
        return ServerTime;
    }
}
