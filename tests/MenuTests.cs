/*
 * Each test starts the game in its own fresh load through GameHost.Isolate, signs in and drives
 * screens by tapping coordinates or drawn text. It then checks the game's static data. Tests about
 * saving end with GameHost.InFreshGame on the same working folder, so that a second start reads
 * what the first one wrote.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The menu screens: options, profile, achievements, premium and quit, reached from the main menu as a player does.
public class MenuTests
{
	// Turns the main menu by its arrows (a positive count: the next items) and taps the item in the middle.
	static void Menu(int steps)
	{
		for (int i = 0; i < Math.Abs(steps); ++i)
		{
			// The arrow at y 414 turns forward and the one at 226 turns back, with 20 frames run
			// after each tap.
			GameHost.Tap(773, steps > 0 ? 414 : 226);
			GameHost.Frames(20);
		}
		// The middle item is tapped with no frames run afterwards, so every caller follows with
		// WaitFor.
		GameHost.Tap(775, 320);
	}

	[Fact]
	public void OptionsAreWrittenOnLeavingAndReadBackAtTheNextStart()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		// Three turns backwards from the first item reach the options screen.
		Menu(-3);
		GameHost.WaitFor(ESceneID.EScene_Option);
		GameHost.Frames(5);
		GameHost.Tap(480, 191);			// Control
		GameHost.Tap(729, 318);			// two buttons
		GameHost.Tap(368, 471);			// sensitivity 25
		// Leaves the Control page before the Language button is tapped.
		GameHost.Tap(64, 32);
		GameHost.Tap(585, 386);			// Language
		GameHost.Frames(1);
		GameHost.Tap("French");
		// The language changes in memory at once, before anything is written.
		Assert.Equal(_LANGUAGETYPE_.fr, ClientMain.LANGUAGETYPE);
		GameHost.Tap(64, 32);
		// The second back leaves the options screen, and that is when the options are written.
		GameHost.Tap(64, 32);
		GameHost.WaitFor(ESceneID.EScene_Home);

		GameHost.InFreshGame(typeof(MenuTests), nameof(OptionsSecondStart), GameHost.Folder);
	}

	internal void OptionsSecondStart(string folder)
	{
		// There is no sign-in here: the options and language are already read during Boot.
		GameHost.Boot(folder);
		OptionData option = DataMng.m_GameOption.m_OptionData;
		Assert.Equal((int)Handle_Type.CType, option.HandleType);
		// Sensitivity 25 is stored as 0.25, compared to two decimal places.
		Assert.Equal(0.25f, option.ControlValue, 2);
		Assert.Equal(_LANGUAGETYPE_.fr, ClientMain.LANGUAGETYPE);
		// The chosen language also selects the font set.
		Assert.Equal("Fonts/FR/FR_24", MngGUI.GetFont(24).name);
	}

	[Fact]
	public void AnOptionFileOfAnotherSizeIsReplacedByTheDefaults()
	{
		if (GameHost.Isolate()) return;
		string folder = Directory.CreateTempSubdirectory("game").FullName;
		// Three bytes cannot match OptionData's marshalled size, so Boot is expected to rewrite
		// the file at full size with the defaults.
		File.WriteAllBytes(Path.Combine(folder, "EFIPhoneOption.itb"), new byte[] { 2, 0, 0 });
		GameHost.Boot(folder);
		Assert.Equal(IPhoneMarshal.GetStructSize(new OptionData()), new FileInfo(Path.Combine(folder, "EFIPhoneOption.itb")).Length);
		Assert.Equal(0, DataMng.m_GameOption.m_OptionData.HandleType);
		Assert.Equal(_LANGUAGETYPE_.en, ClientMain.LANGUAGETYPE);
	}

	[Fact]
	public void TheProfilePacketFillsTheProfile()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		// One gold and one copper medal are set directly, before the profile screen is opened.
		DataMng.GetCareerMng().SetMedalResult(1, eCareerPrizeType.Prize_GOLD);
		DataMng.GetCareerMng().SetMedalResult(2, eCareerPrizeType.Prize_Copper);
		Menu(-2);
		GameHost.WaitFor(ESceneID.EScene_Profile);
		GameHost.Frames(10);
		Assert.NotNull(GameHost.Find("PLAYER"));
		Assert.NotNull(GameHost.Find("LV. " + DataMng.m_UserInfo.GetLevel()));
		Assert.NotNull(GameHost.Find(DataMng.m_UserInfo.iBM.ToString()));
		// Each medal's count is the label drawn right after it.
		int gold = Player.Drawn.IndexOf(GameHost.Find("career_medal_gold"));
		// Each count label follows its medal icon, so icons and labels alternate: the counts at
		// offsets 1, 3 and 5 are 1, 0 and 1.
		Assert.Equal(new[] { "1", "0", "1" }, new[] { Player.Drawn[gold + 1].Text, Player.Drawn[gold + 3].Text, Player.Drawn[gold + 5].Text });
		GameHost.Tap(64, 32);
		GameHost.WaitFor(ESceneID.EScene_Home);
	}

	[Fact]
	public void AClearedAchievementAwardsItsGpAndIsSaved()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		Menu(3);
		GameHost.WaitFor(ESceneID.EScene_Shop);
		GameHost.Frames(30);
		int gp = DataMng.m_UserInfo.iBM;
		SceneShop shop = (SceneShop)ClientMain.GetScene(ESceneID.EScene_Shop);
		// Car 3 is bought unless it is already owned, otherwise car 2, so a purchase always
		// happens.
		shop.AskAddDefaultCar((ushort)(DataMng.GetMyHavingCarList().IsDupleCar(3) ? 2 : 3), 0, 0);
		GameHost.Frames(90);
		ClientMain.PushTransitScene(ESceneID.EScene_Home);		// leaving the shop checks the achievements
		GameHost.WaitFor(ESceneID.EScene_Home);
		GameHost.Frames(30);

		AchivementData secondCar = Array.Find(DataMng.GetAchiveMng().GetAchivementDataArray(), a => a.CTypeNum == (int)ChallengeType.FirstBuyCar);
		Assert.True(secondCar.IsClear);
		// The expected GP is the value read before the buy plus the reward, so the buy itself must
		// leave GP unchanged.
		Assert.Equal(gp + secondCar.RewardGP, DataMng.m_UserInfo.iBM);
		Menu(1);
		GameHost.WaitFor(ESceneID.EScene_Achivement);
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find(secondCar.IconName));

		GameHost.InFreshGame(typeof(MenuTests), nameof(AchievementsSecondStart), GameHost.Folder, secondCar.Index);
	}

	internal void AchievementsSecondStart(string folder, uint index)
	{
		GameHost.Boot(folder);
		// The cleared flag is read back during Boot, without signing in.
		Assert.True(DataMng.GetAchiveMng().GetAchivementData(index).IsClear);
	}

	[Fact]
	public void PremiumBuyNowAddsNoPurchaseAndBackReturnsHome()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		int gp = DataMng.m_UserInfo.iBM, items = DataMng.GetMyHavingItemList().GetCount();
		ClientMain.PushTransitScene(ESceneID.EScene_Premium);
		GameHost.WaitFor(ESceneID.EScene_Premium);
		GameHost.Frames(5);
		GameHost.Tap("Buy Now");
		GameHost.Frames(30);
		// Buy Now keeps the premium screen open and changes neither GP nor the item count.
		Assert.Equal(ESceneID.EScene_Premium, GameHost.Scene);
		Assert.Equal(gp, DataMng.m_UserInfo.iBM);
		Assert.Equal(items, DataMng.GetMyHavingItemList().GetCount());
		GameHost.Tap(64, 32);
		GameHost.WaitFor(ESceneID.EScene_Home);
	}

	[Fact]
	public void QuitAsksAndOnlyYesEndsTheProgram()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		GameHost.Tap(52, 588);
		GameHost.Frames(5);
		GameHost.Tap("No");
		GameHost.Frames(5);
		Assert.False(Player.Quit);
		// No closes the question without ending the program.
		Assert.Null(GameHost.Find("Do you want to quit the game?"));
		GameHost.Tap(52, 588);
		GameHost.Frames(5);
		GameHost.Tap("Yes");
		// Quit is already set by the frames that Tap runs after the touch.
		Assert.True(Player.Quit);
	}
}
