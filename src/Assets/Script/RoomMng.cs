/*
 * Keeps a local cache of the room entries the server sends, keyed by room number, and builds and
 * sends the requests to create, join, quick-join and list rooms. AskForRoomList empties the cache
 * before it sends its request and records the channel. Entries then come in through AddRoom and
 * are read back by room number, by order index, or all at once. Both create-room builders share
 * the static m_bAskingCreate flag: once it is set, every later create call returns at once until
 * some caller sets it back to false.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RoomMng
{
    public enum ERoomType
    {
        /// <summary>
        /// ERoomType_Max comes after the four room types, so its implicit value, 4, is their count.
        /// </summary>
        ERoomType_AloneItem = 0,
        ERoomType_AloneSpeed,
        ERoomType_TeamItem,
        ERoomType_TeamSpeed,
        ERoomType_Max,
    };

    /// <summary>
    /// 콤즈가 하나로 통합되었음에 따른 처리
    /// </summary>
    public static bool IsTeamMode(byte btMatchType)
    {
        // Plain team and combs team match types both count as team mode; any other byte value
        // gives false.
        if ((byte)_MatchType_.MatchType_Team == btMatchType ||
            (byte)_MatchType_.MatchType_CombsTeam == btMatchType)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Holds room entries as object values keyed by room number cast to uint; the readers below
    /// cast them back to GS_ST.GC_ROOMLIST.
    /// </summary>
    ResMng m_RoomInfoData = new ResMng();
    bool m_bRefreshFlag = true;

    public static bool m_bAskingCreate = false;

    _Channel_ m_ChannelType = _Channel_.CHANNEL_NONE;
    
    public _Channel_ ChannelType
    { get { return m_ChannelType; } set { m_ChannelType = value; } }

    public void ClearRoom()
    {
       m_RoomInfoData.Clear();
    }

    public void AddRoom(GS_ST.GC_ROOMLIST oRoomInfo)
    {
        // The room number goes through the same uint cast as the lookups, so -1 is stored as
        // 4294967295 and GetRoomByRoomNumber(-1) still finds it.
        m_RoomInfoData.Add((uint)oRoomInfo.iNumber, oRoomInfo);
    }

    public void DelRoom(int iRoomNumber)
    {
        m_RoomInfoData.Del((uint)iRoomNumber);
    }

    public bool IsRefresh()
    {
        return m_bRefreshFlag;
    }

    public void SetRefresh(bool bRefreshFlag)
    {
        m_bRefreshFlag = bRefreshFlag;
    }

    public static void AskForCreateRoom(GS_ST.CG_CreateRoom oCreateRoom)
    {
        ClientMain.DebugMsg("AskForCreateRoom");
        NetMng.Send((byte)C2G_PROTOCOL.C2G_CREATEROOM, oCreateRoom);
    }

    public static void AskForCreateRoom(string strRoomName, string strPassWd, _GameType_ eGameType, _GameMode_ eGameMode, _MatchType_ ebtMatchType, int TrackIndex, int MaxUserNum)
    {
        // A create request is already pending, so this call sends nothing.
        if( m_bAskingCreate )
        {
            return;
        }

        m_bAskingCreate = true;

        GS_ST.CG_CreateRoom oCreateRoom = new GS_ST.CG_CreateRoom(strRoomName, strPassWd);
        oCreateRoom.btGameType = (byte)eGameType;
        oCreateRoom.btGameMode = (byte)eGameMode;
        oCreateRoom.btMatchType = (byte)ebtMatchType;
        // An empty password marks the room public (0) and any other password marks it private (1);
        // strPassWd must not be null because its Length is read.
        oCreateRoom.btPrivate = (strPassWd.Length > 0 ? (byte)1 : (byte)0);
        oCreateRoom.btNumTrackIndex = (byte)TrackIndex;
        // The byte casts keep only the low eight bits, so a MaxUserNum of 300 is sent as 44.
        oCreateRoom.btMaxUser = (byte)MaxUserNum;

        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
        {
            // Career play sends the current career stage index, truncated to ushort; every other
            // play mode sends stage 0.
            oCreateRoom.uiCareerStage = (ushort)DataMng.GetCareerMng().GetCurCSD().Index;
        }
        else
        {
            oCreateRoom.uiCareerStage = 0;
        }

        AskForCreateRoom(oCreateRoom);
    }
    
	public static void AskForIPhoneCreateRoom(GS_ST.CG_IPhoneCreateRoom oCreateRoom)
    {
        ClientMain.DebugMsg("AskForIPhoneCreateRoom");
        NetMng.Send((byte)C2G_PROTOCOL.C2G_IPHONECREATEROOM, oCreateRoom);
    }

	public static void AskForIPhoneCreateRoom(string strRoomName, string strPassWd, _GameType_ eGameType, _GameMode_ eGameMode, _MatchType_ ebtMatchType, int TrackIndex, int MaxUserNum, string[] ArrSerial)
    {
        if (m_bAskingCreate)
        {
            return;
        }

        m_bAskingCreate = true;

		GS_ST.CG_IPhoneCreateRoom oCreateRoom = new GS_ST.CG_IPhoneCreateRoom();
        // Name and password are written into byte arrays as long as the request's existing fields,
        // so those fields set the size limit.
        oCreateRoom.btGameName = NetMng.GetStringToByte(strRoomName, oCreateRoom.btGameName.Length);
        oCreateRoom.btGamePassword = NetMng.GetStringToByte(strPassWd, oCreateRoom.btGamePassword.Length);
        oCreateRoom.btGameType = (byte)eGameType;
        oCreateRoom.btGameMode = (byte)eGameMode;
        oCreateRoom.btMatchType = (byte)ebtMatchType;
        oCreateRoom.btPrivate = (strPassWd.Length > 0 ? (byte)1 : (byte)0);
        oCreateRoom.btNumTrackIndex = (byte)TrackIndex;
        oCreateRoom.btMaxUser = (byte)MaxUserNum;

        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
        {
            oCreateRoom.uiCareerStage = (ushort)DataMng.GetCareerMng().GetCurCSD().Index;
        }
        else
        {
            oCreateRoom.uiCareerStage = 0;
        }

        // Serials fill A, B and C in array order: elements past the third are ignored, and fields
        // with no element keep their constructed value. ArrSerial must not be null.
        if (ArrSerial.Length >= 1)
            oCreateRoom.sSerialNumberA = NetMng.GetStringToByte(ArrSerial[0], oCreateRoom.sSerialNumberA.Length);

        if (ArrSerial.Length >= 2)
            oCreateRoom.sSerialNumberB = NetMng.GetStringToByte(ArrSerial[1], oCreateRoom.sSerialNumberB.Length);

        if (ArrSerial.Length >= 3)
            oCreateRoom.sSerialNumberC = NetMng.GetStringToByte(ArrSerial[2], oCreateRoom.sSerialNumberC.Length);

        AskForIPhoneCreateRoom(oCreateRoom);
    }

    public static void AskForJoinRoom(GS_ST.CG_JoinRoom oJoinRoom)
    {
        NetMng.Send((byte)C2G_PROTOCOL.C2G_JOINROOM, oJoinRoom);
    }

    public static void AskForJoinRoom(int iRoomNumber, string strPassWd)
    {
        AskForJoinRoom(new GS_ST.CG_JoinRoom(strPassWd) { iGameNumber = iRoomNumber });
    }

    public static void AskForQuickJoin(_GameType_ eGameType, _GameMode_ eGameMode, _MatchType_ MatchType)
    {
        GS_ST.CG_QJoinReq oReq =  new GS_ST.CG_QJoinReq();
        oReq.btGameType = (byte)eGameType;
        oReq.btGameMode = (byte)eGameMode;
        oReq.btMatch = (byte)MatchType;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_QUICKJOIN, oReq);
    }

    public void AskForRoomList(_Channel_ eChannelType, int nPage)
    {
        // Clearing first keeps entries from an earlier page or channel out of the replies to this
        // request.
        ClearRoom();
        GS_ST.CG_RoomList oRoomList = new GS_ST.CG_RoomList();
        oRoomList.btChannel = (byte)eChannelType;
        oRoomList.iPageIndex = nPage;
        NetMng.Send((byte)C2G_PROTOCOL.C2G_ROOMLIST, oRoomList);
        m_ChannelType = eChannelType;
    }

    public void AskForJoinRoomByOrderIndex(int iOrderIndex, string strPassWd)
    {
        GS_ST.GC_ROOMLIST oRoomInfo;
        // If no cached room has this order index, no join request is sent.
        if( GetRoomByOrderIndex(iOrderIndex, out oRoomInfo) )
        {
            AskForJoinRoom(oRoomInfo.iNumber, strPassWd);
        }
    }

    public bool GetRoomByRoomNumber(int iRoomNumber, out GS_ST.GC_ROOMLIST RoomInfo)
    {
        object objRoomInfo = m_RoomInfoData.GetDataByIndex((uint)iRoomNumber);
        if (objRoomInfo != null)
        {
            RoomInfo = (GS_ST.GC_ROOMLIST)objRoomInfo;
            return true;
        }
        // On a miss the out value is a new, empty entry, so callers must check the return value
        // before they use it.
        RoomInfo = new GS_ST.GC_ROOMLIST();
        return false;
    }

    public bool GetRoomByOrderIndex(int iOrderIndex, out GS_ST.GC_ROOMLIST RoomInfo)
    {
        object objRoomInfo = m_RoomInfoData.GetDataByOrderIndex((uint)iOrderIndex);
        if (objRoomInfo != null)
        {
            RoomInfo = (GS_ST.GC_ROOMLIST)objRoomInfo;
            return true;
        }
        RoomInfo = new GS_ST.GC_ROOMLIST();
        return false;
    }

    public GS_ST.GC_ROOMLIST[] GetAllRoomData()
    {
        Dictionary<uint, object>.ValueCollection Collection = m_RoomInfoData.GetFullDicData().Values;

        // The array is sized from GetCount, then filled in the order the dictionary enumerates its
        // values, which Dictionary does not guarantee to match insertion order.
        GS_ST.GC_ROOMLIST[] RoomInfo = new GS_ST.GC_ROOMLIST[m_RoomInfoData.GetCount()];

        int i = 0;
        foreach (object o in Collection)
        {
            RoomInfo[i] = (GS_ST.GC_ROOMLIST)o;
            i++;
        }
        return RoomInfo;
    }

};
