/*
 * Provides keyed one-shot wall-clock timers that game code polls. WaitTimeForSecond starts a
 * WaitTimePair the first time a key is seen and stores it in the shared static list. On later
 * calls it returns true once the duration has passed, removing the entry so the next call with
 * that key starts a fresh wait.
 */
using System;
using UnityEngine;

public class WaitTimePair
{
    public UInt32 m_Key;

    public DateTime m_StartTime;
    /// <summary>
    /// Duration in seconds, compared in milliseconds, so 0.5 means 500 ms.
    /// </summary>
    public float m_fSeconds;

    public WaitTimePair(UInt32 Key, float fSeconds)
    {
        m_Key = Key;
        m_fSeconds = fSeconds;
        m_StartTime = System.DateTime.Now;
    }

    public bool CheckWaitTime()
    {
        TimeSpan oElapsedTime = System.DateTime.Now - m_StartTime;
        if (oElapsedTime.TotalMilliseconds >= m_fSeconds * 1000)
        {
            return true;
        }
        return false;
    }

    public void Report()
    {        
        TimeSpan oElapsedTime = System.DateTime.Now - m_StartTime;
        ClientMain.DebugMsg(("Wati TimeID : " + m_Key + " < " + oElapsedTime.TotalMilliseconds + " > Eleapsed MilliSeconds!!!"));
    }
}

public class WaitTime
{
    #region TimeID 

    public const int SCENEGAME_PRIZE_ID = 10001;
    public const int SCENEGAME_RESULT_ID = 10002;
    public const int SCENEGAME_ENDCUTSCENE_ID = 10003;
    public const int SCENEGAME_REWORD_ID = 10004;
    public const int SCENEGAME_RETRY_ID = 10005;

    public const int SCENEREADY_NETWORK_WAIT = 20001;

    public const int AI_OFFSET_LENGTH_UPDATE_ID = 50001;
    public const int AI_SMARTACTION_ID = 51001;
    public const int AI_BOOSTERACTION_ID = 52001;
    public const int AI_MAPITEM_CHECK_ID = 53001;

    public const int AI_LEVELACTION_REFRESH_ID = 54001;
    
    public const int AI_TESTMODE_START_ID = 1000001;
    public const int AI_TESTMODE_WAIT_ID = 1000002;
    #endregion
    static ResMng m_TimeList = new ResMng();

    public static bool WaitTimeForSecond(UInt32 Key, float fSeconds)
    {
        // fSeconds is read only when the entry is created; later calls for a pending key with a
        // different duration do not change it.
        WaitTimePair pTimePair = m_TimeList.GetDataByIndex(Key) as WaitTimePair;
        if (pTimePair == null)
        {
            pTimePair = new WaitTimePair(Key, fSeconds);
            m_TimeList.Add(Key, pTimePair);
        }

        // A first call can return true only when fSeconds is zero or less.
        if (pTimePair.CheckWaitTime())
        {
            m_TimeList.Del(pTimePair.m_Key);
            return true;
        }

        return false;
    }

    public static void Report(UInt32 Key)
    {
        WaitTimePair pTimePair = m_TimeList.GetDataByIndex(Key) as WaitTimePair;
        if (pTimePair != null)
        {
            pTimePair.Report();
        }
    }

    /// <summary>
    /// Drops all pending waits, so each key restarts its timer on its next call.
    /// </summary>
    public static void Clear()
    {
        m_TimeList.Clear();
    }
}
