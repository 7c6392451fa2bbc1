/*
 * Declares the byte layouts of the version 1.2 save records for user, career, car and item data.
 * Sequential layout with Pack = 1 leaves no padding, so each class's marshalled size equals the
 * length of a 1.2 record. LocalUserData_V1_3 compares file lengths with these sizes to recognise
 * old saves and copy their fields into the current types.
 */
using UnityEngine;
using GS_ST;
using IPX = System.Runtime.InteropServices;

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class EfUserCommonInfo_V1_2
{
	public uint uiUID;
	
	/// <summary>
	/// ByValArray stores the nickname inline as exactly 31 bytes, and those bytes count toward the
	/// record size. The password below takes 11.
	/// </summary>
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
	public byte btMachineType = 1;
}

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class GC_CareerInfo_V1_2
{
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=100)]
	public byte[] btMedalInfo = new byte[30]; 
}

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class EfCarInfo_V1_2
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
	public int		iColor;
	public uint		uiTire;
	public uint		uiSpecialRare;	
	public uint		uiTuneUp1;
	public uint		uiTuneUp2;
	public uint		uiTuneUp3;
	public uint		uiTuneUp4;
	public uint		uiTuneUp5;
	public uint		uiTuneUp6;
	
	/// <summary>
	/// Nineteen inline bytes of skill data per car, carried over unchanged when LocalUserData_V1_3
	/// converts a 1.2 car.
	/// </summary>
	[IPX.MarshalAs(IPX.UnmanagedType.ByValArray, SizeConst=19)]
	public byte[] sSkillInfo = new byte[19];	
}

[IPX.StructLayout(IPX.LayoutKind.Sequential, Pack = 1)]
public class EfNormalItemInfo_V1_2
{
	public uint		uiItemID;
	public uint		uiUID;
	public ushort	uiItemIndex;
	public long		iEndDay;	
}

// -----------------------------------------------------------------------------
// LocalUserData_V1_2
// -----------------------------------------------------------------------------
public class LocalUserData_V1_2 : LocalUserData
{

	/// <summary>
	/// Adds nothing to LocalUserData, so it reads and writes with the base behaviour.
	/// </summary>
	public LocalUserData_V1_2()
	{
		
	}
}
