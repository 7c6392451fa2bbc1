using UnityEngine;
using Xunit;

// The garage (cars, parts, paint, selling, tech tree) and the shop's buy calls, all answered by the built-in local server.
public class GarageTests
{
	/// <summary>
	/// Item and car indices of the game's data tables.
	/// </summary>
	const ushort CAR_2 = 2, CAR_3 = 3, ENGINE_CHIP = 8001, BLUE_PAINT = 5002, FRONT_BUMPER = 10201, CAR_10 = 10, LEFT_WING = 10204;

	// Turns the round menu (main menu or garage) until the item is in the middle, then opens it.
	static void Open(string item, int frames = 120)
	{
		// Up to 8 steps of the round menu. The tap at 773,414 turns it one step, and 775,320 opens
		// the middle item.
		for (int i = 0; i < 8 && GameHost.Find(item) == null; ++i)
		{
			GameHost.Tap(773, 414);
			GameHost.Frames(20);
		}
		GameHost.Tap(775, 320);
		GameHost.Frames(frames);
	}

	// A new driver (car 2, 300 GP) in the shop, which has no GUI of its own: its buy calls are public calls of SceneShop.
	static SceneShop NewDriverInShop()
	{
		GameHost.Boot();
		GameHost.SignIn();
		Open("Shop");
		GameHost.WaitFor(ESceneID.EScene_Shop);
		return (SceneShop)ClientMain.GetScene(ESceneID.EScene_Shop);
	}

	// Nothing leads out of the shop: back to the main menu as the start program's `scene Home` does, then into the garage.
	static void ToGarage()
	{
		GameHost.Frames(70);
		ClientMain.PushTransitScene(ESceneID.EScene_Home);
		GameHost.WaitFor(ESceneID.EScene_Home);
		GameHost.Frames(60);
		Open("Garage");
		GameHost.WaitFor(ESceneID.EScene_Garage);
		GameHost.Frames(90);
	}

	static uint ItemID(ushort itemIndex)
	{
		uint[] ids = DataMng.GetItemMng().FindItemIDListByIndex(itemIndex);
		// 0 when the driver holds no such item, as after it is used up or sold.
		return ids.Length > 0 ? ids[0] : 0;
	}

	// The speed the garage shows for the car (the first number of its ability panel).
	static string ShownSpeed()
	{
		// Throws if no label sits at x 912.
		return Player.Drawn.Find(r => r.Kind == "Label" && r.Rect.x == 912).Text;
	}

	[Fact]
	public void ShopBuysACarAnItemAndAPaintItFitsAndSavesThem()
	{
		if (GameHost.Isolate()) return;
		SceneShop shop = NewDriverInShop();
		GameHost.Frames(10);
		Assert.Equal(1, GameObject.Find("car_position").transform.childCount);	// the driver's car on the turntable

		// The car costs 150: 300 → 150.
		shop.AskAddDefaultCar(CAR_3, 3, 0);
		GameHost.Frames(5);
		Assert.Equal(150, DataMng.m_UserInfo.iBM);
		Assert.NotEqual(0u, DataMng.GetMyHavingCarList().FindCarIDByCarIndex(CAR_3));
		Assert.NotNull(GameHost.Find("You bought a new car."));

		// The chip costs 50: 150 → 100.
		shop.AskForBuyItem(ENGINE_CHIP, 3);
		GameHost.Frames(5);
		Assert.Equal(100, DataMng.m_UserInfo.iBM);
		Assert.NotEqual(0u, ItemID(ENGINE_CHIP));

		// Buy and fit: the paint goes straight onto the car shown (the driver's car) and is used up.
		shop.SetBuyAndEquip();
		// The paint costs 50: 100 → 50.
		shop.AskForBuyItem(BLUE_PAINT, 3);
		GameHost.Frames(5);
		Assert.Equal(50, DataMng.m_UserInfo.iBM);
		Assert.Equal(0u, ItemID(BLUE_PAINT));
		Assert.Equal(Util.AddAlphaToColor(Util.ColorToInt(0, 0, 255)), DataMng.GetItemMng().GetSelectedCarInfo().iColor);

		// Buy and fit a wing (800 GP, as races would earn them): EWCAR01 has two wing items, and the garage shows its model on both.
		DataMng.m_UserInfo.iBM += 800;
		shop.SetBuyAndEquip();
		shop.AskForBuyItem(LEFT_WING, 3);
		GameHost.Frames(5);
		Assert.Equal(50, DataMng.m_UserInfo.iBM);
		ToGarage();
		Transform model = GameObject.Find("Carpoint").transform.GetChild(0).Find("Body/Model");
		Assert.Equal("EWCAR01_wing_L01(Clone)", model.Find("EWCAR01_body02/Item_wing_L").GetChild(0).name);
		Assert.Equal("EWCAR01_wing_R01(Clone)", model.Find("EWCAR01_body03/Item_wing_R").GetChild(0).name);

		GameHost.InFreshGame(typeof(GarageTests), nameof(BoughtThingsAreSaved), GameHost.Folder);
	}

	internal void BoughtThingsAreSaved(string folder)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(50, DataMng.m_UserInfo.iBM);
		Assert.Equal(2, DataMng.GetMyHavingCarList().GetCount());
		Assert.NotEqual(0u, ItemID(ENGINE_CHIP));
		Assert.Equal(Util.AddAlphaToColor(Util.ColorToInt(0, 0, 255)), DataMng.GetItemMng().GetSelectedCarInfo().iColor);
	}

	[Fact]
	public void ShopRefusesAnOwnedCarATooHighLevelAndTooLittleGP()
	{
		if (GameHost.Isolate()) return;
		SceneShop shop = NewDriverInShop();

		// Each refusal is checked on its own: a car already owned, a level too low, then too
		// little GP.
		shop.AskAddDefaultCar(CAR_2, 3, 0);
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find("You already own this car."));
		shop.AskAddDefaultCar(CAR_10, 3, 0);
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find("Your level is too low for this item."));
		shop.AskForBuyItem(FRONT_BUMPER, 3);
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find("You do not have enough GP."));

		// No refusal spent anything or added a car.
		Assert.Equal(300, DataMng.m_UserInfo.iBM);
		Assert.Equal(1, DataMng.GetMyHavingCarList().GetCount());
		Assert.Equal(0u, ItemID(FRONT_BUMPER));
	}

	[Fact]
	public void ChosenCarStaysTheDriversCarAfterARestart()
	{
		if (GameHost.Isolate()) return;
		NewDriverInShop().AskAddDefaultCar(CAR_3, 3, 0);
		ToGarage();
		Open("Cars");
		GameHost.Tap(332, 556);		// the second car of the list
		GameHost.Frames(10);

		uint car = DataMng.GetMyHavingCarList().FindCarIDByCarIndex(CAR_3);
		Assert.Equal(car, DataMng.m_UserInfo.uiCarID);
		Assert.Equal(CAR_3, DataMng.GetItemMng().GetSelectedCarIndex());
		Assert.NotNull(GameHost.Find("carname_EWCAR02"));

		GameHost.InFreshGame(typeof(GarageTests), nameof(DriverHasCar), GameHost.Folder, car);
	}

	internal void DriverHasCar(string folder, uint car)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(car, DataMng.m_UserInfo.uiCarID);
	}

	[Fact]
	public void FittingAChipRaisesTheShownAbilityAndRemovingItLowersIt()
	{
		if (GameHost.Isolate()) return;
		NewDriverInShop().AskForBuyItem(ENGINE_CHIP, 3);
		ToGarage();
		Open("PowerUP");
		// The chip raises the shown speed from 60 to 65.
		Assert.Equal("60", ShownSpeed());

		GameHost.Tap(184, 556);		// the engine chip: fitted
		GameHost.Frames(10);
		Assert.Equal(ItemID(ENGINE_CHIP), DataMng.GetItemMng().GetSelectedCarInfo().uiTuneUp4);
		Assert.Equal("65", ShownSpeed());

		GameHost.Tap(184, 556);		// again: taken off
		GameHost.Frames(10);
		Assert.Equal(0u, DataMng.GetItemMng().GetSelectedCarInfo().uiTuneUp4);
		Assert.Equal("60", ShownSpeed());
	}

	[Fact]
	public void PaintingUsesUpThePaintAndColoursTheCar()
	{
		if (GameHost.Isolate()) return;
		NewDriverInShop().AskForBuyItem(BLUE_PAINT, 3);
		ToGarage();
		Open("Paint");
		GameHost.Tap("paint_blue");
		GameHost.Tap("OK");
		GameHost.Frames(10);

		Assert.Equal(Util.AddAlphaToColor(Util.ColorToInt(0, 0, 255)), DataMng.GetItemMng().GetSelectedCarInfo().iColor);
		Assert.Equal(0u, ItemID(BLUE_PAINT));
		Assert.Null(GameHost.Find("paint_blue"));
		// The shown car's model takes the colour.
		Assert.Contains(Object.FindObjectsOfType(typeof(MeshRenderer)), r => r.name.EndsWith("_body") && ((Renderer)r).sharedMaterial.color == Color.blue);
	}

	[Fact]
	public void SellingAPartOrTheCarInUseRefundsFortyPercentForGood()
	{
		if (GameHost.Isolate()) return;
		SceneShop shop = NewDriverInShop();
		shop.AskAddDefaultCar(CAR_3, 3, 0);
		GameHost.Frames(5);
		shop.AskForBuyItem(ENGINE_CHIP, 3);
		ToGarage();
		int gp = DataMng.m_UserInfo.iBM;

		Open("PowerUP");
		GameHost.Tap(239, 502);		// the chip's sell button
		GameHost.Frames(5);
		// 40% of the chip's 50 GP is 20 GP.
		Assert.NotNull(GameHost.Find("Sell Engine Chip for 20 GP?"));
		GameHost.Tap("Yes");
		GameHost.Frames(10);
		Assert.Equal(gp + 20, DataMng.m_UserInfo.iBM);
		Assert.Equal(0u, ItemID(ENGINE_CHIP));

		GameHost.Tap(64, 32);		// back
		GameHost.Frames(10);
		Open("Cars");
		GameHost.Tap(332, 556);		// drive the second car, then sell it
		GameHost.Frames(10);
		GameHost.Tap(387, 502);
		GameHost.Frames(5);
		GameHost.Tap("Yes");
		GameHost.Frames(10);
		// Adds the car's refund of 40% of 150 = 60: 20 + 60 = 80.
		Assert.Equal(gp + 80, DataMng.m_UserInfo.iBM);
		Assert.Equal(1, DataMng.GetMyHavingCarList().GetCount());
		// With the car in use sold, the driver falls back to the default car.
		Assert.Equal(DataMng.GetMyHavingCarList().GetDefaultCarID(), DataMng.m_UserInfo.uiCarID);

		GameHost.InFreshGame(typeof(GarageTests), nameof(SoldCarIsGone), GameHost.Folder, gp + 80);
	}

	internal void SoldCarIsGone(string folder, int gp)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(gp, DataMng.m_UserInfo.iBM);
		Assert.Equal(1, DataMng.GetMyHavingCarList().GetCount());
		Assert.Equal(CAR_2, DataMng.GetItemMng().FindCarIndex(DataMng.m_UserInfo.uiCarID));
	}

	[Fact]
	public void SellingTheMainCarIsRefused()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		Open("Garage");
		GameHost.WaitFor(ESceneID.EScene_Garage);
		GameHost.Frames(90);
		Open("Cars");
		GameHost.Tap(239, 502);		// the main car's sell button
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find(DataMng.m_StringTable.GetMsgString("GUI_GARAGE_SELL_MSG_0")));
		GameHost.Tap("Yes");
		GameHost.Frames(10);

		// The local server refuses it too.
		DataMng.GetGarageMng().AskForSellItem(DataMng.GetItemMng().GetSelectedCarInfo().uiCarItemID);
		GameHost.Frames(5);
		Assert.NotNull(GameHost.Find("Item Selling Fail 0"));
		Assert.Equal(300, DataMng.m_UserInfo.iBM);
		Assert.Equal(1, DataMng.GetMyHavingCarList().GetCount());
	}

	[Fact]
	public void SpendingATechPointSetsTheSkillAndLockedSkillsAndNoPointsAreRefused()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		Open("Garage");
		GameHost.WaitFor(ESceneID.EScene_Garage);
		GameHost.Frames(90);
		Open("Cars", 10);
		GameHost.Tap("Tech-Tree");
		GameHost.Frames(10);
		TechTree tree = DataMng.GetTechTreeMng().GetCurrentTechTree();

		// A new driver has no tech point (they come with level-ups and career rewards, after races).
		DataMng.m_UserInfo.uiTechnicalPoint = 1;
		GameHost.Tap("tech_charger_n");		// skill 0 (open from the start)
		GameHost.Frames(15);
		GameHost.Tap("techex_plus_n");
		GameHost.Frames(10);
		Assert.Equal(1, tree.GetSkill(0, 0).GetSkillPoint());
		Assert.Equal(0, DataMng.m_UserInfo.uiTechnicalPoint);
		Assert.Equal(0x10, DataMng.GetItemMng().GetSelectedCarInfo().sSkillInfo[0]);
		Assert.NotNull(GameHost.Find("Used TP  1"));

		GameHost.Tap("techex_plus_n");		// no point left
		GameHost.Frames(10);
		Assert.NotNull(GameHost.Find("You have no tech points left."));
		GameHost.Tap("Click");
		GameHost.Frames(10);

		// Skill 1 opens when skill 0 has 3 points: refused by the window and by the local server.
		DataMng.m_UserInfo.uiTechnicalPoint = 1;
		GameHost.Tap("techwin_closed_n");
		GameHost.Frames(15);
		GameHost.Tap("tech_launch_x");
		GameHost.Frames(15);
		GameHost.Tap("techex_plus_n");
		GameHost.Frames(10);
		// Asks the local server directly, past the window's refusal.
		tree.AskForAddSkillPoint(0, 1, 1);
		GameHost.Frames(10);
		Assert.Equal(0, tree.GetSkill(0, 1).GetSkillPoint());
		// The point is kept, because both refusals spent nothing.
		Assert.Equal(1, DataMng.m_UserInfo.uiTechnicalPoint);

		GameHost.InFreshGame(typeof(GarageTests), nameof(SkillIsSaved), GameHost.Folder);
	}

	internal void SkillIsSaved(string folder)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(1, DataMng.GetTechTreeMng().GetCurrentTechTree().GetSkill(0, 0).GetSkillPoint());
	}
}
