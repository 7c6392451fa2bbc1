/*
 * Keeps the client's copy of the friend list as four parallel arrays indexed by slot: UIDs,
 * nickname and group records, block flags and login flags. It answers lookups over these arrays,
 * sends friend, whisper and invite requests, and applies the server's replies. The Set methods
 * replace whole lists, while MsgReceiveProcess decodes incoming packets and edits single slots
 * through the private add, delete and change helpers. A slot counts as empty when its UID is 0 and
 * its nickname's first byte is 0. AskForAddFriend must run before the matching add reply, because
 * AddFriend takes the nickname from the last request.
 */
using UnityEngine;
using System.Collections;
using GS_ST;

public class MessengerMng
{
    /// <summary>
    /// Groups the four server lists; they share one slot number, so slot i of each list describes
    /// the same friend.
    /// </summary>
    public struct MessengerData
    {
        public GC_FriendUidList FUIDList;
        public GC_FriendInfoList FINFOList;
        public GC_FriendBlockList FBlockList;
        public GC_FriendLoginState FLoginState;

        /// <summary>
        /// Creates a fresh instance of each list type so lookups have lists to read before the
        /// server's lists are set.
        /// </summary>
        public MessengerData(int Init)
        {
            FUIDList = new GC_FriendUidList();
            FINFOList = new GC_FriendInfoList();
            FBlockList = new GC_FriendBlockList();
            FLoginState = new GC_FriendLoginState();
        }
    }

    /// <summary>
    /// Flattened view of one friend slot built from the four lists; iOrderIndex records the slot it
    /// came from and is where SetFriendData writes it back.
    /// </summary>
    public struct FData
    {
        public uint uiFriendUID;
        public string strNickName;
        public byte btGroupIndex;
        public bool bBlockState;
        public bool bLoginState;
        public int iOrderIndex;

        /// <summary>
        /// Chaining to this() zeroes every other field, so this FData has UID 0, group 0, both
        /// flags false and iOrderIndex 0; lookups return it as the "not found" value.
        /// </summary>
        public FData(string NickName) : this()
        {
            strNickName = NickName;
        }
    }

    ///////////////////////////////////////////////////////////////////////////////////////////
    private MessengerData m_oMsgData = new MessengerData(0);

    /// <summary>
    /// Last invite received; ProcessInvitePacket reads it after the scene change, so it must be set
    /// before that callback runs.
    /// </summary>
    private GC_Invite m_oInvitePacket;
    /// <summary>
    /// AddFriend takes the new friend's nickname from here, not from the reply packet.
    /// </summary>
    private string m_AskLastNickName = string.Empty;

    /////////////////////////////////////////////////// Get / Set 函式
    public void SetFUIDList(GC_FriendUidList FUIDListg)
    {
        m_oMsgData.FUIDList = FUIDListg;
    }
    public void SetFINFOList(GC_FriendInfoList FINFOList)
    {
        m_oMsgData.FINFOList = FINFOList;
    }
    public void SetFBlockList(GC_FriendBlockList FBlockList)
    {
        m_oMsgData.FBlockList = FBlockList;
    }
    public void SetFLoginState(GC_FriendLoginState FLoginState)
    {
        m_oMsgData.FLoginState = FLoginState;
    }

    /////////////////////

    public GC_FriendUidList GetFUIDList()
    {
        return m_oMsgData.FUIDList;
    }
    public GC_FriendInfoList GetFINFOList()
    {
        return m_oMsgData.FINFOList;
    }
    public GC_FriendBlockList GetFBlockList()
    {
        return m_oMsgData.FBlockList;
    }
    public GC_FriendLoginState GetFLoginState()
    {
        return m_oMsgData.FLoginState;
    }

    /////////////////////////////////////////////////// 找東西搜尋 函式
    public int GetIndexByUID(uint UID)
    {
        GC_FriendUidList FUIDList = GetFUIDList();

        // Returns the first matching slot or -1; searching for UID 0 returns the first slot whose
        // UID is 0, which may be an empty slot.
        for (int i = 0; i < FUIDList.uiFriendUID.Length; i++)
        {
            if (UID == FUIDList.uiFriendUID[i])
                return i;
        }

        return -1;
    }
    public int GetIndexByNickName(string strNickName)
    {
        GC_FriendInfoList FINFOList = GetFINFOList();

        for (int i = 0; i < FINFOList.stFriendData.Length; i++)
        {
            if (strNickName == NetMng.GetByteToString(FINFOList.stFriendData[i].cNickName))
                return i;
        }

        return -1;
    }
    /// <summary>
    /// Walks by the UID list's length while also indexing the info list, so both lists are expected
    /// to hold the same number of slots; returns -1 when no slot is empty.
    /// </summary>
    public int GetEmptyIndex()
    {
        GC_FriendUidList FUIDList = GetFUIDList();
        GC_FriendInfoList FINFOList = GetFINFOList();

        for (int i = 0; i < FUIDList.uiFriendUID.Length; i++)
        {
            if (FINFOList.stFriendData[i].cNickName[0] == 0 && FUIDList.uiFriendUID[i] == 0)
                return i;
        }

        return -1;
    }
    /// <summary>
    /// A slot counts unless both its UID and the first name byte are 0, so half-filled slots are
    /// included; UIDs {5,0,0} with names {"a","b",""} give 2.
    /// </summary>
    public int GetFriendNumber()
    {
        GC_FriendUidList FUIDList = GetFUIDList();
        GC_FriendInfoList FINFOList = GetFINFOList();

        int rValue = 0;
        for (int i = 0; i < FUIDList.uiFriendUID.Length; i++)
        {
            if (FINFOList.stFriendData[i].cNickName[0] == 0 && FUIDList.uiFriendUID[i] == 0)
                continue;

            rValue++;
        }

        return rValue;
    }

    /////////////////////////////////////////////////// 找東西搜尋 函式
    public ArrayList GetFriendList()
    {
        ArrayList rValue = new ArrayList();

        GC_FriendUidList FUIDList = GetFUIDList();
        GC_FriendInfoList FINFOList = GetFINFOList();

        for (int i = 0; i < FUIDList.uiFriendUID.Length; i++)
        {
            FData oFData = GetFriendDataByOrder(i);
            if (oFData.strNickName.Length != 0 && oFData.uiFriendUID != 0)
                rValue.Add(oFData);
        }

        return rValue;
    }
    public FData GetFriendDataByOrder(int iOrderIndex)
    {
        // The -1 from GetIndexByUID or GetIndexByNickName lands here, so lookups by UID or
        // nickname return an empty FData for unknown friends.
        if (iOrderIndex >= 60 || iOrderIndex < 0)
            return new FData(string.Empty);

        GC_FriendUidList FUIDList = GetFUIDList();
        GC_FriendInfoList FINFOList = GetFINFOList();

        if (FINFOList.stFriendData[iOrderIndex].cNickName[0] == 0 && FUIDList.uiFriendUID[iOrderIndex] == 0)
            return new FData(string.Empty);


        FData oFData;
        oFData.uiFriendUID = m_oMsgData.FUIDList.uiFriendUID[iOrderIndex];
        oFData.strNickName = NetMng.GetByteToString(m_oMsgData.FINFOList.stFriendData[iOrderIndex].cNickName);
        oFData.btGroupIndex = m_oMsgData.FINFOList.stFriendData[iOrderIndex].btGroupIndex;
        // Any nonzero block or login byte reads as true.
        oFData.bBlockState = (m_oMsgData.FBlockList.cBlockState[iOrderIndex] == 0) ? false : true;
        oFData.bLoginState = (m_oMsgData.FLoginState.cLoginState[iOrderIndex] == 0) ? false : true;
        oFData.iOrderIndex = iOrderIndex;

        return oFData;
    }
    public FData GetFriendDataByUID(uint UID)
    {
        return GetFriendDataByOrder(GetIndexByUID(UID));
    }
    public FData GetFriendDataByNickName(string strNickName)
    {
        return GetFriendDataByOrder(GetIndexByNickName(strNickName));
    }
    /// <summary>
    /// Returns 0 for an unknown nickname, and callers such as AskForWhisper pass that on as the
    /// UID.
    /// </summary>
    public uint GetUIDbyNickName(string strNickName)
    {
        int iOrderIndex = GetIndexByNickName(strNickName);

        if (iOrderIndex >= 0)
            return m_oMsgData.FUIDList.uiFriendUID[iOrderIndex];

        return 0;
    }
    public string GetNickNamebyUID(uint UID)
    {
        int iOrderIndex = GetIndexByUID(UID);

        if (iOrderIndex >= 0)
            return NetMng.GetByteToString(m_oMsgData.FINFOList.stFriendData[iOrderIndex].cNickName);

        return string.Empty;
    }

    /////////////////////////////////////////////////// 修改資料 函式(內部使用)
    public void SetFriendData(FData oFData)
    {
        m_oMsgData.FUIDList.uiFriendUID[oFData.iOrderIndex] = oFData.uiFriendUID;
        m_oMsgData.FINFOList.stFriendData[oFData.iOrderIndex].cNickName = NetMng.GetStringToByte(oFData.strNickName, m_oMsgData.FINFOList.stFriendData[oFData.iOrderIndex].cNickName.Length);
        m_oMsgData.FINFOList.stFriendData[oFData.iOrderIndex].btGroupIndex = oFData.btGroupIndex;
        m_oMsgData.FBlockList.cBlockState[oFData.iOrderIndex] = (oFData.bBlockState == true) ? (byte)1 : (byte)0;
        m_oMsgData.FLoginState.cLoginState[oFData.iOrderIndex] = (oFData.bLoginState == true) ? (byte)1 : (byte)0;
    }
    /// <summary>
    /// Acts only when btState is 0 and the UID is a known friend; it flips the stored byte instead
    /// of copying a value from the packet, so 0 becomes 1 and any nonzero byte becomes 0.
    /// </summary>
    private bool ChangeBlockState(GC_FriendBlock oFBlock)
    {
        if (oFBlock.btState == 0)
        {
            int iOrderIndex = GetIndexByUID(oFBlock.uiUID);
            if (iOrderIndex >= 0)
            {
                m_oMsgData.FBlockList.cBlockState[iOrderIndex] = (m_oMsgData.FBlockList.cBlockState[iOrderIndex] == 0) ? (byte)(1) : (byte)(0);
                return true;
            }
        }

        return false;
    }
    private bool ChangeLoginState(GC_FriendLogin oLogin)
    {
        int iOrderIndex = GetIndexByUID(oLogin.uiUID);
        if (iOrderIndex >= 0)
        {
            // Copies the packet's byte as is, so any nonzero value later reads as logged in.
            m_oMsgData.FLoginState.cLoginState[iOrderIndex] = oLogin.btState;
            return true;
        }

        return false;
    }
    private bool DeleteFriend(GC_FriendDel oFriendDel)
    {
        if (oFriendDel.btState == 0)
        {
            int iOrderIndex = GetIndexByUID(oFriendDel.uiUID);
            if (iOrderIndex >= 0)
            {
                // A default FData clears the slot: UID 0, empty name, group 0 and both flags off.
                FData oFData = new FData(string.Empty);
                oFData.iOrderIndex = iOrderIndex;

                SetFriendData(oFData);
                return true;
            }
        }

        return false;
    }
    private bool AddFriend(GC_FriendAdd oFriendAdd)
    {
        // When the list has no empty slot, the reply is dropped and false is returned.
        if (oFriendAdd.btState == 0)
        {
            int iOrderIndex = GetEmptyIndex();
            if (iOrderIndex >= 0)
            {
                FData oFData = new FData(string.Empty);
                oFData.iOrderIndex = iOrderIndex;
                oFData.uiFriendUID = oFriendAdd.uiUID;
                oFData.strNickName = m_AskLastNickName;

                SetFriendData(oFData);
                return true;
            }
        }

        return false;
    }


    ///////////////////////////////////////////////////  Client - Server 溝通用封包 函式
    public bool AskForChangeBlock(string strNickName)
    {
        FData oFData = GetFriendDataByNickName(strNickName);
        // An unknown nickname yields the empty FData with UID 0, so nothing is sent and false is
        // returned.
        if (oFData.uiFriendUID > 0)
        {
            CG_FriendBlock FBlock = new CG_FriendBlock();
            FBlock.uiUID = oFData.uiFriendUID;
            // Requests the opposite of the current state: a blocked friend is sent 0, an unblocked
            // one 1.
            FBlock.btState = (oFData.bBlockState == true) ? (byte)0 : (byte)1;

            NetMng.Send((byte)C2G_PROTOCOL.C2G_FRIEND_BLOCK, FBlock);

            return true;
        }

        return false;
    }
    public void AskForAddFriend(string strNickName)
    {
        CG_FriendAdd FAdd = new CG_FriendAdd(strNickName);
        NetMng.Send((byte)C2G_PROTOCOL.C2G_FRIEND_ADD, FAdd);

        // The later G2C_FRIEND_ADD reply uses this name; a second request before that reply
        // replaces it.
        m_AskLastNickName = strNickName;
    }
    public void AskForDelFriend(uint uiUID)
    {
        CG_FriendDel FDel = new CG_FriendDel();
        FDel.uiUID = uiUID;

        NetMng.Send((byte)C2G_PROTOCOL.C2G_FRIEND_DEL, FDel);
    }
    public void AskForWhisper(MSG_STATE Msg_State, string strReceiveUserNickName, string strMsg)
    {
        CG_Whisper Whisper = new CG_Whisper(strReceiveUserNickName, strMsg);
        // UID is 0 when the recipient is not in the friend list; the nickname is still passed to
        // the packet's constructor.
        Whisper.uiUID = GetUIDbyNickName(strReceiveUserNickName);
        Whisper.btKindOfMsg = (byte)Msg_State;

        NetMng.Send((byte)C2G_PROTOCOL.C2G_WHISPER, Whisper);
    }
    public void AskForInvite(string strInviteUserNickName)
    {
        CG_Invite Invite = new CG_Invite();
        // Only the UID is set, so inviting someone not in the friend list sends UID 0.
        Invite.uiUID = GetUIDbyNickName(strInviteUserNickName);

        NetMng.Send((byte)C2G_PROTOCOL.C2G_INVITE, Invite);
    }

    ///////////////////////////////////////////////////  Server - Client 溝通用封包 Process 函式
    public void ProcessInvitePacket()
    {
        SceneWait Scene = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
        Scene.GetRoomMng().ChannelType = (_Channel_)m_oInvitePacket.iChannel;

        RoomMng.AskForJoinRoom(m_oInvitePacket.iRoomIndex, NetMng.GetByteToString(m_oInvitePacket.btGamePassword));
    }

    /// <summary>
    /// Returns false for types outside this switch so the caller can see the packet was not
    /// consumed; handled types return true even when the helper changed nothing.
    /// </summary>
    public bool MsgReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        G2C_PROTOCOL PacketProtocol = (G2C_PROTOCOL)btType;

        switch (PacketProtocol)
        {
            case G2C_PROTOCOL.G2C_FRIEND_ADD:
                {
                    GC_FriendAdd FriendAdd = (GC_FriendAdd)NetMng.GetByteToStruct(new GC_FriendAdd(), bData);

                    AddFriend(FriendAdd);
                    break;
                }
            case G2C_PROTOCOL.G2C_FRIEND_DEL:
                {
                    GC_FriendDel FriendDel = (GC_FriendDel)NetMng.GetByteToStruct(new GC_FriendDel(), bData);

                    DeleteFriend(FriendDel);
                    break;
                }
            case G2C_PROTOCOL.G2C_FRIEND_LOGIN_REPORT:
                {
                    GC_FriendLogin FriendLogin = (GC_FriendLogin)NetMng.GetByteToStruct(new GC_FriendLogin(), bData);

                    ChangeLoginState(FriendLogin);
                    break;
                }
            case G2C_PROTOCOL.G2C_FRIEND_BLOCK:
                {
                    GC_FriendBlock FriendBlock = (GC_FriendBlock)NetMng.GetByteToStruct(new GC_FriendBlock(), bData);

                    ChangeBlockState(FriendBlock);
                    break;
                }
            case G2C_PROTOCOL.G2C_WHISPER:
                {
                    GC_Whisper Whisper = (GC_Whisper)NetMng.GetByteToStruct(new GC_Whisper(), bData);

                    string ReceiveText = NetMng.GetByteToString(Whisper.btWhisperMsg);

                    // 資訊顯示
                    ClientMain.ShowMessage(ReceiveText);

                    break;
                }
            case G2C_PROTOCOL.G2C_WHISPER_FAIL:
                {
                    ClientMain.ShowMessage(G2C_PROTOCOL.G2C_WHISPER_FAIL.ToString());

                    break;
                }
            case G2C_PROTOCOL.G2C_INVITE:
                {
                    GC_Invite Invite = (GC_Invite)NetMng.GetByteToStruct(new GC_Invite(), bData);

                    // Saved before the callback is registered and the scene change starts, because
                    // ProcessInvitePacket reads this field during the wait scene's ETransit_IN
                    // step.
                    m_oInvitePacket = Invite;
                    SceneWait Scene = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
                    Scene.AddDelegateFunc(ProcessInvitePacket, SceneRoot.ERunFuncTime.ETransit_IN);
                    MoveSceneMng.MoveScene(ESceneID.EScene_Wait);
                    break;
                }
            case G2C_PROTOCOL.G2C_INVITE_FAIL:
                {
                    ClientMain.ShowMessage(G2C_PROTOCOL.G2C_INVITE_FAIL.ToString());

                    break;
                }
            default:
                return false;
        }

        NetMng.DebugMsg("[Messenger Processed] PacketType : " + PacketProtocol.ToString());
        return true;
    }
}
