using System;
using System.Runtime.InteropServices;
using Xunit;

public class NetTests
{
	// A room member: byte arrays and a nested car struct, packed in declaration order, little-endian, as declared for Marshal.
	[Fact]
	public void MarshalPacksAPacketAsDeclaredAndReadsItBack()
	{
		GS_ST.GC_RoomMemberList member = new GS_ST.GC_RoomMemberList();
		member.iUID = 10002;
		// The byte arrays are made at the field's declared length.
		member.btNickname = NetMng.GetStringToByte("Alex16", member.btNickname.Length);
		member.stInfo.uiCarItem = 3;
		member.stInfo.iTuneColor = -5;
		member.sIP = NetMng.GetStringToByte("127.0.0.1", member.sIP.Length);
		member.btPitIn = 1;

		byte[] bytes = IPhoneMarshal.StructToByte(member);
		// The bytes are exactly the struct's marshalled size: nothing added or cut.
		Assert.Equal(Marshal.SizeOf(typeof(GS_ST.GC_RoomMemberList)), bytes.Length);
		Assert.Equal(bytes.Length, IPhoneMarshal.GetStructSize(member));
		// iUID at offset 1: one byte comes before it in declaration order and there is no padding.
		Assert.Equal(10002, BitConverter.ToInt32(bytes, 1));

		GS_ST.GC_RoomMemberList back = (GS_ST.GC_RoomMemberList)IPhoneMarshal.ByteToStruct(new GS_ST.GC_RoomMemberList(), bytes);
		Assert.Equal("Alex16", NetMng.GetByteToString(back.btNickname));
		// The nested struct is compared by value, field by field.
		Assert.Equal(member.stInfo, back.stInfo);
		Assert.Equal("127.0.0.1", NetMng.GetByteToString(back.sIP));
		Assert.Equal(1, back.btPitIn);
	}

	// A second start signs in with the saved driver: the local server answers the item and car requests with multi
	// packets, each element reaches SceneHome once, and the item list's END asks for the cars.
	[Fact]
	public void MultiPacketsBringEachSavedCarAndItemToTheScene()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		GameHost.SignIn();
		ushort first = DataMng.GetItemMng().FindCarIndex(DataMng.m_UserInfo.uiCarID);
		GS_ST.CG_AddDefaultCar buy = new GS_ST.CG_AddDefaultCar();
		// A car index other than the first car's, so the second start must bring two different
		// cars.
		buy.uiItemIndex = (ushort)(first == 2 ? 3 : 2);
		buy.btPriceType = 3;
		GS_ST.GC_AddDefaultCarOk bought = DataMng.GetItemMng().CreateCar(buy);
		DataMng.BuyCar(bought);
		// Saved here so the fresh game signs in with this driver.
		EFLocalServer.m_LocalDataMng.SaveUserData();

		GameHost.InFreshGame(typeof(NetTests), nameof(SecondStart), GameHost.Folder, DataMng.m_UserInfo.uiCarID, first, bought.uiCarID, buy.uiItemIndex);
	}

	internal void SecondStart(string folder, uint firstCar, ushort firstIndex, uint secondCar, ushort secondIndex)
	{
		GameHost.Boot(folder);
		GameHost.SignIn();
		Assert.Equal(ESceneID.EScene_Home, GameHost.Scene);
		// Exactly two of each: an element delivered twice by the multi packets would raise the
		// count.
		Assert.Equal(2, DataMng.GetMyHavingItemList().GetCount());
		Assert.Equal(2, DataMng.GetMyHavingCarList().GetCount());
		Assert.Equal(firstIndex, DataMng.GetItemMng().FindCarIndex(firstCar));
		Assert.Equal(secondIndex, DataMng.GetItemMng().FindCarIndex(secondCar));
	}
}
