/*
 * Keeps play counts and pro race medal tallies in a binary file, and resets the daily counters
 * when the stored date is not today. ReadGameRecord must run first because it sets the file path;
 * until then WriteGameRecord does nothing. ReadGameRecord loads the file, or recreates it if it is
 * missing or the wrong size. It then asks IsEquilToday, which also stamps today's date into the
 * record. On a new day, each tier's ProRaceData is cleared, which zeroes only today's counts. The
 * new date reaches disk only when WriteGameRecord is called.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class ProRaceData
{
    public int TodayProRaceCount = 0;
    public int TotalProRaceCount = 0;
    /// <summary>
    /// An array initializer with an explicit length must match that length, so PRMT_NUM is 3 here.
    /// </summary>
    public int[] ProRaceTodayMedalCount = new int[(int)_PRO_RACE_MEDEL_TYPE_.PRMT_NUM]{0,0,0};    
    public int[] ProRaceTotalMedalCount = new int[(int)_PRO_RACE_MEDEL_TYPE_.PRMT_NUM] { 0, 0, 0 }; // 9.28,추가, 전적
    public int[] ProRaceTrophyCount = new int[(int)_PRO_RACE_MEDEL_TYPE_.PRMT_NUM] { 0, 0, 0 }; // 9.28,추가, 전적. 자신이 컵을 보유한, 수.
    
    /// <summary>
    /// Only today's race count and today's medals are reset. TotalProRaceCount, the total medals
    /// and the trophy counts are kept.
    /// </summary>
    public void Clear()
    {
        TodayProRaceCount = 0;
        for (int i = 0; i < ProRaceTodayMedalCount.Length; i++)
        {
            ProRaceTodayMedalCount[i] = 0;
        }
    }
}

[Serializable]
public class RecordData
{
    // 리셋을 확인할 시간 저장
    public int iYear = 0;
    public int iMonth = 0;
    public int iDay = 0;

    public int PlayCareerCount = 0;
    public int PlayTimeAttackCount = 0;
    public int PlayMultiPlayCount = 0;

    public ProRaceData EF5_ProRaace = new ProRaceData();
    public ProRaceData EF3_ProRaace = new ProRaceData();
    public ProRaceData EF1_ProRaace = new ProRaceData();

    /// <summary>
    /// Adds up the total pro race counts of the EF5, EF3 and EF1 tiers.
    /// </summary>
    public int GetTotalProrRceCount()
    {
        return EF5_ProRaace.TotalProRaceCount + EF3_ProRaace.TotalProRaceCount + EF1_ProRaace.TotalProRaceCount;
    }
}//End of class

public class GameRecord
{
    public RecordData m_RecordData = new RecordData();
    private string m_FilePath = string.Empty;

    public void ReadGameRecord()
    {
        m_FilePath = Util.GetSavePath() + "/Data10.itb";
        ReadData();
        if (!IsEquilToday())
        {            
            m_RecordData.EF5_ProRaace.Clear();
            m_RecordData.EF3_ProRaace.Clear();
            m_RecordData.EF1_ProRaace.Clear();
        }
    }

    public void WriteGameRecord()
    {
        // An empty path means ReadGameRecord has not set the path yet, so nothing is written.
        if (m_FilePath.Length == 0)
        {
            return;
        }
        byte[] DataBuffer = NetMng.GetStructToByte((m_RecordData));
        File.WriteAllBytes(m_FilePath, DataBuffer);
    }
    // 데이터를 읽음
    private void ReadData()
    {
        if (!File.Exists(m_FilePath))
        {
            WriteGameRecord();
        }
        byte[] DataBuffer = File.ReadAllBytes(m_FilePath);
        // A file whose size differs from the marshalled RecordData is deleted and rewritten from
        // the in-memory record, which still holds its defaults at this point.
        if (DataBuffer.Length == IPhoneMarshal.GetStructSize(new RecordData()))
        {
            this.m_RecordData = (NetMng.GetByteToStruct(this.m_RecordData, DataBuffer) as RecordData);            
        }
        else
        {
            File.Delete(m_FilePath);
            WriteGameRecord();
        }
    }
    
    /// <summary>
    /// Has a side effect: when the dates differ, it stores today's date in memory and returns
    /// false. A later call on the same day then returns true.
    /// </summary>
    bool IsEquilToday()
    {
        // 오늘이 아니면 데이터 삭제
        if (m_RecordData.iYear == DateTime.Now.Year)
        {
            if (m_RecordData.iMonth == DateTime.Now.Month)
            {
                if (m_RecordData.iDay == DateTime.Now.Day)
                {
                    return true;
                }
            }
        }
        // 데이터 저장
        m_RecordData.iYear = DateTime.Now.Year;
        m_RecordData.iMonth = DateTime.Now.Month;
        m_RecordData.iDay = DateTime.Now.Day;
        return false;
    }

}// End of class
