/*
 * Keeps the client's copy of a room: members in a ResMng keyed by slot index, the state of four
 * slots, the local slot and the master's UID. Server updates come in through JoinPlayer,
 * ExitPlayer, SetReadyStatus, SetMasterUID and UpdatePlayerCar; join and exit raise a change flag
 * that stays set until SetMemberChagne clears it. The Ask methods only build request structs and
 * send them through NetMng, changing no local state except the pit-in toggle. CreatePlayerList
 * turns the stored members into GamePlayer objects for a race.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// CRoomMemberMng
/// </summary>
 public class RoomMemberMng
 {
	/// <summary>
	/// Fixed slot count; SetSlotState rejects indexes outside 0 to 3.
	/// </summary>
	private const int		MAXROOM_SLOT = 4;				

	/// <summary>
	/// Members keyed by their btSlotIndex.
	/// </summary>
	private ResMng			m_RoomMemberList = new ResMng();
	/// <summary>
	/// Pit-in state as last requested; AskForPitIn flips it after each send.
	/// </summary>
	private bool			m_bPitIn = false;
    /// <summary>
    /// Set by every join and exit and cleared only by SetMemberChagne, so a reader polls
    /// IsMemberChange and then resets it.
    /// </summary>
    private bool            m_bMemberChangeFlag = false;	   // MemeberChange
	
	private RoomSlot[]		m_RoomSlot = new RoomSlot[MAXROOM_SLOT];
	/// <summary>
	/// -1 until JoinPlayer sees the local user's UID; ClearMember resets it.
	/// </summary>
	private int				m_nMySlot = -1;
    /// <summary>
    /// -1 until a member with btOwner 1 joins or SetMasterUID runs; ClearMember leaves it
    /// unchanged.
    /// </summary>
    private int             m_iMasterUID = -1;
	
   #region 내부 인터페이스
       public int GetMemberCount() { return m_RoomMemberList.GetCount(); }
       public int GetRealMemberCount() { return GetMemberCount(false); }
       public int GetAiMemberCount() { return GetMemberCount(true);  }

       /// <summary>
       /// Empties the member list and reopens every slot, closed ones included.
       /// </summary>
       public void ClearMember()
       {
           m_nMySlot = -1;
           m_RoomMemberList.Clear();
           for ( int index=0; index < m_RoomSlot.Length; index ++ )
               m_RoomSlot[index].eState = RoomSlot.ERoomSlotState.ERSS_OPEN;
       }

       /// <summary>
       /// Replaces the stored entry at the member's slot; methods that edit a fetched member call
       /// this to store the edit.
       /// </summary>
       public bool ModifyRoomMember( GS_ST.GC_RoomMemberList oRoomMember )
       {  return m_RoomMemberList.Modify( oRoomMember.btSlotIndex, oRoomMember );   } 

		public RoomSlot[] GetRoomSlotArray( ) { return m_RoomSlot; }

		/// <summary>
		/// Linear scan of the member snapshot; returns the first matching slot or -1.
		/// </summary>
		public int FindSlotByUID( int iUID )
		{
			GS_ST.GC_RoomMemberList[]  ResultArray = GetRoomMemberList();

			foreach( GS_ST.GC_RoomMemberList member in ResultArray )
			{
				if ( member.iUID == iUID )
					return member.btSlotIndex;
			}
			
			return -1;
		}
		
		public bool ExitPlayerByUID( int iUID )
		{
			int nSlot = FindSlotByUID(iUID);
			if ( nSlot != -1 )
			{
				ExitPlayer(nSlot);
				return true;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// On a miss returns false with a newly created record in Member, so callers must check the
		/// result.
		/// </summary>
		public bool GetMemberBySlot( int iSlotIndex , out GS_ST.GC_RoomMemberList Member )
		{
			object obj = m_RoomMemberList.GetDataByIndex( (uint)iSlotIndex );
			if ( obj != null )
			{
				Member = (GS_ST.GC_RoomMemberList)obj;
				return true;
			}

			Member = new  GS_ST.GC_RoomMemberList();
			return false;
		}
		
		public bool GetMemberByUID( int iUID , out GS_ST.GC_RoomMemberList Member )
		{
			int iSlotIndex = FindSlotByUID( iUID );
			if ( iSlotIndex != -1 )
			{
				if ( GetMemberBySlot( iSlotIndex , out Member ) ) 
					return true;
			}
			
			Member = new GS_ST.GC_RoomMemberList();
			return false;
		}

		/// <summary>
		/// Copies the members into a new array in the Dictionary's value order, which is not
		/// guaranteed to be slot order.
		/// </summary>
		public GS_ST.GC_RoomMemberList[]  GetRoomMemberList()
		{
			System.Collections.Generic.Dictionary<uint ,object>.ValueCollection ObjectArray = m_RoomMemberList.GetFullDicData().Values;
			
				GS_ST.GC_RoomMemberList[] ResultArray = new GS_ST.GC_RoomMemberList[ m_RoomMemberList.GetCount() ];
			int i = 0;
			foreach ( object Obj in ObjectArray )
			{
				ResultArray[i] = (GS_ST.GC_RoomMemberList)Obj;
				i++;
			}
			return ResultArray;	
		}
		
        /// <summary>
        /// Needs the Ready scene, which supplies the local slot. Every member becomes a GamePlayer
        /// in STATE_PLAY with car, colors, decal, parts and stickers taken from stInfo; AI is set
        /// only when btAi is 1.
        /// </summary>
        public GamePlayer[] CreatePlayerList()
        {
			SceneReady Ready = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
			System.Collections.ArrayList ResultList = new System.Collections.ArrayList();
			foreach( GS_ST.GC_RoomMemberList Member in GetRoomMemberList() )
			{
				GamePlayer Player = new GamePlayer();
				
				Player.m_SlotIndex   =      Member.btSlotIndex;
				Player.m_PlayerUID   =      (uint)Member.iUID;
				Player.m_CarIndex    =      Member.stInfo.uiCarItem;
				Player.m_CarColor    =      Util.AddAlphaToColor( Member.stInfo.iColor );
				Player.m_TuneColor   =      Util.AddAlphaToColor( Member.stInfo.iTuneColor ); 
				Player.m_DecalIndex  =      Member.stInfo.uiDecal;
				Player.m_PartInfo    =      Util.GetPartInfo(Member.stInfo);
				Player.m_STicker	 =		Util.GetStickerInfo(Member.stInfo);
							
				ClientMain.DebugMsg("Parts");

				#region Debug용
				for( int i=0; i< Player.m_PartInfo.Length; i++ )
					ClientMain.DebugMsg( Player.m_PartInfo[i] );
				#endregion
			
				Player.m_bMySelfPlayer =   (Ready.GetMySelfSlot() == Member.btSlotIndex );
				// btTeam 0 stays team 0 and any other value maps to team 1, e.g. 2 becomes 1.
				Player.m_eTeam         =   (_TEAM_)((Member.btTeam == 0) ? 0 : 1);
				Player.m_eUserState    =   USER_STATE.STATE_PLAY;
				Player.m_strNickName   =   NetMng.GetByteToString( Member.btNickname );
				Player.m_bAIPlayer     =   (Member.btAi == 1);
				Player.m_Serial        =   NetMng.GetByteToString(Member.btSerialNumber);

				ResultList.Add(Player);

				ClientMain.DebugMsg( "Player.SlotIndex : " + Player.m_SlotIndex.ToString() 
				                   + " IsMySlot : " + Player.m_bMySelfPlayer.ToString()
				                   + " CarIndex : " +Player.m_CarIndex.ToString() );
			}

			return (GamePlayer[])ResultList.ToArray( typeof( GamePlayer ) );
		}
		
		
		public void AskReady()
		{
		}
		
		public static void AskReady( bool bReady )
		{
			GS_ST.CG_Ready ReadyInfo = new GS_ST.CG_Ready();
			ReadyInfo.btReady		=	( bReady == true ) ? (byte)1 : (byte)0;
			NetMng.Send( (byte)GS_MSG.CG_READY , ReadyInfo  );
		}
		
		public static void AskRoomMemberList()
		{
			NetMng.Send( (byte)GS_MSG.CG_ROOM_LIST_USER_REQUEST );
		}
		
		
		public static void AskForExitRoom()
		{
			GS_ST.CG_ExitRoom ExitRoom = new GS_ST.CG_ExitRoom();
			ExitRoom.btPage = 0;
			NetMng.Send( (byte)GS_MSG.CG_ROOM_OUT , ExitRoom );
		}
		
		/// <summary>
		/// Sends nothing outside team matches.
		/// </summary>
		public static void AskForChangeTeam()
		{
			SceneReady Ready = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
			if ( PlayMng.GetMatchType() == _MatchType_.MATCHTYPE_TEAM )
			{
				NetMng.Send( (byte)GS_MSG.CG_CHANGE_TEAM );
			}
		}
		
		/// <summary>
		/// Ask For Start
		/// </summary>
		public bool  AskForStartLoading()
		{
            // Team games start only with equal team sizes, and IsCanTeamStart shows the message
            // when they differ; the return value tells whether the server start was requested.
            SceneReady Ready = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		    bool bStart = true;
			
			if ( Ready.IsTeamGame() )
			{
				if ( IsCanTeamStart() == false )
				    bStart = false;
			}
			
			if ( bStart == true )
			{
				Ready.StartServer();
			}
			return bStart;
		}
		
		public void AskForPitIn()
		{
			GS_ST.CG_PitIn PitInState = new GS_ST.CG_PitIn();
			// Sends the opposite of the stored flag and then flips it, so the first call sends 1
			// and the next sends 0.
			PitInState.btPitIn = m_bPitIn == true ? (byte)0 : (byte)1;
			NetMng.Send( (byte)GS_MSG.CG_PIT_IN , PitInState );
			m_bPitIn = !m_bPitIn;
		}
			
		public void AskForTrackChange( int iTrackIndex )
		{
			GS_ST.CG_RoomChangeTrack ChangeTrack = new GS_ST.CG_RoomChangeTrack();
			ChangeTrack.btTrackIndex = (byte)iTrackIndex;
			NetMng.Send( (byte)GS_MSG.CG_ROOM_CHANGE_TRACK , ChangeTrack );
		}
		
		public void AskForChangeRoomSlot( int iSlotIndex )
		{
		    SceneReady Ready = (ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady);
		    // Only the room master may toggle slots, and slots at or beyond the room's max user
		    // count are ignored.
		    if ( Ready.IsIamRoomMaster() == false )
		        return;
		
			if ( iSlotIndex >= Ready.GetRoomInfo().btMaxUser )
				return;
				
			// Open or occupied slots get a close request and closed slots an open request; this
			// method does not change the local slot state.
			if ( m_RoomSlot[iSlotIndex].eState == RoomSlot.ERoomSlotState.ERSS_OPEN || 
                 m_RoomSlot[iSlotIndex].eState == RoomSlot.ERoomSlotState.ERSS_USER_IN )
			{
				GS_ST.CG_RoomCloseSlot CloseSlot = new GS_ST.CG_RoomCloseSlot();
				CloseSlot.btChangeSlotNum = (byte)iSlotIndex;
				NetMng.Send( (byte)GS_MSG.CG_ROOM_CLOSED_SLOT , CloseSlot );
			}
			else if ( m_RoomSlot[iSlotIndex].eState == RoomSlot.ERoomSlotState.ERSS_CLOSE )
			{
				GS_ST.CG_RoomOpenSlot OpenSlot = new GS_ST.CG_RoomOpenSlot();
				OpenSlot.btSlotNum = (byte)iSlotIndex;
				NetMng.Send( (byte)GS_MSG.CG_ROOM_OPEN_SLOT , OpenSlot );
			}
			ClientMain.DebugMsg( "Slot : " + iSlotIndex.ToString() + "  " + m_RoomSlot[iSlotIndex].eState.ToString() );
			
		}

        public void AskForImportAi( int ID )
        {
            // Requests an AI for the first open slot, sending the slot index plus one (slot 2
            // sends 3); nothing is sent when no slot is open.
            for ( int i=0 ; i < m_RoomSlot.Length; i++ )
            {
                if ( m_RoomSlot[i].eState == RoomSlot.ERoomSlotState.ERSS_OPEN )
                {
                    GS_ST.CG_JoinRoom_AI Import = new GS_ST.CG_JoinRoom_AI();
                    Import.iId = ( i + 1 );
                    NetMng.Send( (byte)GS_MSG.CG_ROOM_JOIN_AI, Import );
                    return;
                }
            }
        }

        public void AskForExport( int ID )
        {
            // Asks to remove the first AI member in snapshot order, by UID; nothing is sent when
            // there is none.
            GS_ST.GC_RoomMemberList[] ResultArray =  GetRoomMemberList();

            foreach( GS_ST.GC_RoomMemberList member in ResultArray )
            {
                if ( member.btAi == 1 )
                {
                    GS_ST.CG_ExitRoom_AI Export = new GS_ST.CG_ExitRoom_AI();
                    Export.iId = member.iUID;
                    NetMng.Send((byte)GS_MSG.CG_ROOM_EXIT_AI , Export );
                    return;
                }
            }
            return;
        }

		/// <summary>
		/// Looks the member up by UID, copies the ready state and writes the record back; unknown
		/// UIDs are ignored.
		/// </summary>
		public void SetReadyStatus( GS_ST.GC_Ready oReadyStatus )
		{
			GS_ST.GC_RoomMemberList Member;
			if ( GetMemberByUID( (int)oReadyStatus.uiUID , out Member ) )
			{
				Member.btReady = oReadyStatus.btState;
				ModifyRoomMember(Member);
			}
		}
		
		/// <summary>
		/// Records the local slot and the master from the packet, stores the member and marks its
		/// slot occupied.
		/// </summary>
		public void JoinPlayer( GS_ST.GC_RoomMemberList oRoomMember )
		{
			if ( oRoomMember.iUID == DataMng.m_UserInfo.uiUID )
				m_nMySlot = oRoomMember.btSlotIndex;
			
            if ( oRoomMember.btOwner == 1 )
                m_iMasterUID = oRoomMember.iUID;

			m_RoomMemberList.Add( oRoomMember.btSlotIndex , oRoomMember );
			m_RoomSlot[oRoomMember.btSlotIndex].eState = RoomSlot.ERoomSlotState.ERSS_USER_IN;
			
			// AI members are made ready at once; this must follow the Add, since SetReadyStatus
			// only updates a member it can find.
			if ( oRoomMember.btAi == 1 )
			{
				GS_ST.GC_Ready Ready = new GS_ST.GC_Ready();
				Ready.uiUID  = (uint)oRoomMember.iUID;
				Ready.btState = 1;
				SetReadyStatus(Ready);
			}
			
		    m_bMemberChangeFlag = true;
		}

		//나가는 사람
		public void ExitPlayer( int iSlotIndex  )
		{
			// Removes the entry and reopens the slot; m_nMySlot and the master UID are not
			// touched.
			m_RoomMemberList.Del( (uint)iSlotIndex );
            m_RoomSlot[iSlotIndex].eState = RoomSlot.ERoomSlotState.ERSS_OPEN;
		    m_bMemberChangeFlag = true;
		}
	   
        public void JoinPlayer(GS_ST.GC_RoomMemberIn JoinMember)
		{
			// Copies the join packet field by field into a list record; fields not set here keep
			// the values of a newly created record before the other overload stores it.
			GS_ST.GC_RoomMemberList Member = new GS_ST.GC_RoomMemberList();
			Member.btSlotIndex = JoinMember.btSlotIndex; 
			Member.iUID        = JoinMember.iUID;
			Member.btNickname  = JoinMember.btNickname;
			Member.btSerialNumber = JoinMember.btSerialNumber;
			Member.stInfo         = JoinMember.stInfo;
			Member.iGrade         = JoinMember.iGrade;
			Member.btMyClub		  = JoinMember.btMyClub;
			Member.btTeam		  = JoinMember.btTeam;
			Member.iPCBNode		  = JoinMember.iPCBNode;
			Member.btAi			  = JoinMember.btAi;
			Member.sIP			  = JoinMember.sIP;

            JoinPlayer(Member);
		}
		
		public GS_ST.GC_RoomMemberList GetMySelfInfo()
		{
			// Returns a newly created record while the local slot is unknown.
			return ( m_nMySlot != -1 ) ? ((GS_ST.GC_RoomMemberList)m_RoomMemberList.GetDataByIndex( (uint)m_nMySlot )) :  new GS_ST.GC_RoomMemberList();
		}

        public GS_ST.GC_RoomMemberList GetMasterInfo()
        {
            // The key is the master's slot, not its UID; a missing master gives -1 cast to uint,
            // i.e. uint.MaxValue.
            uint iUID = (uint)FindSlotByUID(GetMasterUID());
            return ((GS_ST.GC_RoomMemberList)m_RoomMemberList.GetDataByIndex(iUID));
        }

        public int GetMasterUID()
        {
            return m_iMasterUID;
        }

        /// <summary>
        /// Acts only when the new master is a member: the old master's btOwner is cleared first,
        /// then the new master's is set.
        /// </summary>
        public void SetMasterUID(int MasterID)
        {
            GS_ST.GC_RoomMemberList MasterInfo;
            if (GetMemberByUID(MasterID, out MasterInfo))
            {
                GS_ST.GC_RoomMemberList OldMaster;
                if (GetMemberByUID(m_iMasterUID , out OldMaster))
                {
                    OldMaster.btOwner = 0;
                    ModifyRoomMember(OldMaster);
                }

                m_iMasterUID = MasterID;

                MasterInfo.btOwner = 1;
                ModifyRoomMember(MasterInfo);
            }
        }


	   public void SetSlotState(int iSlotIndex , RoomSlot.ERoomSlotState eState )
	   {
			if ( iSlotIndex < 0 || iSlotIndex >= MAXROOM_SLOT ) 
		    	return;

            m_RoomSlot[iSlotIndex].eState = eState;
	   }

        public bool IsMemberChange()
        {
            return m_bMemberChangeFlag;
        }

        public void SetMemberChagne(bool bMemberChange)
        {
            m_bMemberChangeFlag = bMemberChange;
        }

        /// <summary>
        /// Replaces the member's car info by UID; returns false for unknown UIDs.
        /// </summary>
        public bool UpdatePlayerCar(GS_ST.GC_UpdateRoomPlayer oUpdatePlayerCar)
        {
            GS_ST.GC_RoomMemberList Member;
            if (GetMemberByUID((int)oUpdatePlayerCar.uiUID, out Member))
            {
                Member.stInfo = oUpdatePlayerCar.stInfo;
                m_RoomMemberList.Modify(Member.btSlotIndex, Member);
                return true;
            }
            return false;
        }

	   /// <summary>
	   /// Counts members with btTeam 0 and 1, ignoring other values: 2 against 2 passes, 2 against
	   /// 1 shows the message and fails, and an empty room passes as 0 against 0.
	   /// </summary>
	   public bool IsCanTeamStart()
	   {
			int T1 = 0;
			int T2 = 0;

            GS_ST.GC_RoomMemberList[] ResultArray = GetRoomMemberList();
			foreach( GS_ST.GC_RoomMemberList Member in ResultArray )
			{
				if ( Member.btTeam == 0 )
					T1 ++;
				else if ( Member.btTeam == 1 )
					T2 ++;
			}
			
			if ( T1 == T2 )
				return true;

			ClientMain.ShowMessage("IPHONE_COMMON_MSG_4");
			return false;
	   }

        /// <summary>
        /// Counts members whose btAi is exactly 1 for AI or exactly 0 for humans; any other value
        /// falls in neither count.
        /// </summary>
        private int GetMemberCount(bool bAi)
        {
            int iCount = 0;
            byte bState = (byte)0;
            if (bAi)
                bState = (byte)1;
            
            GS_ST.GC_RoomMemberList Member;
            System.Collections.Generic.Dictionary<uint, object>.ValueCollection ObjectArray = m_RoomMemberList.GetFullDicData().Values;
            foreach (object Obj in ObjectArray)
            {
                Member = (GS_ST.GC_RoomMemberList)Obj;
                if (Member.btAi == bState)
                    iCount++;
            }
			return iCount;

        }
}
#endregion
