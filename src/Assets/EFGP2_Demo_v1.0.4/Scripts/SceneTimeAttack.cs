/*
 * Time-attack scene: it keeps a list of track indices with matching names, the selected position
 * in that list and the player's best time for that track. Entering the scene loads its Unity
 * level. When loading completes, a restart requests a new room on the same track; otherwise the
 * scene finds the starter object and shows the GUI. Packets are offered to the wait scene, then to
 * the ready scene, and only then to this scene's own switch. Times are counted in hundredths of a
 * second.
 */
using UnityEngine;
using System.Collections;

class SceneTimeAttack : SceneRoot
{
	/// <summary>
	/// This starts at 1 while m_SelectedMap starts at 0, so a first ChangeMap(1) skips the refresh
	/// but ChangeMap(0) does not.
	/// </summary>
	private int m_PreSelectedMap = 1;
	private int[]	MapData = { 1, 3, 5, 7, 9, 11, 13, 15, 17, 19, 21 };
	/// <summary>
	/// This is a position in MapData, not a track index; for example, 2 selects track 5.
	/// </summary>
	public int		m_SelectedMap;
	private string[] MapName;
	
	/// <summary>
	/// int.MaxValue means no rank; nothing in this class changes either rank.
	/// </summary>
	private int m_BestRanK = int.MaxValue;	
	private int m_BestRanKByCurTrack = int.MaxValue;
	private string m_strBestRecord = string.Empty;
	/// <summary>
	/// int.MaxValue means no record, so any first posted time counts as a new best.
	/// GetBestRecordSTR turns this value into an empty string.
	/// </summary>
	private int m_BestRecord = int.MaxValue;
	private TimeAttackStarter m_pStarterPointer;

	public SceneTimeAttack( ESceneID eSceneID ) : base( eSceneID )
	{
		
	}
	
	public override void OnInit()
	{
		// GetTrackInfo must return an entry for every index in MapData, or reading TrackName
		// fails.
		MapName = new string[MapData.Length];
		for( int i = 0; i < MapName.Length; i++ )
		{
			TrackInfo trackInfo = DataMng.GetTrackList().GetTrackInfo(MapData[i]);
			MapName[i] = trackInfo.TrackName;
		}
	}
	
	public override void OnTransitIn( ESceneID PreviousScene )
	{
		ClientMain.PLAYMODE = _PlayMode_.PLAY_TIMEATTACK;
		Application.LoadLevel( (int)m_eSceneID );
	}
	
	public override void OnLoadingComplete()
	{		
		SceneGame pSceneGame = ClientMain.GetScene( ESceneID.EScene_Game ) as SceneGame;

		if( pSceneGame.IsRestart() == true )
		{
			pSceneGame.ReStart();
			// A restart reuses the current selection and requests a room for
			// MapData[m_SelectedMap].
			StartTimeAttack( MapData[m_SelectedMap] );
			Camera.mainCamera.transform.Rotate(0,180,0);
		}
		else
		{
			GameObject starter = GameObject.Find("TimeAttackStarter");
			if( starter == null )
			{
				Debug.LogError("Not found Starter...calling Sam!!!");
			}
			m_pStarterPointer = starter.GetComponent (typeof(TimeAttackStarter)) as TimeAttackStarter;
			if( m_pStarterPointer == null )
			{
				Debug.LogError("Error");
			}
		
			TimeAttackGUI pGUI = Util.FindComponent( "TimeAttackGUI", typeof(TimeAttackGUI) ) as TimeAttackGUI;
			if( pGUI != null )
				pGUI.SetDraw(true);
		}
		
		
		// This runs on both paths, so m_BestRecord matches the selected track after every load.
		TrackInfo trackInfo = DataMng.GetTrackList().GetTrackInfo( MapData[m_SelectedMap] );
		m_BestRecord = trackInfo.MyBestRecord;
	}
	
	public override void OnTransitOut()
	{

	}

	public override void OnUpdate()
	{
		SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		pSceneReady.OnUpdate();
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

		SceneWait pSceneWait = ClientMain.GetScene(ESceneID.EScene_Wait) as SceneWait;
		if( pSceneWait.ReceiveProcess( btType, bData, PacketOrder ) == true )
		{
			return true;
		}

		SceneReady pSceneReady = ClientMain.GetScene( ESceneID.EScene_Ready ) as SceneReady;
		if( pSceneReady.ReceiveProcess( btType, bData, PacketOrder ) == true )
		{
			// The ready scene has already handled the packet; for the all-ready packet, this scene
			// also clears the local game and asks to start loading.
			if( packet == G2C_PROTOCOL.G2C_ROOMALLREADY )
			{
				pSceneReady.ClearLocalGame();
				pSceneReady.GetRoomMemberMng().AskForStartLoading();
			}
			return true;
		}

		switch( packet )
		{
		case G2C_PROTOCOL.G2C_SELECT_DEFAULT_CAR:
			{
				GS_ST.GC_SelectDefaultCar pInfo = (GS_ST.GC_SelectDefaultCar)NetMng.GetByteToStruct( new GS_ST.GC_SelectDefaultCar(), bData );
				DataMng.ApplyChangeCar( pInfo );
				// This depends on m_pStarterPointer, which is set only on the non-restart loading
				// path.
				m_pStarterPointer.LocateCar( pInfo.uiCarID );
			}break;
		case G2C_PROTOCOL.G2C_STARTCAREERLOAD_OK:
			{				
			}break;
		case G2C_PROTOCOL.G2C_STARTCAREERLOAD_NO:
			{				
			}break;
		default:
			return false;
		}
		NetMng.DebugMsg("Processed PacketType : " + packet.ToString()  + " " + PacketOrder.ToString() );
		return true;
	}
	
	public void AddPackageTrack( uint PackageIndex )
	{
		
		// An index of 0 adds no tracks.
		if( PackageIndex == 0 )
			return;

		ArrayList dataArray = new ArrayList();
		// The list is rebuilt from the current MapData, so calling again with the same package
		// appends its tracks a second time.
		foreach( int data in MapData )
		{
			dataArray.Add(data);
		}
		TrackInfo[] list = DataMng.GetTrackList().ToArray( typeof(TrackInfo) ) as TrackInfo[];
		foreach( TrackInfo track in list )
		{
			// A track is added only if its UseRight equals the package and its Index is odd; for
			// package 2, track 23 with UseRight 2 is added but track 24 is not.
			if( track.UseRight == (long)PackageIndex && track.Index%2 > 0 )
			{
				dataArray.Add((int)track.Index );
			}
		}
		MapData = new int[dataArray.Count];
		MapData = dataArray.ToArray( typeof(int) ) as int[];
		MapName = new string[MapData.Length];
		for( int i = 0; i < MapName.Length; i++ )
		{
			TrackInfo trackInfo = DataMng.GetTrackList().GetTrackInfo(MapData[i]);
			MapName[i] = trackInfo.TrackName;
		}
	}

	public void OnCompleteLoadedMyRecord()
	{
	}

	void PostRecord( int CurRecord )
	{					
	}
	
	public bool PostTimeAttackRecord( int CurRecord )
	{
		// Only a strictly lower time is saved; an equal time returns false. On a new best, the
		// track entry is updated and saved locally, and m_BestRecord is reloaded from that entry.
		if( CurRecord < m_BestRecord )
		{
			
			
			TrackInfo trackInfo = DataMng.GetTrackList().GetTrackInfo( MapData[m_SelectedMap] );
			trackInfo.MyBestRecord = CurRecord;
			EFLocalServer.m_LocalDataMng.GetLocalUserData().SaveTimeAttackRecord();

			RefreshTimeAttackDataByCurMap();
			
			PostRecord(CurRecord);
			return true;
		}
		return false;
	}
	
	public void StartTimeAttack( int iTrackIndex )
	{		
		// Requests a single-game, time-limit, individual-match room on the given track index.
		RoomMng.AskForCreateRoom( "New Room", string.Empty, _GameType_.GAMETYPE_SINGLE, _GameMode_.MODE_TIMELIMIT, _MatchType_.MATCH_INDIVIDUAL, iTrackIndex, 1);
	}
	
	void AskForTimeAttackList( int iPageNumber )
	{
		GS_ST.CG_TimeAttackList	pPacket = new GS_ST.CG_TimeAttackList();
		pPacket.btTimeAttackPage = (byte)iPageNumber;

		NetMng.Send((byte)CS_PROTOCOL.C2G_TIMEATTACKLIST, pPacket );
	}
	
	public void ChangeMap( int iIndex )
	{
		m_SelectedMap = iIndex;
				
		// The refresh and the update of m_PreSelectedMap happen only when the selection changes.
		if( m_SelectedMap != m_PreSelectedMap )
		{
			RefreshTimeAttackDataByCurMap();		
			m_PreSelectedMap = m_SelectedMap;
		}
	}
	
	void RefreshTimeAttackDataByCurMap()
	{
		TrackInfo trackInfo = DataMng.GetTrackList().GetTrackInfo( MapData[m_SelectedMap] );
		m_BestRecord = trackInfo.MyBestRecord;
	}
	
	void RefreshTimeAttackDataByReaderBoard()
	{
	}
	
	public int GetBestRecord()
	{	
		return m_BestRecord;
	}
	
	public string GetBestRecordSTR()
	{
		// Only values under 360000, which is one hour, are formatted as MM:SS:CC. For example,
		// 12345 gives Min 2, a remainder of 345, Sec 3 and MSec 45, so "02:03:45".
		if( m_BestRecord < 360000 )
		{			
			int Hour = m_BestRecord / 360000;
			int Min = m_BestRecord / 6000;
			int tmpSec = m_BestRecord - (Min*6000);
			int Sec = tmpSec / 100;
			int MSec = tmpSec - (Sec*100);
			
			string MinSTR = string.Empty;
			string SecSTR = string.Empty;
			string MSecSTR = string.Empty;
			
			if( Min < 10 )		MinSTR = "0" + Min;
			else				MinSTR += Min;
			
			if( Sec < 10 )		SecSTR = "0" + Sec;
			else				SecSTR += Sec;
			
			if( MSec < 10 )		MSecSTR = "0" + MSec;
			else				MSecSTR += MSec;
			
			m_strBestRecord = MinSTR + ":" + SecSTR + ":" + MSecSTR;
		}
		else
		{
			// No record (int.MaxValue) and times of one hour or more both give an empty string.
			m_strBestRecord = string.Empty;
		}
		
		return m_strBestRecord;
	}
	
	public int GetBestRankByCurTrack()
	{
		return m_BestRanKByCurTrack;
	}

	public int GetBestRank()
	{
		return m_BestRanK;
	}
	
	public int[] GetMapData()
	{
		// This returns the stored array itself, so changes made by the caller change the scene's
		// list.
		return MapData;
	}
}
