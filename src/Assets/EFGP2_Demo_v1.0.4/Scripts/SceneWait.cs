/*
 * Lobby scene that owns a RoomMng and handles room packets: paged room lists, room creation and
 * joining, ready states, slot states, member lists, challenges and AI chat. Most results are
 * passed to the ready scene's RoomMemberMng instead of being kept here. Both a create reply and an
 * accepted challenge go through CreateRoom, which hands the room info to the ready scene and
 * requests the member list and ready state. Multi-player games move to the ready scene when the
 * last member-list packet arrives. The time-attack scene also calls ReceiveProcess to reuse this
 * handling.
 */
using UnityEngine;

class SceneWait : SceneRoot
{
	/// <summary>
	/// This is replaced on every OnTransitIn, so a RoomMng obtained from GetRoomMng on an earlier
	/// visit is a different instance afterwards.
	/// </summary>
	private RoomMng			m_RoomMng = new RoomMng();
	/// <summary>
	/// Holds the last page reported by a room-list packet; it starts at 0 and is the page requested
	/// when loading completes.
	/// </summary>
	private int				m_nPageNumber;
	
	private _Channel_		m_eChannelType;	
	
	public	SceneWait( ESceneID eSceneID) : base( eSceneID )
	{
	}
	
	public override void OnInit()
	{
	}
	
	public override void OnTransitIn( ESceneID PreviousScene )
	{
		// SceneMgr calls OnLoadingComplete once this level has loaded, and that call requests the
		// room list for the channel set below.
		Application.LoadLevel( (int)m_eSceneID );
		m_RoomMng = new RoomMng(); /* 방정리- 대기화면 다시 진입시점 */
		m_eChannelType = (_Channel_)DataMng.GetLicense();
		
	}
	
	public override void OnLoadingComplete()
	{
		m_RoomMng.AskForRoomList( m_eChannelType, m_nPageNumber ); // 방정리- 방리스트 요청
		
	}
	
	public override void OnTransitOut()
	{
	}
	
	public override void OnUpdate()
	{
		
	}
	
	public override void OnRender()
	{
	}
	
	public override void OnDestroy()
	{
	}
	
	public override bool OnDisconnectNetwork()
	{
		return true;
	}
	
	public override void OnGUI()
	{
		
	}
	
	public override bool ReceiveProcess( byte btType, byte[] bData, EPacketOrder PacketOrder )
	{
		G2C_PROTOCOL packet = (G2C_PROTOCOL)btType;
		
		switch( packet )
		{
		case G2C_PROTOCOL.G2C_ROOMLIST:
			{				
			//방정리 - Room 정보 받아오고(패킷) 리턴					
				if( PacketOrder == EPacketOrder.EPACKET_NONE )
					break;
				
				// Each non-end packet adds one room; the end packet only sets the refresh flag, so
				// readers learn when the list is complete.
				if( PacketOrder == EPacketOrder.EPACKET_END ) // 마지막에 왔음
				{
					m_RoomMng.SetRefresh(true);
				}
				else
				{
					GS_ST.GC_ROOMLIST roomInfo = (GS_ST.GC_ROOMLIST)NetMng.GetByteToStruct( new GS_ST.GC_ROOMLIST(), bData );
					m_RoomMng.AddRoom(roomInfo);
					
					/* 방정리 - 페이지 계속관리*/
					m_nPageNumber = roomInfo.iPage;					
				}
			}break;
		case G2C_PROTOCOL.G2C_CREATEROOM_OK:			// 방정리- 방생성 성공하면 대기실이 아닌 준비실로 이동
			{
				GS_ST.GC_CreateRoom_OK roomInfo = (GS_ST.GC_CreateRoom_OK)NetMng.GetByteToStruct( new GS_ST.GC_CreateRoom_OK(), bData );
				CreateRoom(roomInfo);
			}break;
		case G2C_PROTOCOL.G2C_CREATEROOM_NO:			// 방정리- 방생성 실패
			{
				ClientMain.ShowMessage("IPHONE_COMMON_MSG_3");	
			}break;
		case G2C_PROTOCOL.G2C_JOINROOM_OK:
			{				
				GS_ST.GC_JoinRoom_OK roomInfo = (GS_ST.GC_JoinRoom_OK)NetMng.GetByteToStruct( new GS_ST.GC_JoinRoom_OK(), bData );
				SceneReady pReadyScene = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
				if( pReadyScene != null )
				{
					pReadyScene.SetRoomInfo( roomInfo );
				}
				// The room info reaches the ready scene before members are requested; the last
				// member-list packet then triggers the scene change below.
				RoomMemberMng.AskRoomMemberList();
			}break;
		case G2C_PROTOCOL.G2C_READY:
			{		
				GS_ST.GC_Ready ReadyPacket = (GS_ST.GC_Ready)NetMng.GetByteToStruct( new GS_ST.GC_Ready(), bData );
				
				ClientMain.DebugMsg("SceneWait ReadyStatus ...... UID : " + ReadyPacket.uiUID );
				SceneReady pSceneReady = (SceneReady)ClientMain.GetScene( ESceneID.EScene_Ready);
				pSceneReady.GetRoomMemberMng().SetReadyStatus( ReadyPacket );
				ClientMain.DebugMsg("SceneWait ReadyStatus ...... Finished UID : " + ReadyPacket.uiUID );
			}break;
		case G2C_PROTOCOL.G2C_ROOM_SLOT_INFO:
			{
				SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
				// Members are cleared before the slot states are applied, so slot info starts a
				// fresh member set.
				pSceneReady.GetRoomMemberMng().ClearMember();				
				GS_ST.GC_RoomSlotInfo Packet = (GS_ST.GC_RoomSlotInfo)NetMng.GetByteToStruct( new GS_ST.GC_RoomSlotInfo(), bData );
				for( int i = 0; i < Packet.btSlotOpen.Length; i++ )
				{
					// Any non-zero byte becomes state 1 and zero becomes state 0; for example,
					// {0,2,1} gives 0,1,1.
					pSceneReady.GetRoomMemberMng().SetSlotState(i, (RoomSlot.ERoomSlotState)( Packet.btSlotOpen[i] == 0 ? 0:1));
					ClientMain.DebugMsg(" Slot Index : " + i.ToString() + " Status : " + Packet.btSlotOpen[i].ToString() );					
				}
			}break;
		case G2C_PROTOCOL.G2C_ROOMMEMBERLIST:
			{
				if( PacketOrder == EPacketOrder.EPACKET_NONE )
					break;
								
				if( PacketOrder == EPacketOrder.EPACKET_END ) // 마지막에 왔음
				{
					if( PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI )
					{
						MoveSceneMng.MoveScene( ESceneID.EScene_Ready );
					}
				}
				else
				{
					GS_ST.GC_RoomMemberList MemberInfo = (GS_ST.GC_RoomMemberList)NetMng.GetByteToStruct( new GS_ST.GC_RoomMemberList(), bData );
					SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
					pSceneReady.GetRoomMemberMng().JoinPlayer( MemberInfo );
					ClientMain.DebugMsg("G2C_ROOMMEMBERLIST : CarColor : " + MemberInfo.stInfo.iColor);				
				}
			}break;
		case G2C_PROTOCOL.G2C_JOINROOM_NO:			// 방정리 또는 시작등에 따른 처리
			{
				GS_ST.GC_JoinRoom_NO msg = (GS_ST.GC_JoinRoom_NO)NetMng.GetByteToStruct( new GS_ST.GC_JoinRoom_NO(), bData );
				// The reason byte's enum name is shown as the message; an undefined value is shown
				// as its number.
				_G2C_ROOM_ state = (_G2C_ROOM_)msg.btState;
				ClientMain.ShowMessage(state.ToString());
			}break;
		case G2C_PROTOCOL.G2C_CHALLENGE:
			{
			}break;
		case G2C_PROTOCOL.G2C_CHALLENGE_OK:
			{
				GS_ST.GC_Challenge_Ok cn = (GS_ST.GC_Challenge_Ok)NetMng.GetByteToStruct( new GS_ST.GC_Challenge_Ok(), bData );
				CreateRoom(cn);
			}break;
		case G2C_PROTOCOL.G2C_CHALLENGE_NO:
			{
			}break;
		case G2C_PROTOCOL.G2C_AI_SPEECH:
			{
				GS_ST.GC_AiSpeech	Packet = (GS_ST.GC_AiSpeech)NetMng.GetByteToStruct( new GS_ST.GC_AiSpeech(), bData );
				SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
				pSceneReady.Add_AI_Msg(Packet);
			}break;
		// For an unhandled type the method returns false, so the calling scene can try its own
		// cases.
		default:
			return false;
		}
		NetMng.DebugMsg("Processed PacketType : " + packet.ToString()  + " " + PacketOrder.ToString() );
		return true;
	}
		
	public int GetPageNumber()
	{
		return m_nPageNumber;
	}
	
	public void SetPageNumber( int iPage )
	{
		m_nPageNumber = iPage;
	}
	
	
	public RoomMng GetRoomMng(){ return m_RoomMng; }
	
	
	
	public void Challenge_OK()
	{
		GS_ST.CG_Challenge	pPacket = new GS_ST.CG_Challenge();
		pPacket.btState = 1; // 수락
		NetMng.Send((byte)CS_PROTOCOL.C2G_CHALLENGE, pPacket );
	
	}
	
	public void Challenge_NO()
	{
		GS_ST.CG_Challenge	pPacket = new GS_ST.CG_Challenge();
		pPacket.btState = 0; // 거절
		NetMng.Send((byte)CS_PROTOCOL.C2G_CHALLENGE, pPacket );
	}
	
	/// <summary>
	/// Order: room info goes to the ready scene, the channel is set from the license, then the
	/// member list is requested and this client marks itself ready.
	/// </summary>
	public void CreateRoom(GS_ST.GC_CreateRoom_OK RoomInfo)
	{
		SceneReady pReadyScene = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		if( pReadyScene != null )
		{
			pReadyScene.SetRoomInfo( RoomInfo );
		}

		m_RoomMng.ChannelType = (_Channel_)DataMng.GetLicense();
		
		RoomMemberMng.AskRoomMemberList();
		RoomMemberMng.AskReady(true);
	}
	
	/// <summary>
	/// Copies the fields a challenge acceptance shares with a create reply so both take the same
	/// path; any field not copied keeps its default.
	/// </summary>
	public void CreateRoom(GS_ST.GC_Challenge_Ok oChallenge)
	{
		GS_ST.GC_CreateRoom_OK Room = new GS_ST.GC_CreateRoom_OK();
		Room.btGameType = oChallenge.btGameType;
		Room.btGameMode = oChallenge.btGameMode;
		Room.btMatchType = oChallenge.btMatchType; 
		Room.btMaxUser = oChallenge.btMaxUser;
		Room.btName = oChallenge.btName;
		Room.btTeam = oChallenge.btTeam;
		Room.btTrackIndex = oChallenge.btTrackIndex;
		Room.iRoomIndex = oChallenge.iRoomIndex;
			
		CreateRoom(Room);
	}
}
