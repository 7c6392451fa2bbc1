using System.IO;
using UnityEngine;
using Xunit;

// The network lobby, reached by an invite, with its room made by the local server; the track harness GameStarter and the
// AI car checker.
public class LobbyTests
{
	// An invite (G2C_INVITE, as the network layer hands it to ClientMain) opens the lobby (Wait); Create → OK makes the
	// room through the local server and the room (Ready) shows the driver in the first slot and the other slots waiting.
	[Fact]
	public void InviteOpensTheLobbyWhereACreatedRoomShowsItsSlots()
	{
		// Isolate returning true ends the test in this process; every test that starts the game
		// begins with it.
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		GS_ST.GC_Invite invite = new GS_ST.GC_Invite();
		invite.iRoomIndex = 7;
		Assert.True(ClientMain.ReceiveProcess((byte)G2C_PROTOCOL.G2C_INVITE, NetMng.GetStructToByte(invite), EPacketOrder.EPACKET_NORMAL));
		GameHost.WaitFor(ESceneID.EScene_Wait);
		GameHost.Frames(30);

		GameHost.Tap("Create");
		GameHost.Frames(60);
		GameHost.Tap("OK");
		GameHost.WaitFor(ESceneID.EScene_Ready);
		GameHost.Frames(30);

		SceneReady ready = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		Assert.True(ready.IsIamRoomMaster());
		Assert.Equal(1, ready.GetRoomMemberMng().GetMemberCount());
		Assert.NotNull(GameHost.Find("PLAYER"));
		// Three "Wait..." labels: every slot but the driver's, who is the only member.
		Assert.Equal(3, Player.Drawn.FindAll(r => r.Text == "Wait...").Count);
	}

	// The start program's `track N`: the track level with GameStarter and no level 0, so ClientMain.PLAYMODE is the
	// value GameStarter runs under; it places the four cars on the start points and the AI drives the player's car
	// round the ring to GameStarter's goal lap, with no exception on the way.
	[Fact]
	public void TrackHarnessPlacesTheCarsAndRunsTheAILaps()
	{
		if (GameHost.Isolate()) return;
		Assert.DoesNotContain("Exception", StandardError(RunTrackHarness));
	}

	// The start program's `checker`: BoAICarChecker's level builds the car and parts of every row of the AI list, with
	// nothing thrown and no part missing ("...calling" lines).
	[Fact]
	public void AICarCheckerBuildsTheCarOfEveryRow()
	{
		if (GameHost.Isolate()) return;
		string log = StandardError(() =>
		{
			// Each run starts in its own new, empty folder as the current directory.
			Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("game").FullName);
			Levels.Install();
			Levels.StartChecker();
			GameHost.Frames(1);
		});
		// Both the list's count and the index the checker reached must be 480, so it went through
		// every row.
		Assert.Contains("Count : 480", log);
		Assert.Contains("CurrentIndex : 480", log);
		Assert.DoesNotContain("Exception", log);
		Assert.DoesNotContain("calling", log);
	}

	// What a run writes on standard error (the stand-in's Debug.Log and the exceptions it reports).
	static string StandardError(System.Action run)
	{
		StringWriter log = new StringWriter();
		TextWriter stderr = System.Console.Error;
		System.Console.SetError(log);
		// The finally puts standard error back even when the run throws, so later output doesn't
		// land in this writer.
		try { run(); }
		finally { System.Console.SetError(stderr); }
		return log.ToString();
	}

	static void RunTrackHarness()
	{
		GameHost.Folder = Directory.CreateTempSubdirectory("game").FullName;
		Directory.SetCurrentDirectory(GameHost.Folder);
		Levels.Install();
		Levels.StartTrack(1);
		Vector3[] starts = new Vector3[4];
		// The loader is wrapped so the start points are read as soon as the level is in, before
		// any frame moves the cars.
		System.Action<int> load = Player.LevelLoader;
		Player.LevelLoader = level =>
		{
			// The original loader runs first; the StartPoint objects exist only after it.
			load(level);
			for (int i = 0; i < 4; ++i)
				starts[i] = GameObject.Find("StartPoint" + i).transform.position;
		};
		GameHost.Frames(1);

		GameStarter starter = Object.FindObjectOfType(typeof(GameStarter)) as GameStarter;
		Assert.True(starter.gameObject.active);
		for (int i = 0; i < 4; ++i)
			Assert.Equal(starts[i], AI_Mng.GetBOCar(i).transform.position);

		// GameStarter waits 2 s of wall-clock time before the AI test lap starts.
		GameHost.Seconds(2.5f);
		BOCar car = AI_Mng.GetBOCar(0);
		// The 3000-frame cap ends the loop for a car that never reaches the goal lap, and the
		// assert below then fails instead of the test hanging.
		for (int i = 0; i < 3000 && car.CurLapCount < starter.GoalLap; ++i)
			Player.Frame();
		Assert.Equal(starter.GoalLap, car.CurLapCount);
	}
}
