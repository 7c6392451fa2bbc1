/*
 * Packet layouts for the game server protocol, one class per message. CG_ types go from client to
 * server and GC_ types come back, per the section headings. Most types are declared sequential
 * with Pack = 1, so fields sit back to back with no padding and a message's byte count is the
 * plain sum of its field sizes. Text travels in fixed byte arrays filled through
 * NetMng.GetStringToByte, and the array initializers set the lengths that IPhoneMarshal writes and
 * reads. Field order is the wire order, so moving, adding or retyping a field shifts every later
 * byte.
 */
using System.Runtime.InteropServices;

// Game Server Packet Structs
namespace GS_ST
{
	//Car parts (btCarParts)
	public enum _CAR_PARTS_
	{
		/// <summary>
		/// Values are implicit and count up from 0, so CP_EMPTY is 0, CP_COLOR 1, CP_TIRE 12 and
		/// CP_TUNEUP6 19. Inserting or reordering a member renumbers every later part and changes
		/// the byte sent in each btCarParts field.
		/// </summary>
		CP_EMPTY,
		CP_COLOR,
		CP_DECAL,
		CP_STICKER1,
		CP_STICKER2,
		CP_STICKER3,
		CP_STICKER4,
		CP_FRONTBUMPER,
		CP_REARBUMPER,
		CP_SIDESKIRT,
		CP_WING,
		CP_WHEEL,
		CP_TIRE,
		CP_SPECIALRARE,
		CP_TUNEUP1,
		CP_TUNEUP2,
		CP_TUNEUP3,
		CP_TUNEUP4,
		CP_TUNEUP5,
		CP_TUNEUP6,
	}

	//Packets the client builds for itself (LocalGame, LocalMatchGame)
	public enum GCS_PACKET_ID : byte
	{
		/// <summary>
		/// Each member takes its byte from a protocol ID, one from C2G_PROTOCOL and three from
		/// G2C_PROTOCOL. A locally built packet therefore carries the same ID number as the
		/// protocol message named in its initializer.
		/// </summary>
		CS_GAMERESULT		= (byte)C2G_PROTOCOL.C2G_GAMERESULT,
		CS_FINALRESULT		= (byte)G2C_PROTOCOL.G2C_FINALRESULT,
		CS_RECLAIMRESULT	= (byte)G2C_PROTOCOL.G2C_ENDGAME,
		CS_ROOMMEMBEROUT	= (byte)G2C_PROTOCOL.G2C_ROOMMEMBER_OUT,
	}

	// -----------------------------------------------------------------------------
	// User Data : the current save layout (LocalUserData_V1_3; items as in V1_2)
	// -----------------------------------------------------------------------------
	public class EfUserCommonInfo : EfUserCommonInfo_V1_3
	{
	}

	/// <summary>
	/// These subclasses add no fields, so code can name the current type while the fields live in
	/// the versioned base. IPhoneMarshal writes base-class fields first, so each one's bytes are
	/// exactly its base's.
	/// </summary>
	public class GC_CareerInfo : GC_CareerInfo_V1_3
	{
	}

	public class EfCarInfo : EfCarInfo_V1_3
	{
	}

	public class EfNormalItemInfo : EfNormalItemInfo_V1_2
	{
	}

	//Car look of a room member
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct EfExternalInfo
	{
		/// <summary>
		/// The struct is 32 bytes: twelve ushort part indexes (24 bytes) followed by two ints. It
		/// is embedded in place inside the room member and player update messages, so resizing it
		/// moves every field after stInfo there.
		/// </summary>
		public ushort	uiCarItem;
		public ushort	uiDecal;
		public ushort	uiSticker1;
		public ushort	uiSticker2;
		public ushort	uiSticker3;
		public ushort	uiSticker4;
		public ushort	uiFrontBumper;
		public ushort	uiRearBumper;
		public ushort	uiSideSkirt;
		public ushort	uiWing;
		public ushort	uiWheel;
		public ushort	uiTire;
		public int		iColor;
		public int		iTuneColor;
	}

	// -----------------------------------------------------------------------------
	// Client -> Game Server
	// -----------------------------------------------------------------------------
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Connect
	{
		public int		iVersion;
	}

	/// <summary>
	/// The message is 67 bytes: two 31-byte arrays, a uint and one byte.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_IPhoneLogin
	{
		/// <summary>
		/// SizeConst fixes the count for Marshal, but IPhoneMarshal writes and reads the live
		/// array. Both give 31 bytes only while the array keeps the length its initializer gives.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btSerialNumber = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sNickName = new byte[31];
		public uint		uiMainUID;
		public byte		btCryptographicKey;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Login
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_NicknameCreate
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] cNickname = new byte[31];
		public ushort	uiItemIndex;
		public int		iColor;

		/// <summary>
		/// The parameterless constructor leaves every field zeroed. It serves when the object is
		/// filled field by field or read into from bytes.
		/// </summary>
		public CG_NicknameCreate()
		{
		}

		/// <summary>
		/// This replaces cNickname with whatever GetStringToByte returns for a length of 31.
		/// uiItemIndex and iColor stay 0 until the caller sets them.
		/// </summary>
		public CG_NicknameCreate(string strNickName)
		{
			cNickname = NetMng.GetStringToByte(strNickName, cNickname.Length);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_NicknameDelete
	{
		public uint		uiDeleteUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_FriendUidList
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_FriendAdd
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] cNickName = new byte[31];

		/// <summary>
		/// This class has no parameterless constructor, so it can only be built from a nickname
		/// string.
		/// </summary>
		public CG_FriendAdd(string strNickName)
		{
			cNickName = NetMng.GetStringToByte(strNickName, cNickName.Length);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_FriendDel
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_FriendBlock
	{
		public uint		uiUID;
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Invite
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Whisper
	{
		public uint		uiUID;
		public byte		btKindOfMsg;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] cNickName = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] btWhisperMsg = new byte[256];

		/// <summary>
		/// Only the two text arrays are filled here; uiUID and btKindOfMsg stay 0 until set. The
		/// full message is 4 + 1 + 31 + 256 = 292 bytes.
		/// </summary>
		public CG_Whisper(string strNickName, string strMsg)
		{
			cNickName = NetMng.GetStringToByte(strNickName, cNickName.Length);
			btWhisperMsg = NetMng.GetStringToByte(strMsg, btWhisperMsg.Length);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Challenge
	{
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_TimeAttackList
	{
		public byte		btTimeAttackPage;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_RoomList
	{
		public byte		btChannel;
		public int		iPageIndex;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_CreateRoom
	{
		/// <summary>
		/// The layout is six bytes, a ushort, a 31-byte name and an 11-byte password, giving 50
		/// bytes.
		/// </summary>
		public byte		btGameType;
		public byte		btGameMode;
		public byte		btMatchType;
		public byte		btPrivate;
		public byte		btNumTrackIndex;
		public byte		btMaxUser;
		public ushort	uiCareerStage;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btGameName = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public byte[] btGamePassword = new byte[11];

		public CG_CreateRoom()
		{
		}

		public CG_CreateRoom(string strRoomName, string strPassWd)
		{
			btGameName = NetMng.GetStringToByte(strRoomName, btGameName.Length);
			btGamePassword = NetMng.GetStringToByte(strPassWd, btGamePassword.Length);
		}
	}

	/// <summary>
	/// The first 50 bytes match CG_CreateRoom field for field, and three 31-byte arrays follow,
	/// giving 143 bytes. There is no string constructor, so the caller must fill the name and
	/// password arrays itself.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_IPhoneCreateRoom
	{
		public byte		btGameType;
		public byte		btGameMode;
		public byte		btMatchType;
		public byte		btPrivate;
		public byte		btNumTrackIndex;
		public byte		btMaxUser;
		public ushort	uiCareerStage;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btGameName = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public byte[] btGamePassword = new byte[11];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sSerialNumberA = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sSerialNumberB = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] sSerialNumberC = new byte[31];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_JoinRoom
	{
		/// <summary>
		/// The message is 15 bytes: a 4-byte room number and an 11-byte password.
		/// </summary>
		public int		iGameNumber;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public byte[] btGamePassword = new byte[11];

		public CG_JoinRoom()
		{
		}

		public CG_JoinRoom(string strPassWd)
		{
			btGamePassword = NetMng.GetStringToByte(strPassWd, btGamePassword.Length);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_QJoinReq
	{
		public byte		btGameType;
		public byte		btGameMode;
		public byte		btMatch;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_ExitRoom
	{
		public byte		btPage;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_Ready
	{
		public byte		btReady;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_PitIn
	{
		public byte		btPitIn;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_RoomChangeTrack
	{
		public byte		btTrackIndex;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_RoomCloseSlot
	{
		public byte		btChangeSlotNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_RoomOpenSlot
	{
		public byte		btSlotNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_JoinRoom_AI
	{
		public int		iId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_ExitRoom_AI
	{
		public int		iId;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_MasterGuid
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=33)]
		public byte[] sGuid = new byte[33];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_GameResult
	{
		/// <summary>
		/// The message is 9 bytes. btRank sits between the two 4-byte fields, so iRecord starts at
		/// offset 5.
		/// </summary>
		public uint		uiUID;
		public byte		btRank;
		public int		iRecord;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_UpdateCareer
	{
		public byte		btCareerIndex;
		public byte		btMedalKind;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_UpGp
	{
		public int		iGp;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_BuyItem
	{
		public ushort	uiItemIndex;
		public byte		btPriceType;
	}

	//uiItemIndex : as many items as bought together
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_BuyItemSets
	{
		/// <summary>
		/// The array has no MarshalAs attribute and the struct holds no count field. Under
		/// IPhoneMarshal the live length decides how many indexes go out. The default empty array
		/// sends 1 byte; three items send 1 + 3 × 2 = 7 bytes.
		/// </summary>
		public byte		btPriceType;
		public ushort[]	uiItemIndex = new ushort[0];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_AddDefaultCar
	{
		public ushort	uiItemIndex;
		public byte		btPriceType;
		public int		iColor;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_SellItem
	{
		public uint		uiItemID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_SelectDefaultCar
	{
		public uint		uiCarID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_PutInItem
	{
		/// <summary>
		/// btCarParts carries a _CAR_PARTS_ value as one byte. Packing places uiCarID at offset 5,
		/// giving 9 bytes in all; CG_PutOutItem has the same layout.
		/// </summary>
		public uint		uiItemID;
		public byte		btCarParts;
		public uint		uiCarID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_PutOutItem
	{
		public uint		uiItemID;
		public byte		btCarParts;
		public uint		uiCarID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_UseDisposableItem
	{
		/// <summary>
		/// The message is 13 bytes, with the part byte last.
		/// </summary>
		public uint		uiCarID;
		public uint		uiItemID;
		public int		iColor;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_DelDisposableItem
	{
		public uint		uiCarID;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_SkillAdd
	{
		/// <summary>
		/// The message is 7 bytes: a uint car ID followed by three single-byte values.
		/// </summary>
		public uint		uiCarID;
		public byte		btRow;
		public byte		btCol;
		public byte		btSkillIndex;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_SkillInit
	{
		public uint		uiCarID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CG_SkillUse
	{
		public byte		btSkillIndex;
	}

	// -----------------------------------------------------------------------------
	// Game Server -> Client
	// -----------------------------------------------------------------------------
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Alive
	{
		/// <summary>
		/// GC_Alive and GC_CryptographicKey share this 5-byte layout: one byte followed by a 4-byte
		/// array.
		/// </summary>
		public byte		btNumericalFormula;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public byte[] btElement = new byte[4];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_CryptographicKey
	{
		public byte		btNumericalFormula;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public byte[] btElement = new byte[4];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Version
	{
		/// <summary>
		/// Three ints give 12 bytes.
		/// </summary>
		public int		iSystem;
		public int		iTimeStamp;
		public int		iTimeStart;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_DuplicateConn
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btID = new byte[31];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_MainUidLogin
	{
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Login
	{
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_DelItemInfo
	{
		public int		iIndex;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_NicknameCreate
	{
		public byte		btRet;
		public uint		uiUID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] cNickname = new byte[31];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_NicknameDelete
	{
		public byte		btRet;
		public uint		uiDeleteUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_DriverProfile
	{
		/// <summary>
		/// The message is 28 bytes: four ints (16), the ushort uiCash (2), two ints (8) and the
		/// ushort uiGrade (2).
		/// </summary>
		public int		iExp;
		public int		iGradeMinExp;
		public int		iGradeMaxExp;
		public int		iGP;
		public ushort	uiCash;
		public int		iTotalTP;
		public int		iRemainTP;
		public ushort	uiGrade;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_GradeUp
	{
		public int		iGrade;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_TechnicalPoint
	{
		public ushort	uiTechnicalPoint;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_GetServerTime
	{
		public long		rawtime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_ChatMsg
	{
		public uint		uiUID;
		public byte		btSize;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] btMsg = new byte[256];

		/// <summary>
		/// The string is encoded with NetMng.GetEncoder() and its byte count is stored in btSize.
		/// The bytes are then copied into btMsg from index 0. A 5-byte encoding gives btSize 5 and
		/// leaves btMsg[5] to btMsg[255] at 0. uiUID is not set here, and the whole message is 261
		/// bytes.
		/// </summary>
		public GC_ChatMsg(string strMsg)
		{
			byte[] btStr = NetMng.GetEncoder().GetBytes(strMsg);
			btSize = (byte)btStr.Length;
			NetObject.memcpy(ref btMsg, 0, btStr, btStr.Length);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Whisper
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=256)]
		public byte[] btWhisperMsg = new byte[256];
	}

	//Friend
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendUidList
	{
		/// <summary>
		/// All four friend lists (UIDs, infos, block states, login states) hold 60 entries. This
		/// one is 60 × 4 = 240 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=60)]
		public uint[] uiFriendUID = new uint[60];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendInfoList
	{
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public class FRIEND_DATA
		{
			/// <summary>
			/// Each FRIEND_DATA entry is 32 bytes, so the whole list is 60 × 32 = 1920 bytes.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
			public byte[] cNickName = new byte[31];
			public byte		btGroupIndex;
		}

		[MarshalAs(UnmanagedType.ByValArray, SizeConst=60)]
		public FRIEND_DATA[] stFriendData = new FRIEND_DATA[60];

		/// <summary>
		/// Every slot must hold an object before a read. IPhoneMarshal fills each element in place
		/// through ReadObject, which fails on a null element; writing a null element fails too.
		/// </summary>
		public GC_FriendInfoList()
		{
			for (int i = 0; i < stFriendData.Length; i++)
				stFriendData[i] = new FRIEND_DATA();
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendBlockList
	{
		/// <summary>
		/// One byte per friend slot gives 60 bytes; GC_FriendLoginState has the same size.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=60)]
		public byte[] cBlockState = new byte[60];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendLoginState
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=60)]
		public byte[] cLoginState = new byte[60];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendLogin
	{
		public uint		uiUID;
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendAdd
	{
		public byte		btState;
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendDel
	{
		public byte		btState;
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FriendBlock
	{
		public byte		btState;
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Invite
	{
		/// <summary>
		/// The message is 19 bytes: two ints and an 11-byte password.
		/// </summary>
		public int		iChannel;
		public int		iRoomIndex;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=11)]
		public byte[] btGamePassword = new byte[11];
	}

	//Room
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_ROOMLIST
	{
		/// <summary>
		/// The message is 14 bytes: two ints and six single-byte fields. GetPing below adds nothing
		/// to it, because both Marshal and IPhoneMarshal serialize fields only, never methods.
		/// </summary>
		public int		iPage;
		public int		iNumber;
		public byte		btWaitCheck;
		public byte		btGameMode;
		public byte		btMatchType;
		public byte		btTrackIndex;
		public byte		btPlayerCount;
		public byte		btMaxUser;

		//the room carries no address : the ping is the tester's answer (LocalNetMng)
		public int GetPing()
		{
			return LocalNetMng.GetTestPing(string.Empty);
		}
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_CreateRoom_OK
	{
		/// <summary>
		/// The message is 41 bytes: a 4-byte room index, six single-byte fields and a 31-byte name.
		/// </summary>
		public int		iRoomIndex;
		public byte		btGameType;
		public byte		btGameMode;
		public byte		btMatchType;
		public byte		btMaxUser;
		public byte		btTrackIndex;
		public byte		btTeam;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btName = new byte[31];
	}

	//the same struct as GC_CreateRoom_OK (SceneReady.SetRoomInfo maps one on the other)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_JoinRoom_OK : GC_CreateRoom_OK
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Challenge_Ok
	{
		/// <summary>
		/// The fields repeat GC_CreateRoom_OK, but this class does not derive from it. A change to
		/// one layout does not carry over to the other.
		/// </summary>
		public int		iRoomIndex;
		public byte		btGameType;
		public byte		btGameMode;
		public byte		btMatchType;
		public byte		btMaxUser;
		public byte		btTrackIndex;
		public byte		btTeam;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btName = new byte[31];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_JoinRoom_NO
	{
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomSlotInfo
	{
		/// <summary>
		/// One byte per slot for four slots.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
		public byte[] btSlotOpen = new byte[4];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomMemberList
	{
		/// <summary>
		/// The message is 129 bytes. The first 126 match GC_RoomMemberIn field for field, including
		/// the 32-byte stInfo written in place. The owner, ready and pit-in bytes follow.
		/// </summary>
		public byte		btSlotIndex;
		public int		iUID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btNickname = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btSerialNumber = new byte[31];
		public EfExternalInfo	stInfo;
		public int		iGrade;
		public byte		btMyClub;
		public byte		btTeam;
		public int		iPCBNode;
		public byte		btAi;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public byte[] sIP = new byte[16];
		public byte		btOwner;
		public byte		btReady;
		public byte		btPitIn;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomMemberIn
	{
		/// <summary>
		/// The message is 126 bytes: the same prefix as GC_RoomMemberList, without the three
		/// trailing state bytes.
		/// </summary>
		public byte		btSlotIndex;
		public int		iUID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btNickname = new byte[31];
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=31)]
		public byte[] btSerialNumber = new byte[31];
		public EfExternalInfo	stInfo;
		public int		iGrade;
		public byte		btMyClub;
		public byte		btTeam;
		public int		iPCBNode;
		public byte		btAi;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
		public byte[] sIP = new byte[16];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomMemberOut
	{
		/// <summary>
		/// The message is 5 bytes.
		/// </summary>
		public uint		uiUID;
		public byte		btSlotindex;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_UpdateRoomPlayer
	{
		/// <summary>
		/// The message is 40 bytes: two uints followed by the 32-byte EfExternalInfo.
		/// </summary>
		public uint		uiUID;
		public uint		uiCarID;
		public EfExternalInfo	stInfo;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_WhoAreMaster
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_Ready
	{
		public uint		uiUID;
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomAllReady
	{
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_PitIn
	{
		public uint		uiUID;
		public byte		btPitIn;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_ChangeTeam
	{
		public uint		uiUID;
		public byte		btTeam;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomChangeTrack
	{
		public byte		btTrackIndex;
	}

	/// <summary>
	/// This class has no fields. GetStructSize returns 0 for it, and a read consumes nothing from
	/// the stream; GC_AiSpeech, GC_MasterGuid, GC_IndividualResult and GC_TimeAttackList are the
	/// same.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomCloseSlot
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RoomOpenSlot
	{
		public byte		btSlotNum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_JoinRoom_AI
	{
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_ExitRoom_AI
	{
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_AiSpeech
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_MasterGuid
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_ExitRoom
	{
		public int		iBM;
	}

	//Race
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_StartLoad_OK
	{
		/// <summary>
		/// The message is 7 bytes: an int followed by three single bytes.
		/// </summary>
		public int		iRandom;
		public byte		btNumTrackIndex;
		public byte		btLaps;
		public byte		btNumPlayer;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_StartLoad_NO
	{
		public byte		btState;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_LoadDone
	{
		public uint		uiUID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_StartCount
	{
		public byte		btStartCount;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FinishCount
	{
		public byte		btFinishCount;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FinalRank
	{
		/// <summary>
		/// The message is 9 bytes, with iMyRec at offset 5.
		/// </summary>
		public uint		uiUID;
		public byte		btFinalRank;
		public int		iMyRec;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_IndividualResult
	{
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_TeamResult
	{
		public byte		btWinTeam;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_FinalResult
	{
		/// <summary>
		/// The message is 21 bytes: a uint, one rank byte and four ints.
		/// </summary>
		public uint		uiUID;
		public byte		btFinalRank;
		public int		iAddExp;
		public int		iAddGP;
		public int		iGradeMaxExp;
		public int		iTotalGP;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RaceCarInfo
	{
		/// <summary>
		/// Twenty-three floats give 92 bytes, in exactly this order.
		/// </summary>
		public float	minSteeringAngle;
		public float	maxSteeringAngle;
		public float	highSpeed;
		public float	motorDrag;
		public float	maxAcceleration;
		public float	maxMotorSpeed;
		public float	maxLimitSpeed;
		public float	BrakeSpeed;
		public float	FrontSideSlip;
		public float	BackSideSlip;
		public float	driftStartTime;
		public float	driftEndTime;
		public float	respawnTime;
		public float	normalBoosterGageInc;
		public float	normalBoosterGageDec;
		public float	normalMaxAcceleration;
		public float	normalMaxMotorSpeed;
		public float	normalMaxLimitSpeed;
		public float	hyperBoosterInitDec;
		public float	hyperBoosterGageDec;
		public float	hyperMaxAcceleration;
		public float	hyperMaxMotorSpeed;
		public float	hyperMaxLimitSpeed;
	}

	//The car info of an AI racer
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_RaceAiInfo : GC_RaceCarInfo
	{
		/// <summary>
		/// Base fields come first, so uiAiID sits at offset 92 after all the inherited floats,
		/// giving 96 bytes.
		/// </summary>
		public uint		uiAiID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_UpdateCareer
	{
		/// <summary>
		/// The message is 19 bytes: three bytes, four ushorts (8), a uint and an int. iEndDay here
		/// is 4 bytes, while the item messages below use an 8-byte long.
		/// </summary>
		public byte		btRet;
		public byte		btCareerIndex;
		public byte		btMedalKind;
		public ushort	uiRewardGP;
		public ushort	uiRewardEXP;
		public ushort	uiTechnicalPoint;
		public ushort	uiItemIndex;
		public uint		uiItemID;
		public int		iEndDay;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_UP_GP
	{
		/// <summary>
		/// Two ints give 8 bytes.
		/// </summary>
		public int		iBM;
		public int		iGp;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_TimeAttackList
	{
	}

	//Item (GC_BuyCashItem is GC_BuyItem read with iBM as the cash left : EFServerPacketProc)
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_BuyItem
	{
		/// <summary>
		/// The message is 20 bytes: 4 + 1 + 4 + 2 + 8 + 1. Its first 19 bytes line up with
		/// GC_BuyCashItem, since iBM and uiCash are both 4 bytes wide.
		/// </summary>
		public int		iBM;
		public byte		btRet;
		public uint		uiItemID;
		public ushort	uiItemIndex;
		public long		iEndDay;
		public byte		btPriceType;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_BuyCashItem
	{
		/// <summary>
		/// The message is 19 bytes, with no trailing price-type byte.
		/// </summary>
		public uint		uiCash;
		public byte		btRet;
		public uint		uiItemID;
		public ushort	uiItemIndex;
		public long		iEndDay;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_BuyItem_NO
	{
		public int		iBuyItemState;
	}

	//uiItemID, uiItemIndex : one for each item bought together
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_BuyItemSets
	{
		/// <summary>
		/// A 14-byte header (4 + 1 + 1 + 8) is followed by every uiItemID, then every uiItemIndex,
		/// not interleaved. A reader must size both arrays to the item count before reading,
		/// because IPhoneMarshal reads as many elements as each array already holds. Three items
		/// give 14 + 12 + 6 = 32 bytes.
		/// </summary>
		public int		iBM;
		public byte		btRet;
		public byte		btPriceType;
		public long		iEndDay;
		public uint[]	uiItemID = new uint[0];
		public ushort[]	uiItemIndex = new ushort[0];
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_AddDefaultCarOk
	{
		/// <summary>
		/// The message is 32 bytes. It carries both iBM and uiCash, where GC_BuyItem and
		/// GC_BuyCashItem each carry only one.
		/// </summary>
		public int		iBM;
		public uint		uiCash;
		public byte		btRet;
		public uint		uiCarID;
		public uint		uiCarItemID;
		public ushort	uiItemIndex;
		public long		iEndDay;
		public byte		btPriceType;
		public int		iColor;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_AddDefaultCarNo
	{
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_SellItem
	{
		/// <summary>
		/// The message is 9 bytes, and here the result byte comes last.
		/// </summary>
		public uint		uiItemID;
		public int		iBM;
		public byte		btRet;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_SelectDefaultCar
	{
		public byte		btRet;
		public uint		uiCarID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_PutInItem
	{
		public byte		btRet;
		public uint		uiCarID;
		public uint		uiItemID;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_PutOutItem
	{
		public byte		btRet;
		public uint		uiCarID;
		public uint		uiItemID;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_UseDisposableItem
	{
		public byte		btRet;
		public uint		uiCarID;
		public uint		uiItemID;
		public ushort	uiItemIndex;
		public int		iColor;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_DelDisposableItem
	{
		public byte		btRet;
		public uint		uiCarID;
		public byte		btCarParts;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_SkillAdd
	{
		/// <summary>
		/// The message is 11 bytes: a result byte, a uint car ID, four single bytes and a ushort.
		/// </summary>
		public byte		btRet;
		public uint		uiCarID;
		public byte		btRow;
		public byte		btCol;
		public byte		btSkillIndex;
		public byte		btSkillPoint;
		public ushort	uiTechnicalPoint;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class GC_SkillInit
	{
		/// <summary>
		/// btTechnicalPoint is declared ushort, so it takes 2 bytes and the message is 7 bytes.
		/// </summary>
		public byte		btRet;
		public uint		uiCarID;
		public ushort	btTechnicalPoint;
	}
}
