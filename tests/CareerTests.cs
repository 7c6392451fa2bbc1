using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Career, pro race and time attack: from the main menu (time attack from its scene transit) through a race on the start
// program's ring track to the saved result, and what the next start shows of it.
public class CareerTests
{
	static SceneGame Game { get { return ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame; } }

	// Frames (game time only) until the stage is reached.
	static void Until(EGAME_STAGE_STATUS stage, int maxFrames)
	{
		// Relies on the stage values rising in play order. The assert message names the stage
		// actually reached.
		for (int i = 0; i < maxFrames && Game.GetGameStateStatus() < stage; ++i)
			Player.Frame();
		Assert.True(Game.GetGameStateStatus() >= stage, "stage " + Game.GetGameStateStatus());
	}

	// Real time until the scene comes (the result screens wait on the wall clock).
	static void AwaitScene(ESceneID scene)
	{
		// This waits up to 40 × 0.25 s = 10 s of real time. The 30 frames after it let the scene
		// draw its GUI before anything is looked up.
		for (int i = 0; i < 40 && GameHost.Scene != scene; ++i)
			GameHost.Seconds(0.25f);
		Assert.Equal(scene, GameHost.Scene);
		GameHost.Frames(30);
	}

	static void AwaitText(string text)
	{
		// This waits up to 10 s. If the text never comes, Tap fails the test with the missing
		// text.
		for (int i = 0; i < 40 && GameHost.Find(text) == null; ++i)
			GameHost.Seconds(0.25f);
		GameHost.Tap(text);
	}

	// The message boxes (new stage, achievements), each closed with its button.
	static void CloseMessages()
	{
		// Each tap closes one box. The limit of 10 ends the loop if a box stays open.
		for (int i = 0; i < 10 && GameHost.Find("Click") != null; ++i)
			GameHost.Tap("Click");
	}

	// Main menu → Career, then a tree of the career plane (the n-th button), its track page.
	static void OpenCareerTree(int n)
	{
		// The middle item of the round menu, which is Career as the main menu opens.
		GameHost.Tap(775, 320);
		GameHost.WaitFor(ESceneID.EScene_Career);
		GameHost.Frames(60);
		CloseMessages();
		// Buttons are counted in draw order, from 0. Button n is career tree n + 1: button 0 is
		// tree 1 and button 5 is tree 6.
		GUIRecord tree = Player.Drawn.FindAll(r => r.Image == "Button/itembase_n" || r.Image == "Button/careerbase_n")[n];
		GameHost.Tap(tree.Rect.x + 64f, tree.Rect.y + 64f);
		GameHost.Frames(60);
	}

	// Main menu → ProRace (the item above Career).
	static void OpenProRace()
	{
		// Turns the round menu one step, so that ProRace comes to the middle, then opens it.
		GameHost.Tap(773, 226);
		GameHost.Frames(20);
		GameHost.Tap(775, 320);
		GameHost.WaitFor(ESceneID.EScene_ProRace);
		GameHost.Frames(30);
	}

	// From a race's Start/Race button: the loading screen, tapped when it asks for a touch, to the race.
	static void Load()
	{
		GameHost.WaitFor(ESceneID.EScene_Game);
		// Gives the loading screen time to ask for its touch.
		GameHost.Frames(150);
		GameHost.Tap(480, 320);
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY, 600);
	}

	// Three laps of the ring: the device tilted to steer right once the car is up to speed, held to the finish. A
	// tutorial page that opens on the way (the game pauses) is closed with OK; returned: each page's step, the lap the
	// car was on and whether the tutorial cube was on.
	static List<string> DriveToTheFinish()
	{
		BOCar car = Game.GetPlayMng().GetMySelfPlayer().GetCarPtr();
		ItemManager items = GameObject.Find("ItemManager").GetComponent(typeof(ItemManager)) as ItemManager;
		List<string> pages = new List<string>();
		// The cap is 4000 frames. The loop ends as soon as the status is past PLAY.
		for (int i = 0; i < 4000 && Game.GetGameStateStatus() <= EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY; ++i)
		{
			if (GameHost.Find("OK") != null)
			{
				TutorialGUI tutorial = UnityEngine.Object.FindObjectOfType(typeof(TutorialGUI)) as TutorialGUI;
				pages.Add(tutorial.m_eTutorialStep + " lap " + car.CurLapCount + " cube " + items.tutorialCube.gameObject.active);
				GameHost.Tap("OK");
			}
			if (car.transform.position.x > 90f)
				Player.Tilt(0f, -1f, 0f);
			Player.Frame();
		}
		// Levels the device again, so later frames and races are not steered.
		Player.Tilt(0f, 0f, 0f);
		Assert.True(Game.GetPlayMng().GetMySelfPlayer().IsGoal_IN());
		return pages;
	}

	[Fact]
	public void ACareerStageRunsToAMedalThatIsSavedAndShownOnTheNextStart()
	{
		// The first call reruns this test in a fresh load and returns true. The rerun's call
		// returns false and goes on.
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		OpenCareerTree(0);
		Assert.NotNull(GameHost.Find("Finish the course"));
		// The GP before the race, for the reward sum below.
		int gp = DataMng.m_UserInfo.iBM;
		// The first Race leaves the track page. The second starts the race from the page that
		// follows.
		GameHost.Tap("Race");
		GameHost.Frames(60);
		GameHost.Tap("Race");
		Load();

		// The tutorial's pages (the game pauses for each): its first two at the start, each of the others as the car
		// passes its step's trigger on its lap, two a lap; step 5 turns the tutorial cube on.
		Assert.Equal(new string[] { "TutorialStep_1 lap 0 cube False", "TutorialStep_2 lap 0 cube False",
			"TutorialStep_3 lap 0 cube False", "TutorialStep_4 lap 0 cube False", "TutorialStep_5 lap 1 cube True",
			"TutorialStep_6 lap 1 cube True", "TutorialStep_7 lap 2 cube True", "TutorialStep_8 lap 2 cube True" }, DriveToTheFinish());
		AwaitScene(ESceneID.EScene_Career);

		// Gold through the local server: the medal, its rewards, and the stages its points open.
		CareerMng career = DataMng.GetCareerMng();
		Assert.Equal(eCareerPrizeType.Prize_GOLD, career.GetCareerTreeData(1).GetPrize());
		Assert.Equal(100, career.GetAllMedalPoint());
		Assert.Equal(50, DataMng.m_UserInfo.iBP);
		Assert.Equal(1, DataMng.m_UserInfo.uiTechnicalPoint);
		// The stage's 100 GP, and both achievements cleared at once (Graduate 100, Medal Hunter 200), each answer kept.
		Assert.Equal(gp + 100 + 100 + 200, DataMng.m_UserInfo.iBM);
		// 100 points open tree 4 but not tree 3, which needs 150.
		Assert.True(career.GetCareerTreeData(4).IsActive());
		Assert.False(career.GetCareerTreeData(3).IsActive());
		CloseMessages();
		Assert.Null(GameHost.Find("Click"));
		Assert.NotNull(GameHost.Find("career_medal_gold"));
		Assert.NotNull(GameHost.Find("100 pt"));
		Assert.Equal(1, DataMng.m_GameRecord.m_RecordData.PlayCareerCount);

		// Runs in a fresh load on the same folder, as a second start of the program.
		GameHost.InFreshGame(typeof(CareerTests), nameof(TheNextStartShowsTheMedal), GameHost.Folder);
	}

	internal void TheNextStartShowsTheMedal(string folder)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(50, DataMng.m_UserInfo.iBP);
		GameHost.Tap(775, 320);
		GameHost.WaitFor(ESceneID.EScene_Career);
		GameHost.Frames(60);
		Assert.NotNull(GameHost.Find("career_medal_gold"));
		Assert.NotNull(GameHost.Find("100 pt"));
		Assert.True(DataMng.GetCareerMng().GetCareerTreeData(4).IsActive());
	}

	// The grand prix (tree 6, open from 200 medal points; its stages here one lap each): Race starts its three races one
	// after another, the next from the way back through the career; only the third gives the prize, stored on the tree
	// as a trophy (no medal points).
	[Fact]
	public void AGrandPrixRunsItsThreeRacesAndOnlyTheThirdGivesItsTrophy()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		CareerMng career = DataMng.GetCareerMng();
		// Two golds give the 200 points that open tree 6.
		career.SetMedalResult(1, eCareerPrizeType.Prize_GOLD);
		career.SetMedalResult(4, eCareerPrizeType.Prize_GOLD);
		// One lap per stage keeps each race short. This only lasts for this load.
		foreach (CareerStageData stage in career.GetCSDfromLinkedTree(6))
			DataMng.GetTrackList().GetTrackInfo((int)stage.TrackIndex).MaxLaps = 1;
		OpenCareerTree(5);
		GameHost.Tap("Race");
		GameHost.Frames(60);
		GameHost.Tap("Race");
		// uint, to match the type of GetCurrentTreeSubIndex in Assert.Equal.
		for (uint race = 0; race < 2; ++race)
		{
			Load();
			Assert.Equal(race, career.GetCurrentTreeSubIndex());
			DriveToTheFinish();
			Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE, 100);
			Assert.True(career.IsLastStageClear());
			Assert.Equal(eCareerPrizeType.Prize_None, career.GetLastPrize());
			Assert.False(career.GetCareerTreeData(6).IsClear());
			// Waits up to 10 s of real time for the career to move on to the next race.
			for (int i = 0; i < 40 && career.GetCurrentTreeSubIndex() == race; ++i)
				GameHost.Seconds(0.25f);
			GameHost.Frames(30);
			CloseMessages();	// the achievements that the two golds of the setup clear
		}
		Load();
		DriveToTheFinish();
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE, 100);
		eCareerPrizeType trophy = career.GetLastPrize();
		Assert.NotEqual(eCareerPrizeType.Prize_None, trophy);
		// Its result pages, each gone on with a touch: the rewards page shows the trophy.
		string image = new string[] { "career_trophy_gold", "career_trophy_silver", "career_trophy_bronze" }[(int)trophy - 1];
		bool shown = false;
		// This gives up to 160 × 0.25 s = 40 s for the result pages.
		for (int i = 0; i < 160 && GameHost.Scene != ESceneID.EScene_Career; ++i)
		{
			CloseMessages();
			shown |= GameHost.Find(image) != null;
			if (GameHost.Find("touch") != null)
				GameHost.Tap("touch");
			GameHost.Seconds(0.25f);
		}
		Assert.True(shown);
		AwaitScene(ESceneID.EScene_Career);
		CloseMessages();
		Assert.NotNull(GameHost.Find(image));
		Assert.Equal(trophy, career.GetCareerTreeData(6).GetPrize());
		Assert.Equal(1, career.GetAllTrophyCount((int)trophy));
		// Still 200: the trophy adds no medal points.
		Assert.Equal(200, career.GetAllMedalPoint());
	}

	// A stage whose medal points aren't there yet shows its lock and no Race button; the pro race's EF5 needs 200 career points.
	[Fact]
	public void ALockedStageAndALockedProRaceCannotBeStarted()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		OpenCareerTree(2);
		Assert.NotNull(GameHost.Find("career_locked"));
		Assert.NotNull(GameHost.Find("Needs 150 medal points"));
		Assert.Null(GameHost.Find("Race"));
		// A tap at the bottom of the locked page opens no car select.
		GameHost.Tap(482, 606);
		GameHost.Frames(60);
		Assert.Null(GameHost.Find("career_carselect"));

		// Back twice, to the main menu.
		GameHost.Tap(64, 32);
		GameHost.Frames(60);
		GameHost.Tap(64, 32);
		GameHost.WaitFor(ESceneID.EScene_Home);
		GameHost.Frames(30);
		OpenProRace();
		Assert.NotNull(GameHost.Find("From 200pt in the Career mode"));
		Assert.Null(GameHost.Find("prorace_base_h"));
		// Taps the locked EF5 entry. No room is made, so it has no members.
		GameHost.Tap(400, 480);
		GameHost.Frames(30);
		Assert.Null(GameHost.Find("Start"));
		Assert.Equal(0, (ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady).GetRoomMemberMng().GetMemberCount());
	}

	// A stage lost (the time limit runs out) and left with Exit: one career play counted, no medal, back to the career plane.
	[Fact]
	public void ALostStageLeftWithExitCountsOnePlay()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		DataMng.GetCareerMng().SetMedalResult(1, eCareerPrizeType.Prize_GOLD);
		OpenCareerTree(3);
		GameHost.Tap("Race");
		GameHost.Frames(60);
		GameHost.Tap("Race");
		Load();
		// The car is not driven, so the time limit ends the race.
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END, 5000);
		Assert.False(DataMng.GetCareerMng().IsLastStageClear());
		AwaitText("Exit");
		AwaitScene(ESceneID.EScene_Career);
		Assert.Equal(1, DataMng.m_GameRecord.m_RecordData.PlayCareerCount);
		Assert.False(DataMng.GetCareerMng().GetCareerTreeData(4).IsClear());
	}

	[Fact]
	public void AProRaceRunsWithThreeAIToItsRewardsAndSavedRecord()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		// A driver with two career golds (200 points) has EF5 open.
		DataMng.GetCareerMng().SetMedalResult(1, eCareerPrizeType.Prize_GOLD);
		DataMng.GetCareerMng().SetMedalResult(4, eCareerPrizeType.Prize_GOLD);
		int gp = DataMng.m_UserInfo.iBM;

		OpenProRace();
		GameHost.Tap("prorace_base_h");
		GameHost.Frames(30);
		SceneReady room = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		// The player and three AI.
		Assert.Equal(4, room.GetRoomMemberMng().GetMemberCount());
		Assert.Equal((byte)_MatchType_.MATCH_IPHONE_PRORACE, room.GetRoomInfo().btMatchType);
		GameHost.Tap("Start");
		Load();

		// The AI race their three laps and win; the player's car, not steered, leaves the ring and doesn't finish (its
		// place among AI still on their laps goes by its distance from the path), and is paid as the last.
		Until(EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END, 5000);
		// Still playing: the player never crossed the finish.
		Assert.Equal(USER_STATE.STATE_PLAY, Game.GetPlayMng().GetMySelfPlayer().m_eUserState);
		Assert.True(Game.GetPlayMng().GetMySelfPlayer().CurRank > 0);
		AwaitText("touch");
		// The rewards page (no finish: no medal, EF5's GP of the last place), and, its messages closed, a touch goes on.
		for (int i = 0; i < 40 && GameHost.Find("You Lose") == null; ++i)
			GameHost.Seconds(0.25f);
		Assert.NotNull(GameHost.Find("You Lose"));
		Assert.NotNull(GameHost.Find("50 GP"));
		// One frame after each tap lets the next box draw before the check.
		for (int i = 0; i < 10 && GameHost.Find("Click") != null; ++i)
		{
			GameHost.Tap("Click");
			GameHost.Frames(1);
		}
		Assert.Equal(EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD, Game.GetGameStateStatus());
		AwaitText("touch");
		AwaitScene(ESceneID.EScene_ProRace);

		// RaceReword's EF5 row for the last place, and the record.
		Assert.Equal(30, DataMng.m_UserInfo.iBP);
		// Only a lower bound: the last place's 50 GP at least.
		Assert.True(DataMng.m_UserInfo.iBM >= gp + 50);
		Assert.Equal(1, DataMng.m_GameRecord.m_RecordData.EF5_ProRaace.TotalProRaceCount);
		// Reads the saved file anew, so the record must have been written, not only kept in
		// memory.
		GameRecord saved = new GameRecord();
		saved.ReadGameRecord();
		Assert.Equal(1, saved.m_RecordData.EF5_ProRaace.TotalProRaceCount);
	}

	[Fact]
	public void ATimeAttackSavesItsBestTimeAndShowsItNextTime()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		ClientMain.PushTransitScene(ESceneID.EScene_TimeAttack);
		GameHost.WaitFor(ESceneID.EScene_TimeAttack);
		GameHost.Frames(30);
		Assert.NotNull(GameHost.Find("Harbor Run"));
		Assert.NotNull(GameHost.Find("Best "));
		GameHost.Tap("Race");
		Load();
		Assert.Single(Game.GetPlayMng().GetPlayerList());
		DriveToTheFinish();

		// The time in hundredths, truncated: a time of 83.456 s gives 8345.
		int record = (int)(Game.GetPlayMng().GetMySelfPlayer().GetFinalRecord() * 100f);
		AwaitText("Exit");
		AwaitScene(ESceneID.EScene_TimeAttack);
		Assert.Equal(record, DataMng.GetTrackList().GetTrackInfo(1).MyBestRecord);
		string best = "Best " + (ClientMain.GetScene(ESceneID.EScene_TimeAttack) as SceneTimeAttack).GetBestRecordSTR();
		Assert.NotNull(GameHost.Find(best));
		Assert.True(File.Exists(Path.Combine(GameHost.Folder, "Data05.itb")));

		GameHost.InFreshGame(typeof(CareerTests), nameof(TheNextStartShowsTheBestTime), GameHost.Folder, best);
	}

	internal void TheNextStartShowsTheBestTime(string folder, string best)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		ClientMain.PushTransitScene(ESceneID.EScene_TimeAttack);
		GameHost.WaitFor(ESceneID.EScene_TimeAttack);
		GameHost.Frames(30);
		Assert.NotNull(GameHost.Find(best));
	}
}
