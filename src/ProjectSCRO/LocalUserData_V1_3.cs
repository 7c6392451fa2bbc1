/*
 * Declares the version 1.3 record layouts and a LocalUserData subclass that reads saves in either
 * the current version or the 1.2 layout. Each Read override first lets the base class handle a
 * file whose header matches SAVE_VERSION. Otherwise it checks whether the payload length fits the
 * 1.2 class, unmarshals it as that class and copies the fields into the current type. These Read
 * methods write nothing back to disk.
 */
using UnityEngine;
using GS_ST;
using IPX = System.Runtime.InteropServices;

// -----------------------------------------------------------------------------
// EfUserCommonInfo_V1_3
// -----------------------------------------------------------------------------
[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class EfUserCommonInfo_V1_3
{
	public uint uiUID;
	
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=31)]
	public byte[] sNickname = new byte[31];
	
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=11)]
	public byte[] sPassword = new byte[11];
	
	public int		iBP;
	public int		iBM;		
	public byte	btCarType;			
	public uint		uiCarID;
	public byte	btDriverType;			
	public uint		iDriverID;
	public ushort	uiGrade;
	public ushort	uiClubIndex;
	public int		iClubPoint;	
	public byte	bResult;
	public ushort	uiTechnicalPoint;	
	public uint		uiCash;	
	public byte 	btMachineType;
	
	//근래에 추가된 부분... 
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=10)]
	public byte[] OwnPackageItem = new byte[10];
	
	/// <summary>
	/// The grade is stored zero-based: SetLevel(1) stores 0 and SetLevel(10) stores 9. A Level of 0
	/// wraps to 65535 in the ushort cast.
	/// </summary>
	public void SetLevel(ushort Level)
	{
		uiGrade = (ushort)( Level - 1);
	}
	
	/// <summary>
	/// Increments the stored grade with no cap. GetLevel applies the cap when the grade is read.
	/// </summary>
	public void SetLevelUp()
	{
		++uiGrade;
	}
	
	/// <summary>
	/// Returns the grade plus one, capped at 55: grade 9 gives 10, and grade 54 or higher gives 55.
	/// </summary>
	public ushort GetLevel()
	{
		if(uiGrade + 1 >= 55)
			return 55;
		else 
			return (ushort)(uiGrade + 1);
	}
	
	/// <summary>
	/// Compares each of the ten bytes with Index. Empty slots hold 0 (see BuyPackageItem), so
	/// asking for 0 returns true while any slot is free.
	/// </summary>
	public bool IsHavingPackageItem(int Index)
	{
		foreach(int i in OwnPackageItem)
		{
			if(i == Index)
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Writes Index into the first zero slot and returns true, or returns false when all ten slots
	/// are taken. It does not check whether Index is already present, and buying 0 leaves the slot
	/// looking empty.
	/// </summary>
	public bool BuyPackageItem(byte Index)
	{
		for(int i = 0; i < OwnPackageItem.Length; ++i)
		{
			if(OwnPackageItem[i] == 0) {
				OwnPackageItem[i] = Index;
				return true;
			}
		}
		return false;
	}
}

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class GC_CareerInfo_V1_3
{
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=100)]
	public byte[] btMedalInfo = new byte[100]; 
}

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class EfCarInfo_V1_3
{
	public uint		uiCarID;
	public uint		uiUID;
	public uint		uiCarItemID;
	public ushort	uiDecal;
	public ushort	uiSticker1;
	public ushort	uiSticker2;
	public ushort	uiSticker3;
	public ushort	uiSticker4;
	public int		iRelationship;
	public uint		uiFrontBumper;
	public uint		uiRearBumper;
	public uint		uiSideSkirt;
	public uint		uiWing;
	public uint		uiWheel;
	
	public int		iColor; //애시당초 Color는 Byte4개를 4개의 UI로 쪼개서 사용했었다... 에혀...
	/// <summary>
	/// A second colour value with no counterpart in EfCarInfo_V1_2. Converted cars get grey
	/// 125,125,125 here.
	/// </summary>
	public int		iTuneColor;
	
	public uint		uiTire;
	public uint		uiSpecialRare;	
	public uint		uiTuneUp1;	// Engine	// Suspension 
	public uint		uiTuneUp2;	// NOS		// Winter Tire
	public uint		uiTuneUp3;	// EDBP	
	public uint		uiTuneUp4;	// EDFT	
	public uint		uiTuneUp5;	// Blake	
	public uint		uiTuneUp6;	// UltraLight	
	
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=19)]
	public byte[] sSkillInfo = new byte[19];	
}

// -----------------------------------------------------------------------------
// LocalUserData_V1_3
// -----------------------------------------------------------------------------
public class LocalUserData_V1_3 : LocalUserData
{
	
	public LocalUserData_V1_3()
	{
		
	}
	
	// User Logic -----------------------------------------------------------------------------
	public override bool ReadUserInfo()
	{
		// If it has not file
		byte[] btData;
		// For a missing file, ReadFile returns an empty version and a one-byte array, so both
		// tests below reject it.
		string strVersion = ReadFile(Util.GetSavePath() + m_UserFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1)
			return false;
		
		// To current version
		if(strVersion == SAVE_VERSION) {
			return base.ReadUserInfo();
		}
		
		// To Convert Current version
		if(btData.Length == IPhoneMarshal.GetStructSize(new EfUserCommonInfo_V1_2())) {
			EfUserCommonInfo_V1_2 TempInfo = NetMng.GetByteToStruct(new EfUserCommonInfo_V1_2(), btData) as EfUserCommonInfo_V1_2;
			
			m_UserInfo.uiUID = TempInfo.uiUID;
			m_UserInfo.sNickname = TempInfo.sNickname;
			m_UserInfo.sPassword = TempInfo.sPassword;
			m_UserInfo.iBP = TempInfo.iBP;
			m_UserInfo.iBM = TempInfo.iBM;
			m_UserInfo.btCarType = TempInfo.btCarType;
			m_UserInfo.uiCarID = TempInfo.uiCarID;
			m_UserInfo.btDriverType = TempInfo.btDriverType;
			m_UserInfo.iDriverID = TempInfo.iDriverID;
			m_UserInfo.uiGrade = TempInfo.uiGrade;
			m_UserInfo.uiClubIndex = TempInfo.uiClubIndex;
			m_UserInfo.iClubPoint = TempInfo.iClubPoint;
			m_UserInfo.bResult = TempInfo.bResult;
			m_UserInfo.uiTechnicalPoint = TempInfo.uiTechnicalPoint;
			m_UserInfo.uiCash = TempInfo.uiCash;
			m_UserInfo.btMachineType = TempInfo.btMachineType;
		}
		else
			return false;
		
		return true;
	}
	
	public override bool ReadCareerInfo()
	{		
		// If it has not file
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_CareerFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1)
			return false;
		
		// To current version
		if(strVersion == SAVE_VERSION) {
			return base.ReadCareerInfo();	
		}
		
		// To Convert Current version
		if(btData.Length == IPhoneMarshal.GetStructSize(new GC_CareerInfo_V1_2())) {
			// A fresh career record replaces the old one, and medal bytes are copied one by one
			// from the 1.2 array. Slots past the 1.2 array's length keep their initial values.
			m_CareerInfo = new GC_CareerInfo();
			
			GC_CareerInfo_V1_2 TempInfo = NetMng.GetByteToStruct(new GC_CareerInfo_V1_2(), btData) as GC_CareerInfo_V1_2;
			for(int i = 0; i < TempInfo.btMedalInfo.Length; ++i)
				m_CareerInfo.btMedalInfo[i] = TempInfo.btMedalInfo[i];
		}
		else
			return false;
		
		return true;
	}
	
	public override bool ReadCarInfo()
	{
		// If it has not file
		byte[] btData;
		string strVersion = ReadFile(Util.GetSavePath() + m_CarFileName, out btData);
		if(strVersion == string.Empty || btData.Length <= 1)
			return false;
		
		// To current version
		if(strVersion == SAVE_VERSION) {
			return base.ReadCarInfo();
		}
		
		// To Convert Current version
		int iEachSize = IPhoneMarshal.GetStructSize(new EfCarInfo_V1_2());
		// Records have a fixed size, so the count is the payload length divided by the 1.2 car
		// size. For example, with size S a payload of 3S gives three records.
		EfCarInfo_V1_2[] TempArr = new EfCarInfo_V1_2[btData.Length / iEachSize];
		byte[] btEachData = new byte[iEachSize];
		
		int iArrCnt = 0;			
		int i = 0;
		for(; i + iEachSize <= btData.Length; i += iEachSize) {			
			NetObject.memcpy(ref btEachData, btData, i, iEachSize);
			TempArr[iArrCnt] = NetMng.GetByteToStruct(new EfCarInfo_V1_2(), btEachData) as EfCarInfo_V1_2;
			
			++iArrCnt;
		}
		
		// m_ArrCarInfo is replaced before the remainder check, so a false return leaves an array
		// of that length with empty slots.
		m_ArrCarInfo = new EfCarInfo[TempArr.Length];
		
		//현재 배열 Max값보다 크지 않아야 한다, 루프가 종료될때 정확히 이 값이어야 한다.
		if(i == btData.Length) {
			
			// The loop stops once fewer bytes than one record remain, so i equals the payload
			// length only when the length divides evenly. A 3S+5 byte payload ends with i = 3S and
			// returns false.
			for(int t = 0; t < TempArr.Length; ++t)
			{
				m_ArrCarInfo[t] = new EfCarInfo();
				m_ArrCarInfo[t].uiCarID = TempArr[t].uiCarID;
				m_ArrCarInfo[t].uiUID = TempArr[t].uiUID;
				m_ArrCarInfo[t].uiCarItemID = TempArr[t].uiCarItemID;
				m_ArrCarInfo[t].uiDecal = TempArr[t].uiDecal;
				m_ArrCarInfo[t].uiSticker1 = TempArr[t].uiSticker1;
				m_ArrCarInfo[t].uiSticker2 = TempArr[t].uiSticker2;
				m_ArrCarInfo[t].uiSticker3 = TempArr[t].uiSticker3;
				m_ArrCarInfo[t].uiSticker4 = TempArr[t].uiSticker4;
				m_ArrCarInfo[t].iRelationship = TempArr[t].iRelationship;
				m_ArrCarInfo[t].uiFrontBumper = TempArr[t].uiFrontBumper;
				m_ArrCarInfo[t].uiRearBumper = TempArr[t].uiRearBumper;
				m_ArrCarInfo[t].uiSideSkirt = TempArr[t].uiSideSkirt;
				m_ArrCarInfo[t].uiWing = TempArr[t].uiWing;
				m_ArrCarInfo[t].uiWheel = TempArr[t].uiWheel;
				m_ArrCarInfo[t].iColor = TempArr[t].iColor;
				m_ArrCarInfo[t].uiTire = TempArr[t].uiTire;
				m_ArrCarInfo[t].uiSpecialRare = TempArr[t].uiSpecialRare;
				m_ArrCarInfo[t].uiTuneUp1 = TempArr[t].uiTuneUp1;
				m_ArrCarInfo[t].uiTuneUp2 = TempArr[t].uiTuneUp2;
				m_ArrCarInfo[t].uiTuneUp3 = TempArr[t].uiTuneUp3;
				m_ArrCarInfo[t].uiTuneUp4 = TempArr[t].uiTuneUp4;
				m_ArrCarInfo[t].uiTuneUp5 = TempArr[t].uiTuneUp5;
				m_ArrCarInfo[t].uiTuneUp6 = TempArr[t].uiTuneUp6;
				m_ArrCarInfo[t].sSkillInfo = TempArr[t].sSkillInfo;
				// The 1.2 layout has no tune colour, so every converted car gets the same grey
				// that CreateFirstCar uses.
				m_ArrCarInfo[t].iTuneColor = Util.ColorToInt(125, 125, 125); 	
			}
		}
			
		else
			return false;
			
		return true;
	}
}
