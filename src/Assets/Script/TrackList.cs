/*
 * Loads track definitions from a table text resource when constructed and stores each one in the
 * ResMng base, keyed by its Index. A cursor over the base's order positions is moved with
 * wraparound by NextTrack and PrevTrack. SetCurrentTrackIndex moves the cursor by looking up a
 * track index. Numbers just past the real track count act as extra selections: count+1 for debug
 * and count+2 for random. Choosing the random number sets the random mode instead of moving the
 * cursor. Random picks skip tracks the user cannot access, and a license grade can filter the
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrackList : ResMng
{
    // Common
    const int DEBUG_TRACK_OFFSET = 1;
    const int RANDOM_TRACK_OFFSET = 2;

    int m_CurOrderIndex = 0;
    RandomTrackType m_RandomTrack = RandomTrackType.RANDOMTRACK_NONE;
    int m_ConstantMaxLapCount = 0;

    // Constructor: 생성자 fucntion
    public TrackList()
    {
        ParseTrackList("ItemData/XML/TrackList");
    }

    public void ClearConstantMapLapCount()
    {
        m_ConstantMaxLapCount = 0;
    }

    public int GetConstantMaxLapCount()
    {
        return m_ConstantMaxLapCount;
    }

    public void SetConstantMaxLapCount( int MaxLapCount)
    {
        m_ConstantMaxLapCount = MaxLapCount;
    }

    public RandomTrackType GetRandomTrackType()
    {
        return m_RandomTrack;
    }

    public bool IsRandomTrack()
    {
        // RANDOMTRACK_ALL is the only declared value above NONE.
        if( m_RandomTrack > RandomTrackType.RANDOMTRACK_NONE )
        {
            return true;
        }

        return false;
    }

    // 이어지는 랜덤 넘버까지 뺀 숫자 리턴
    public int GetTrackMaxNumber()
    {
        return GetCount();
    }

    public int GetDebugTrack()
    {
        // With 10 tracks, the debug selection is number 11.
        return (GetTrackMaxNumber() + DEBUG_TRACK_OFFSET);
    }

    public int GetRandomTrack()
    {
        // With 10 tracks, the random selection is number 12.
        return (GetTrackMaxNumber() + RANDOM_TRACK_OFFSET);
    }

    public int GetRandomTrackIndex()
    {
        int TrackIndex = 0;

        while (true)
        {
            // The int overload excludes the upper bound, so this picks from 1 to count inclusive,
            // assuming track indices run contiguously from 1.
            TrackIndex = UnityEngine.Random.Range(1, GetTrackMaxNumber() + 1);

            TrackInfo temptrackInfo = GetTrackInfo( TrackIndex );
            if (temptrackInfo != null)
            {
                // The loop retries when a pick has no TrackInfo, or when UseRight is 1 and the
                // package check fails. Any other UseRight value is also rejected.
                if (temptrackInfo.UseRight == 0) // 아이템으로 접근안하는 맵
                {
                    break;
                }
                else if (temptrackInfo.UseRight == 1 && DataMng.m_UserInfo.IsHavingPackageItem(temptrackInfo.UseRight)) // 아이템으로 접근가능한 맵
                {
                    break;
                }
            }
        }

        return TrackIndex;
    }

    public bool ParseTrackList(string ListFileName)
    {
        UnityTable ut = new UnityTable();

        try
        {
            // If the resource is missing, reading text throws; the catch below logs it and returns
            // false.
            TextAsset textAsset = (TextAsset)UnityEngine.Resources.Load(ListFileName);
            System.IO.StringReader stringReader = new System.IO.StringReader(textAsset.text);

            ut.ReadFile(stringReader);
            MakeTrackList(ut);
        }
        catch (System.Exception ex)
        {
            ClientMain.DebugMsg(ex.ToString());
            return false;
        }
        return true;
    }

    void MakeTrackList(UnityTable oTable)
    {
        TrackInfo[] pList = WinUtil.UTableToST<TrackInfo>(oTable);

        foreach (TrackInfo pTrack in pList)
        {
            Add(pTrack.Index, pTrack);
        }
    }

    public TrackInfo GetTrackInfo(int TrackIndex)
    {
        return (TrackInfo)GetDataByIndex((UInt32)TrackIndex);
    }

    // Track 정보 얻기
    public TrackInfo[] GetTrackInfoListByLicense(_LICENSE_ eLicense)
    {
        ArrayList pdataList = new ArrayList();

        foreach (object infomation in GetValueCollection())
        {
            TrackInfo temptrackInfo = infomation as TrackInfo;
            // The license enum's integer value is compared directly with each track's Grade.
            if (temptrackInfo.Grade == (int)eLicense)
            {
                pdataList.Add(temptrackInfo);
            }
        }

        return (TrackInfo[])pdataList.ToArray(typeof(TrackInfo));
    }

    // iOrder값으로 Track Info 얻기
    public TrackInfo GetTrackInfoByOrder(int iOrder)
    {
        return (TrackInfo)GetDataByOrderIndex((UInt32)iOrder);
    }

    // NextTrack
    public TrackInfo NextTrack()
    {
        // Wraps forward, so with 3 tracks a cursor at 2 becomes 0.
        if (m_CurOrderIndex < GetCount() - 1)
        {
            m_CurOrderIndex++;
        }
        else
        {
            m_CurOrderIndex = 0;
        }

        // Guards against a negative cursor, which PrevTrack leaves at -1 when the list is empty.
        if (m_CurOrderIndex < 0)
        {
            m_CurOrderIndex = 0;
        }

        return GetTrackInfoByOrder(m_CurOrderIndex);
    }

    // PrevTrack
    public TrackInfo PrevTrack()
    {
        if (m_CurOrderIndex > 0)
        {
            m_CurOrderIndex--;
        }
        else
        {
            // Wraps backward, so with 3 tracks a cursor at 0 becomes 2.
            m_CurOrderIndex = GetCount() - 1;
        }

        if (m_CurOrderIndex > (GetCount() - 1))
        {
            m_CurOrderIndex = GetCount() - 1;
        }

        return GetTrackInfoByOrder(m_CurOrderIndex);
    }

    // 현재 Track 얻기
    public TrackInfo GetCurrentTrackInfo()
    {
        return GetDataByOrderIndex((UInt32)m_CurOrderIndex) as TrackInfo;
    }

    // 현재 Track index
    public int GetCurrentTrackIndex()
    {
        TrackInfo currentTrackInfo = GetCurrentTrackInfo();
        if (currentTrackInfo != null)
        {
            return (int)currentTrackInfo.Index;
        }

        // -1 means no track sits at the current order position.
        return -1;
    }

    public bool SetCurrentTrackIndex( int iTrackIndex, bool bClearRandom)
    {
        ClientMain.DebugMsg("SetCurrentTrackIndex : " + iTrackIndex + " bClearRandom : " + bClearRandom);
        // With 10 tracks, 12 sets m_RandomTrack to 12-10=2, which is RANDOMTRACK_ALL. The cursor
        // is left unchanged and false is returned. The debug number 11 falls through to the search
        // below.
        if (GetRandomTrack() == iTrackIndex)
        {
            m_RandomTrack = (RandomTrackType)(iTrackIndex - GetTrackMaxNumber());
            return false;
        }

        Dictionary<uint, object>.ValueCollection vc = GetValueCollection();
        int iTrackindex = 0;
        foreach (object info in vc)
        {
            TrackInfo temptrackInfo = (TrackInfo)info;
            if (temptrackInfo.Index == iTrackIndex)
            {
                // The cursor stores the matching track's position in the value-collection
                // enumeration.
                m_CurOrderIndex = iTrackindex;
                // Without bClearRandom, a random mode set earlier survives the selection.
                if (bClearRandom)
                {
                    m_RandomTrack = RandomTrackType.RANDOMTRACK_NONE;
                }
                ClientMain.DebugMsg("m_CurOrderIndex : " + m_CurOrderIndex);
                return true;
            }
            iTrackindex++;
        }

        return false;
    }

    public enum RandomTrackType
    {
        RANDOMTRACK_NONE = 0,
        /// <summary>
        /// The value 2 equals RANDOM_TRACK_OFFSET, so SetCurrentTrackIndex derives this member from
        /// the random track number.
        /// </summary>
        RANDOMTRACK_ALL = 2
    }
}
