/*
 * Runs the game twice on one save folder. The first boot taps through the title and new-user
 * screens to create the default driver with one car, then appends three stray bytes to the car
 * save. A second boot in a fresh game must show the same nickname, menu icon and single car.
 */
using System.IO;
using Xunit;

public class SignInTests
{
	[Fact]
	public void FirstStartCreatesTheDriverAndSecondStartLoadsIt()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.Frames(10);
		GameHost.Tap(480, 320);
		GameHost.WaitFor(ESceneID.EScene_Home);
		// On a first start the game passes through Home before it reaches the new-user screen.
		GameHost.WaitFor(ESceneID.EScene_NewUser);

		GameHost.Frames(10);
		GameHost.Tap("OK");
		GameHost.Frames(10);
		GameHost.Tap("OK");
		GameHost.WaitFor(ESceneID.EScene_Home);
		GameHost.Frames(30);

		Assert.Equal("PLAYER", NetMng.GetByteToString(DataMng.m_UserInfo.sNickname));
		Assert.Equal(1, DataMng.GetItemMng().GetMyHavingCarList().GetCount());
		Assert.NotNull(GameHost.Find("MenuIcon/menu_career_n"));
		Assert.True(File.Exists(Path.Combine(GameHost.Folder, "Data00.itb")));
		// A car save cut off in its next record (as by a write that stopped) still loads its whole records.
		using (FileStream cars = File.Open(Path.Combine(GameHost.Folder, "Data02.itb"), FileMode.Append))
			cars.Write(new byte[3], 0, 3);

		// The fresh game gets only the folder path, so the driver must come back from the save
		// files.
		GameHost.InFreshGame(typeof(SignInTests), nameof(SecondStart), GameHost.Folder);
	}

	internal void SecondStart(string folder)
	{
		GameHost.Boot(folder);
		GameHost.Frames(10);
		GameHost.Tap(480, 320);
		GameHost.WaitFor(ESceneID.EScene_Home);
		GameHost.Frames(60);
		Assert.Equal(ESceneID.EScene_Home, GameHost.Scene);
		Assert.Equal("PLAYER", NetMng.GetByteToString(DataMng.m_UserInfo.sNickname));
		Assert.NotNull(GameHost.Find("MenuIcon/menu_career_n"));
		// The three appended bytes must not count as a car.
		Assert.Equal(1, DataMng.GetItemMng().GetMyHavingCarList().GetCount());
	}
}
