using System;
using UnityEngine;
using Xunit;

// The quick race: from the main menu through QuickRaceGUI, the loading screen, the countdown and the race on the start
// program's ring track, to the end of the race and back to the quick race screen.
public class QuickRaceTests
{
	static SceneGame Game { get { return ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame; } }

	// Main menu → QuickRace (the item below the first one) → laps taken down to the given count → Race → the loading
	// screen, tapped when it asks for a touch.
	static void StartQuickRace(int laps)
	{
		GameHost.SignIn();
		GameHost.Tap(773, 414);
		GameHost.Frames(20);
		GameHost.Tap(775, 320);
		GameHost.WaitFor(ESceneID.EScene_QuickRace);
		GameHost.Frames(30);
		// The screen starts at 3 laps and each tap takes one away: 2 laps is one tap, 1 lap two.
		for (int i = laps; i < 3; ++i)
			GameHost.Tap(683, 445);
		GameHost.Frames(1);
		Assert.NotNull(GameHost.Find(laps.ToString()));
		GameHost.Tap("Race");
		GameHost.WaitFor(ESceneID.EScene_Game);
		GameHost.Frames(150);
		Assert.Equal(EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END_WAIT, Game.GetGameStateStatus());
		GameHost.Tap(480, 320);
	}

	// Frames (game time only) until the stage is reached.
	static void Until(EGAME_STAGE_STATUS stage, int maxFrames)
	{
		// Stages are compared by their order in the enum, so "not below" means reached or passed.
		for (int i = 0; i < maxFrames && Game.GetGameStateStatus() < stage; ++i)
			Player.Frame();
		Assert.True(Game.GetGameStateStatus() >= stage, "stage " + Game.GetGameStateStatus());
	}

	[Fact]
	public void QuickRaceRunsFromTheMenuToTheResultAndBack()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		StartQuickRace(2);

		// Countdown, then the AI drive two laps of the ring and the race ends when they are all in; the player's car, with
		// no tilt (this platform's steering), runs straight off the ring and doesn't finish. On its way out it drives
		// through the green cube before the grid, whose energy adds 10 to its hyper booster gauge. No tutorial step stands
		// on the track in a quick race.
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY, 600);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Tutorial)));
		BOCar car = Game.GetPlayMng().GetMySelfPlayer().GetCarPtr();
		// The gauge is read at x 16 and again at x 26, which takes in the cube before the grid.
		for (int i = 0; i < 1000 && car.transform.position.x < 16f; ++i)
			Player.Frame();
		float gauge = car.HyperBoosterGage;
		for (int i = 0; i < 100 && car.transform.position.x < 26f; ++i)
			Player.Frame();
		// The range leaves up to 2 over the cube's 10.
		Assert.InRange(car.HyperBoosterGage - gauge, 10f, 12f);
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END, 4000);
		GamePlayer[] players = Game.GetPlayMng().GetPlayerList();
		float last = 0f;
		// The player never finishes, so the three AI hold ranks 0 to 2.
		for (int rank = 0; rank < 3; ++rank)
		{
			GamePlayer ai = Array.Find(players, p => p.m_bAIPlayer && p.FinalRank == rank);
			Assert.True(ai.IsGoal_IN());
			Assert.Equal(2, ai.GetCurLap());
			// Ranks follow the finish; two cars in one frame share a record.
			Assert.True(ai.GetFinalRecord() >= last);
			last = ai.GetFinalRecord();
		}
		GamePlayer me = Game.GetPlayMng().GetMySelfPlayer();
		Assert.False(me.IsGoal_IN());

		// The end screen: the HUD keeps the player's place and its stopped clock until the result waits (wall clock) pass.
		GameHost.Frames(2);
		Assert.NotNull(GameHost.Find("Pos"));
		// The clock is picked by its shape (eight characters, ':' at index 5); finding the same
		// text 30 frames later shows it stopped.
		string clock = Player.Drawn.Find(r => r.Text != null && r.Text.Length == 8 && r.Text[5] == ':').Text;
		GameHost.Frames(30);
		Assert.NotNull(GameHost.Find(clock));
		// At most 20 half-second waits: 10 s of wall clock for the result waits.
		for (int i = 0; i < 20 && GameHost.Scene != ESceneID.EScene_QuickRace; ++i)
			GameHost.Seconds(0.5f);
		Assert.Equal(ESceneID.EScene_QuickRace, GameHost.Scene);
		GameHost.Frames(30);
		Assert.NotNull(GameHost.Find("Race"));
		Assert.NotNull(GameHost.Find("2"));	// the chosen laps
	}

	static void Escape()
	{
		Player.KeyDown(KeyCode.Escape);
		Player.Frame();
		Player.KeyUp(KeyCode.Escape);
		GameHost.Frames(2);
	}

	[Fact]
	public void PauseResumesRetiresAndRestarts()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		StartQuickRace(1);
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY, 600);
		GameHost.Frames(450);
		BOCar car = Game.GetPlayMng().GetMySelfPlayer().GetCarPtr();
		Assert.Equal(Entity_State.ACTIVE, car.EntityState);

		// Escape pauses the race (the game clock stops); Resume goes on.
		Escape();
		Assert.True(ClientMain.IsPauseClient());
		Vector3 at = car.transform.position;
		GameHost.Frames(10);
		Assert.Equal(at, car.transform.position);
		GameHost.Tap("Resume");
		GameHost.Frames(10);
		Assert.False(ClientMain.IsPauseClient());
		Assert.Null(GameHost.Find("Resume"));
		// A car that hasn't moved in 10 frames would mean the resume didn't take.
		Assert.NotEqual(at, car.transform.position);

		// Retire: back to the quick race screen, the local game gone.
		Escape();
		GameHost.Tap("Retire");
		GameHost.WaitFor(ESceneID.EScene_QuickRace);
		GameHost.Frames(30);
		Assert.NotNull(GameHost.Find("Race"));
		// The LocalGame object stays; only its component is gone.
		Assert.Null(GameObject.Find("LocalGame").GetComponent(typeof(LocalGame)));

		// Restart: through the quick race screen straight into a new race.
		GameHost.Tap("Race");
		GameHost.WaitFor(ESceneID.EScene_Game);
		GameHost.Frames(150);
		GameHost.Tap(480, 320);
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY, 600);
		GameHost.Frames(300);
		Escape();
		GameHost.Tap("Restart");
		GameHost.WaitFor(ESceneID.EScene_QuickRace);
		// Restart passes through the quick race screen before the new race loads.
		GameHost.WaitFor(ESceneID.EScene_Game);
		GameHost.Frames(10);
		Assert.Equal(EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END_WAIT, Game.GetGameStateStatus());
		// The new race is built with all four players again.
		Assert.Equal(4, Game.GetPlayMng().GetPlayerList().Length);
	}

	// A point of the start program's ring (radius 120, the first point at the origin), at an angle in degrees along it.
	static Vector3 Ring(float degrees)
	{
		float a = degrees * Mathf.Deg2Rad;
		// 0° is the origin, 90° is (120, 0, -120) and 180° is (0, 0, -240).
		return new Vector3(120f * Mathf.Sin(a), 0f, 120f * Mathf.Cos(a) - 120f);
	}

	// Drives along the ring from one angle to another in 5 degree steps; returns the last progress.
	static float Drive(PathWay path, float from, float to)
	{
		float progress = 0f;
		// The step's sign follows the direction and the end angle is included: 5° to 350° is 70
		// points.
		for (float d = from; from < to ? d <= to : d >= to; d += from < to ? 5f : -5f)
			progress = path.DecideCurPathPointNum(Ring(d));
		return progress;
	}

	[Fact]
	public void ALapIsCountedOnceRoundTheClosedPathAndTakenBackAcrossTheLine()
	{
		if (GameHost.Isolate()) return;
		GameObject ring = new GameObject("waypoint_00");
		WayPointHolder holder = (WayPointHolder)ring.AddComponent(typeof(WayPointHolder));
		holder.prefix = "wp";
		// 24 points 15° apart close the ring; wp00 at 0° is also where the lap line lies.
		for (int i = 0; i < 24; ++i)
		{
			GameObject point = new GameObject(string.Format("wp{0:00}", i));
			point.transform.parent = ring.transform;
			point.transform.position = Ring(15f * i);
		}
		PathWay path = new PathWay();
		path.Create(holder);
		path.GoalLapCount = 2;

		float before = Drive(path, 5f, 350f);
		Assert.Equal(0, path.LapCount);
		// From 350° to 365° crosses 360°, the first point, so one lap counts.
		float after = Drive(path, 350f, 365f);
		Assert.Equal(1, path.LapCount);
		Assert.True(after > before);
		// Crossing the line backwards takes the lap back.
		Drive(path, 365f, 340f);
		Assert.Equal(0, path.LapCount);
		Drive(path, 340f, 365f + 360f);
		Assert.Equal(2, path.LapCount);
		// A third crossing leaves the count at GoalLapCount, 2.
		Drive(path, 725f, 365f + 720f);
		Assert.Equal(2, path.LapCount);
	}
}
