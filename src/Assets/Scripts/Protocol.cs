/*
 * Declares the shared enums, two constant-holder classes, one struct and two delegate types used
 * across client networking, race play and UI code; nothing here holds state or runs logic, so
 * there is no call order to respect. A member without an explicit value takes the previous value
 * plus one, so inserting a member shifts every later number, which is why the header note forbids
 * mid-list insertion. Success conventions vary by enum: some use 0 for OK, others 1, others
 * negative numbers for failure. Several enums give one number more than one name, so those names
 * cannot tell the cases apart at runtime.
 */
using UnityEngine;
using System;

// TCP 에서 사용되는 프로토콜 정의 
// 가급적이면 "DEFINE" 형식으로 작성하지 말 것 "enum" 자료형을 가급적이면 사용하도록 한다.
// 순서 꼭 지킬 것!! 중간에 삽입 하지 말것..


public enum _PACKET_PATTERN_
{
	PACKET_PATTERN_NORMAL = 0,
	/// <summary>
	/// HEADER, VARIABLE and CHAT get 1, 2 and 3 from their position after the explicit 0.
	/// </summary>
	PACKET_PATTERN_HEADER,
	PACKET_PATTERN_VARIABLE,
	PACKET_PATTERN_CHAT
};

//proto
internal enum _G2C_SEL_RESULT_
{
	G2C_SEL_OK		= 0,
	/// <summary>
	/// Implicitly 1.
	/// </summary>
	G2C_SEL_FAIL
};

// G2C Close Flag
internal enum	_G2C_CLOSE_
{
	G2C_CLOSE_DISCONNECT	= 0,
	G2C_CLOSE_KICK			= 1,
	G2C_CLOSE_SAMEUSER		= 2
};

// 최초 접속 여부
 internal enum _G2C_FIRSTLOGIN_
{
	G2C_FIRSTLOGIN_OK = 0,
	G2C_FIRSTLOGIN_FAIL = 1,
};


internal enum _G2C_DELETEITEM_RESULT_
{
	/// <summary>
	/// The only member is 1, so the enum's default value 0 has no name and prints as "0".
	/// </summary>
	G2C_DELETEITEM_FAIL = 1,
}

internal enum _G2C_REPARATIONITEM_RESULT_
{
	/// <summary>
	/// Here 0 means success, unlike _G2C_LOGIN_ where success is 1.
	/// </summary>
	G2C_RI_RESULT_OK = 0,		// 수리 완료
	G2C_RI_RESULT_FAIL = 1,		// 되돌리기 실패
	G2C_RI_RESULT_EXCEED = 2,		// 금전 부족로 되돌리기 실패
};


//NickName Protocol
internal enum _NICKNAME_CREATE_
{
	NCC_OK							= 0,	// 닉네임 생성 가능
	NCC_WRONG						= 1,	// 잘못된 닉네임
	NCC_MAX_COUNT					= 2,	// 사용 가능한 닉되가 시드, 재규어, 고든, 니나 모두 생성 되어있음
	NCC_TABLE_FAIL_1				= 3,	// 닉네임 채우기 __DB 테이블 이상__
	NCC_TABLE_FAIL_2				= 4,	// 사용 가능한 된네임이 하나도 없음
	NCC_DUPLICATION					= 5		// 닉네임이 중복되었음
};


internal enum _NICKNAME_DELETE_
{
	NCD_FAIL						= 0,	// 닉네임 삭제 실쾌
	NCD_SUCCESS						= 1		// 닉네임 삭제 성골
};

//친구 관리
public enum _G2C_FRIEND_MANAGER_RESULT_
{
	G2C_FRIEND_MANAGER_SUCESS		= 0,
	G2C_FRIEND_MANAGER_DUPLICATION	= 1,	// 중복
	G2C_FRIEND_MANAGER_EXCEED		= 2,	// 초과
	G2C_FRIEND_MANAGER_NO_USER		= 3,
	G2C_FRIEND_MANAGER_MINE			= 4,	// 나 자신을 친구로 등록
}

/// <summary>
/// G2C_UPGRADECAR_RESULT
/// </summary>
internal enum	_S2C_UPGRADECAR_RESULT_ 
{
	/// <summary>
	/// Every failure code is negative and OK is 0, so a sign test on the underlying value separates
	/// success from failure.
	/// </summary>
	S2C_UPGRADECAR_FAIL							= -3,
	S2C_UPGRADECAR_LACKBM						= -2,
	S2C_UPGRADECAR_LACKCLUBPOINT				= -1,
	S2C_UPGRADECAR_OK							= 0
};

/// <summary>
/// G2C_LOGIN_RESULT
/// </summary>
internal enum	_G2C_LOGIN_ 
{ 
	/// <summary>
	/// Codes 0–12 form one run; 100 and 101 sit apart, so a range check on 0–12 leaves them out.
	/// </summary>
	G2C_LOGIN_ERROR				= 0,
	G2C_LOGIN_OK				= 1,
	G2C_LOGIN_WRONGID			= 2,
	G2C_LOGIN_NOTREGISTER		= 3,
	G2C_LOGIN_SAMEUSER			= 4,
	G2C_LOGIN_WRONGPASSWORD		= 5,
	G2C_LOGIN_DISABLED			= 6,
	G2C_LOGIN_TERMINATION		= 7,
	G2C_LOGIN_WEBLOGIN			= 8,
	G2C_LOGIN_NOWCACHING		= 9,
	G2C_LOGIN_CONFIRM			= 10,
	G2C_LOGIN_NODATA			= 11,
	G2C_LOGIN_WRONGKEY			= 12,
	D2G_LOGIN_DB_ERROR			= 100,
	G2C_LOGIN_INIT_FAIL			= 101
};

/// <summary>
/// G2C_MAINUID_LOGIN_RESULT
/// </summary>
internal enum  _G2C_MAINUID_LOGIN_
{
	MAINUID_OK = 0,
	/// <summary>
	/// FIRST, NO_PASSWORD and ERROR take 1, 2 and 3 implicitly.
	/// </summary>
	MAINUID_FIRST,
	MAINUID_NO_PASSWORD,
	MAINUID_ERROR

};
// G2C_ROOM_ENTER_RESULT
internal enum	_G2C_ROOM_ 
{ 
	G2C_ROOM_ERROR				= 0,
	/// <summary>
	/// Only ERROR is explicit: OK is 1, and each later name adds one, ending with
	/// G2C_ROOM_CAREER_GRADE at 15.
	/// </summary>
	G2C_ROOM_OK	,
	G2C_ROOM_CREATEFAIL			,
	G2C_ROOM_MAXUSER			,
	G2C_ROOM_PLAYING			,
	G2C_ROOM_INVALID			,
	G2C_ROOM_QUICKJOINFAIL		,
	G2C_ROOM_PRIVATE			,
	G2C_ROOM_WRONGPASS			,
	G2C_ROOM_NOREADY			,
	G2C_ROOM_ONETEAM			,
	G2C_ROOM_ONEUSER			,
	G2C_ROOM_UNBALANCE			,
	G2C_ROOM_CAREER_DUPLICATE	,
	G2C_ROOM_CAREER_BM,
	G2C_ROOM_CAREER_GRADE
};	//G2C_ROOM_END

// G2C_MESSAGE_RESULT
internal enum	_G2C_MESSAGE_ 
{ 
	G2C_MESSAGE_SAMEUSER		= 0,
	G2C_MESSAGE_SHUTDOWN
};


// G2L_PROTOCOL
internal enum	_G2L_PROTOCOL_ 
{
	/// <summary>
	/// Numbered separately from _L2G_PROTOCOL_; matching suffixes at 0 and 1 share the same numbers
	/// in both enums.
	/// </summary>
	G2L_CRYPTOGRAPHIC_KEY		= 0,
	G2L_SERVER_STATE			= 1,
	G2L_LOGIN_PLAYER			= 2,
	G2L_LOGOUT_PLAYER			= 3,

};		//G2L_PROTOCOL_END
// L2G_PROTOCOL
internal enum	_L2G_PROTOCOL_ 
{
	L2G_CRYPTOGRAPHIC_KEY		= 0,
	L2G_SERVER_STATE			= 1,
	L2G_KICK_PLAYER				= 2,
		
};		//L2G_PROTOCOL_END


/// <summary>
/// L2C_LOGIN_RESULT
/// </summary>
public enum	_L2C_LOGIN_ 
{ 
	/// <summary>
	/// Values 0–11 line up by meaning with _G2C_LOGIN_, but 12 means NOVERSION here and WRONGKEY
	/// there, so casting between the two is only meaningful up to 11.
	/// </summary>
	L2C_LOGIN_ERROR				= 0,
	L2C_LOGIN_SUCCESS			= 1,
	L2C_LOGIN_WRONGID			= 2,
	L2C_LOGIN_NOTREGISTER		= 3,
	L2C_LOGIN_SAMEUSER			= 4,
	L2C_LOGIN_WRONGPASSWORD		= 5,
	L2C_LOGIN_DISABLED			= 6,
	L2C_LOGIN_TERMINATION		= 7,
	L2C_LOGIN_WEBLOGIN			= 8,
	L2C_LOGIN_NOWCACHING		= 9,
	L2C_LOGIN_CONFIRM			= 10,
	L2C_LOGIN_NODATA			= 11,
	L2C_LOGIN_NOVERSION			= 12,
	L2C_LOGIN_WRONG_SERIALNUMBER = 13,
	L2C_LOGIN_WRONG_NICkNAME		= 14

};

internal enum	_LOGIN_STATE_ 
{ 
	/// <summary>
	/// The later states take 1 through 5 in order.
	/// </summary>
	LOGIN_STATE_OK				= 0,
	LOGIN_STATE_DUPLICATE,
	LOGIN_STATE_ID_NO_EXIST,
	LOGIN_STATE_PW_NO_SAME,
	LOGIN_STATE_BLOCK,									// 블로킹
	LOGIN_STATE_ETC								// 잘못된 엡상태
};


/// <summary>
/// L2C_PROTOCOL
/// </summary>
internal enum	L2C_PROTOCOL 
{ 
	L2C_LOGIN					= 0,
	L2C_SERVER_INFO				= 1,
	L2C_PING					= 2,
	L2C_WEBLOGIN				= 3
};

/// <summary>
/// L2G_PROTOCOL
/// </summary>
internal enum	L2G_PROTOCOL 
{ 
	/// <summary>
	/// Distinct from _L2G_PROTOCOL_ despite the similar name; here 2 is CLOSE, not KICK_PLAYER, and
	/// L2G_END at 5 equals the number of members before it.
	/// </summary>
	L2G_VERSION					= 0,
	L2G_NOTICE					= 1,
	L2G_CLOSE					= 2,
	L2G_LOGIN					= 3,
	L2G_KICK_USER					= 4,
	L2G_END						= 5,
};

/// <summary>
/// G2C_BUYITEM_RESULT
/// </summary>
public enum	_G2C_BUYITEM_RESULT_ 
{ 
	/// <summary>
	/// Numbering starts at 1, so default(_G2C_BUYITEM_RESULT_) is an unnamed 0.
	/// </summary>
	G2C_BUYITEM_COMPLETE		= 1,
	G2C_BUYITEM_LACKCASH		= 2,
	G2C_BUYITEM_LACKBM			= 3,
	G2C_BUYITEM_FAIL			= 4,
	G2C_BUYITEM_WRONGMONEY		= 5,
	G2C_BUYITEM_EXCEED			= 6,
	G2C_BUYITEM_LACKGRADE		= 7,
	G2C_BUYITEM_WRONGITEM		= 8,
	G2C_BUYITEM_DUPLICATE_CAR	= 9
};

// 레이스 타입
public enum	_GameType_ 
{ 
	GAMETYPE_SINGLE		= 0,
	GAMETYPE_MULTI			= 1,
};

/// <summary>
/// MASTER_UPDATEUSER
/// </summary>
 internal enum MASTER_UPDATEUSER 
{ 
	/// <summary>
	/// MASTER_UPDATEUSER_END (4) is one past the last real result.
	/// </summary>
	MASTER_UPDATEUSER_NONE		= 0,
	MASTER_UPDATEUSER_OK		= 1,
	MASTER_UPDATEUSER_SAMENICKNAME		= 2,
	MASTER_UPDATEUSER_FAIL		= 3,
	MASTER_UPDATEUSER_END		= 4
	
};

/// <summary>
/// MASTER_ROOMFORUSER
/// </summary>
internal enum	MASTER_ROOMFORUSER 
{ 
	ROOMFORUSER_NONE			= 0,
	ROOMFORUSER_WAIT			= 1,
	ROOMFORUSER_LOAD			= 2,
	ROOMFORUSER_PLAY			= 3,
	ROOMFORUSER_OK				= 4,
	ROOMFORUSER_NOROOM			= 5,
	ROOMFORUSER_NOUSER			= 6,
	ROOMFORUSER_NOTJOIN			= 7,
	ROOMFORUSER_END				= 8
};

/// <summary>
/// _LANGUAGETYPE_
/// </summary>
public enum	_LANGUAGETYPE_ 
{ 
	/// <summary>
	/// Languages run from 0 to 8, so nine entries cover them; none (-1) falls outside any such
	/// range.
	/// </summary>
	none = -1,
	en = 0,
	jp = 1,
	kr = 2,
	ru = 3,
	de = 4,
	it = 5,
	es = 6,
    cn = 7,
    fr = 8
};

/// <summary>
/// MASTER_EDIT_ERROR
/// </summary>
internal enum	MASTER_EDIT_ERROR 
{
	/// <summary>
	/// ERROR_NONE is -1 and ERROR_NOCHANGE is 0; ERROR_END (18) is one past the last error code.
	/// </summary>
	ERROR_NONE			= -1,
	ERROR_NOCHANGE		= 0,
	ERROR_WRONGBP		= 1,
	ERROR_WRONGBM		= 2,
	ERROR_WRONGGRADE	= 3,
	ERROR_WRONGCLUBPOINT		= 4,
	ERROR_WRONGNICKNAME		= 5,
	ERROR_WRONGUSERINFO		= 6,
	ERROR_WRONGMATCH_BPANDGRADE	= 7,
	ERROR_WRONGLOGINSTATE		= 8,
	ERROR_MAXGRADE				= 9,
	ERROR_NOTUSER				= 10,
	ERROR_LOGOUTUSER			= 11,	
	ERROR_EMPTYBASICNICKNAME	= 12,
	ERROR_AGAINUSERINFO			= 13,
	ERROR_OUTOFGRADETABLE		= 14,
	ERROR_OVERFLOWBP			= 15,
	ERROR_SAMEVALUE				= 16,
	ERROR_SAMENICKNAME			= 17,
	ERROR_END					= 18
}
// A semicolon after a type declaration is optional in C#, so this line changes nothing.
;

/// <summary>
/// _SERVER_STATE_
/// </summary>
internal enum _SERVER_STATE_ 
{ 
	/// <summary>
	/// States run from 0 (CLOSE) to 5 (SLACK).
	/// </summary>
	SERVER_STATE_CLOSE = 0,
	SERVER_STATE_FULL = 1,
	SERVER_STATE_TIRE = 2,
	SERVER_STATE_NORMAL = 3,
	SERVER_STATE_AGREEABLE = 4,
	SERVER_STATE_SLACK = 5
}
 ;

/// <summary>
/// _ItemType_
/// </summary>
public enum	_ItemType_ 
{ 
  /// <summary>
  /// ITYPE_END (3) equals the number of real item types, 0–2.
  /// </summary>
  ITYPE_NONE		= -1,
  ITYPE_SHOP		= 0,
  ITYPE_DRIVER		= 1,
  ITYPE_CAR			= 2,
  ITYPE_END			= 3
};

/// <summary>
/// ITEM_KIND
/// </summary>
public enum ITEM_KIND
{
	/// <summary>
	/// Each nonzero member is a distinct power of two, so kinds can be OR-ed into a mask and tested
	/// with &amp;; for example IK_HAIR | IK_COLOR is 9, and IK_INVALID (0) is the empty mask.
	/// </summary>
	IK_INVALID		= 0,
	IK_HAIR			= 1,
	IK_DRESS		= 2,
	IK_ACCESSORY	= 4,
	IK_COLOR		= 8,
	IK_DECAL		= 16,
	IK_ITEM			= 32,
	IK_DEFENSE		= 128,
	IK_TUNING		= 256,
	IK_BATTLE		= 512
};

/// <summary>
/// ItemSellType
/// </summary>
public enum ItemSellType
{
	ESellType_GP		= 0,
	ESellType_CASH		= 1,
	ESellType_Package	= 2
};

/// <summary>
/// _LICENSE_
/// </summary>
public enum	_LICENSE_ 
{ 
  /// <summary>
  /// The same 0–2 numbering of EF5, EF3 and EF1 appears in PRORACE_TYPE and in the first three
  /// _Channel_ values.
  /// </summary>
  LICENSE_NONE		= -1,
  LICENSE_EF5		= 0,
  LICENSE_EF3		= 1,
  LICENSE_EF1		= 2
};

/// <summary>
/// _MatchType_
/// </summary>
public enum	_MatchType_
{
	/// <summary>
	/// MATCH_END is 7, yet MATCH_TIMEATTACK is 8, so a loop from 0 up to MATCH_END never reaches
	/// time attack.
	/// </summary>
	MATCH_NONE		= -1,
	MATCH_TEAM		= 0, 
	MATCH_INDIVIDUAL = 1,
	MATCH_COOP		= 2,
	MATCH_CHALLENGE = 3,
	MATCH_CAREER	= 4,
	MATCH_IPHONE_PRORACE = 5,
	MATCH_IPHONE_MATCH = 6,
  MATCH_END		=	7,

	// 다른 이름으로 쓰이는 값
	MATCHTYPE_TEAM			= MATCH_TEAM,
	/// <summary>
	/// These aliases share numbers with MATCH_TEAM or MATCH_COOP; a switch cannot list an alias and
	/// its original as separate cases, and ToString on the shared value may return any of the
	/// names.
	/// </summary>
	MatchType_Team			= MATCH_TEAM,
	MatchType_CombsTeam		= MATCH_COOP,
	/// <summary>
	/// Because this equals MATCH_TEAM (0), a test for MATCH_TEAM is also true for offline single.
	/// </summary>
	MATCH_OFFLINE_SINGLE	= MATCH_TEAM,
	// 타임어택 방은 MATCH_INDIVIDUAL 로 만들어진다 (SceneTimeAttack)
	MATCH_TIMEATTACK		= 8
};

/// <summary>
/// _PlayMode_
/// </summary>
public enum _PlayMode_
{
	/// <summary>
	/// PLAY_NONE through PLAY_PRORACE run 0–6.
	/// </summary>
	PLAY_NONE			= 0,
	PLAY_RUNNING		= 1,
	PLAY_NETWORK		= 2,
	PLAY_CAREER			= 3,
	PLAY_QUICKRACE		= 4,
	PLAY_TIMEATTACK		= 5,
	PLAY_PRORACE		= 6,

	// ClientMain 없이 트랙만 돌리는 단독 실행
	PLAY_PRACTICE			= PLAY_NONE,
	/// <summary>
	/// PRACTICE, TUTORIAL and TUTORIAL_LESSON1 all equal PLAY_NONE (0), so they cannot be told
	/// apart from each other or from PLAY_NONE.
	/// </summary>
	PLAY_TUTORIAL			= PLAY_NONE,
	PLAY_TUTORIAL_LESSON1	= PLAY_NONE
};

/// <summary>
/// PLAY_MODE : _PlayMode_ 의 다른 이름
/// </summary>
public static class PLAY_MODE
{
	/// <summary>
	/// Constants of the enum type give alternate names; STAND_ALONE and GAME_MODE are both 0.
	/// </summary>
	public const _PlayMode_ STAND_ALONE	= _PlayMode_.PLAY_NONE;
	public const _PlayMode_ GAME_MODE	= _PlayMode_.PLAY_NONE;
	public const _PlayMode_ MODE_BACK	= _PlayMode_.PLAY_RUNNING;	// 메뉴로 돌아간 상태
}

/// <summary>
/// EPLAYMODE : _PlayMode_ 의 다른 이름
/// </summary>
public static class EPLAYMODE
{
	/// <summary>
	/// Also 0, the same value as PLAY_MODE.STAND_ALONE.
	/// </summary>
	public const _PlayMode_ EPLAYMODE_STANDALONE	= _PlayMode_.PLAY_NONE;
}

/// <summary>
/// PRORACE_TYPE
/// </summary>
public enum PRORACE_TYPE
{
	PRORACE_EF5		= 0,
	PRORACE_EF3		= 1,
	PRORACE_EF1		= 2,
	/// <summary>
	/// PRORACE_MAX (3) is the count of pro-race tiers.
	/// </summary>
	PRORACE_MAX		= 3
};

/// <summary>
/// _DRIVER_KIND_
/// </summary>
internal enum _DRIVER_KIND_
{
	/// <summary>
	/// Implicitly 0 to 3 in declaration order.
	/// </summary>
	DRIVER_SEED,
	DRIVER_JARNET,
	DRIVER_GORDEN,
	DRIVER_NINA
};

/// <summary>
/// _LoginState_
/// </summary>
internal enum	_LoginState_ 
{ 
	/// <summary>
	/// Three negative states come before LOGINSTATE_LOGIN at 0; LOGINSTATE_END (6) is one past the
	/// last.
	/// </summary>
	LOGINSTATE_NONE			= -3,
	LOGINSTATE_NOTREGISTER			= -2,
	LOGINSTATE_NOTLOGIN				= -1,
	LOGINSTATE_LOGIN			= 0,		// 로그인 OK
	LOGINSTATE_NOT				= 1,		// 로그인 안됨
	LOGINSTATE_BLOCKED			= 2,		// BLOCK
	LOGINSTATE_DELETED			= 3,		// 삭제됨
	LOGINSTATE_WEBLOGIN			= 4,
	LOGINSTATE_CONFIRM			= 5,		// 인증 필요
	LOGINSTATE_END				= 6			// 최대갯수는 Max
};

/// <summary>
/// _CHANNEL_
/// </summary>
public enum _Channel_ 
{ 
  CHANNEL_NONE		= -1,
  CHANNEL_EF5		= 0,
  CHANNEL_EF3		= 1,
  CHANNEL_EF1		= 2,
  CHANNEL_CAREER	= 3,
  CHANNEL_SINGLEPLAY= 4,
  /// <summary>
  /// CHANNEL_NUM (5) counts channels 0–4 and is not itself a channel.
  /// </summary>
  CHANNEL_NUM		= 5
};

public enum _CLUB_
{
    /// <summary>
    /// CLUB_NONE is -1, so the clubs take 0–5 and CLUB_END is 6.
    /// </summary>
    CLUB_NONE = -1,
    CLUB_BLUEMONKEY,
    CLUB_DEADHEAT,
    CLUB_JAGUAR,
    CLUB_LIGHTING,
    CLUB_BACKFIRE,
    CLUB_GHOST,
    CLUB_END
};

/// <summary>
/// _Paytype_
/// </summary>
public enum	_Paytype_ 
{ 
      PAY_NONE		= -1,
	  PAY_GAME		= 0,
	  PAY_CASH		= 1,
	  PAY_EVENT     = 2,
	  PAY_REPARATION= 3
};

/// <summary>
/// _PricePeriod_
/// </summary>
public enum	_PricePeriod_ 
{ 
	/// <summary>
	/// DAY, WEEK and MONTH are 0, 1 and 2; PRICE_END is 3.
	/// </summary>
	PRICE_NONE = -1,
	PRICE_DAY	= 0,
	PRICE_WEEK,
	PRICE_MONTH,
	PRICE_END
};

public enum	_UnitTrackIndex_
{
   /// <summary>
   /// Indices are 1000 apart.
   /// </summary>
   UNITINDEX_TIMEATTACK = 1000,
   UNITINDEX_TEAMEXP   = 2000,
   UNITINDEX_ENTERTEST = 3000
};
/// <summary>
/// _TrackType_
/// </summary>
public enum	_TrackType_ 
{ 
  TRACK_NONE					= -1,
  /// <summary>
  /// Levels 0–23, then debug, test and random tracks at 24–40, then career tracks at 100–101; 41–99
  /// have no names, so counting up to TRACK_END visits unnamed values.
  /// </summary>
  TRACK_LEVEL0					= 0,
  TRACK_LEVEL1					= 1,
  TRACK_LEVEL2					= 2,
  TRACK_LEVEL3					= 3,
  TRACK_LEVEL4					= 4,
  TRACK_LEVEL5					= 5,
  TRACK_LEVEL6					= 6,
  TRACK_LEVEL7					= 7,
  TRACK_LEVEL8					= 8,
  TRACK_LEVEL9					= 9,
  TRACK_LEVEL10					= 10,
  TRACK_LEVEL11					= 11,
  TRACK_LEVEL12					= 12,
  TRACK_LEVEL13					= 13,
  TRACK_LEVEL14					= 14,
  TRACK_LEVEL15					= 15,
  TRACK_LEVEL16					= 16,
  TRACK_LEVEL17					= 17,
  TRACK_LEVEL18					= 18,
  TRACK_LEVEL19					= 19,
  TRACK_LEVEL20					= 20,
  TRACK_LEVEL21					= 21,
  TRACK_LEVEL22					= 22,
  TRACK_LEVEL23					= 23,
  TRACK_DEBUG					= 24,
  TRACK_TEST01					= 25,
  TRACK_TEST02					= 26,
  TRACK_TEST02RE				= 27,
  TRACK_TEST03					= 28,
  TRACK_TEST04					= 29,
  TRACK_TEST04RE				= 30,
  TRACK_TEST03_01				= 31,
  TRACK_TEST03_02				= 32,
  TRACK_TEST03_03				= 33,
  TRACK_TEST05					= 34,
  TRACK_TEST06					= 35,
  TRACK_TEST07					= 36,
  TRACK_TEST07_RE				= 37,
  TRACK_RANDOM                  = 38,
  TRACK_RANDOM_FOWARD           = 39,
  TRACK_RANDOM_REVERSE          = 40,
  TRACK_CAREER0					= 100,
  TRACK_CAREER1					= 101,
  TRACK_END						= 102
 };

/// <summary>
/// TRACK_ITEMCONITION
/// </summary>
internal enum TRACK_ITEMCONITION
{
	ITEMCONITION_NONE			= 0,
	ITEMCONITION_USE			= 1,
	ITEMCONITION_RANDOMSURE		= 2,
	ITEMCONITION_NOTUSE			= 3
};

/// <summary>
/// TRACK_ITEMUSELAP
/// </summary>
internal enum TRACK_ITEMUSELAP
{
	ITEMUSELAP_NONE			= 0,
	ITEMUSELAP_1			= 1,
	ITEMUSELAP_2			= 2,
	/// <summary>
	/// ITEMUSELAP_MAX (3) is one past the last lap value.
	/// </summary>
	ITEMUSELAP_MAX			= 3
};

/// <summary>
/// GameProtocol
/// </summary>
public enum PACKET
{
    /// <summary>
    /// Values are implicit: NONE is 0 and Explosion ends at 11; each start/end or on/off pair is
    /// adjacent.
    /// </summary>
    NONE,				    //none
    StartFullBrake,
    EndFullBrake,
    StartSkid,
    EndSkid,
    TurnOnNormalBooster,
    TurnOffNormalBooster,
    ActivateHyperBooster,
    DeactivateHyperBooster,
    TurnOnHyperBooster,
    TurnOffHyperBooster,
    
    Explosion
};

/// <summary>
/// _GameMode_
/// </summary>
public enum	_GameMode_ 
{ 
	/// <summary>
	/// MODE_NONE is -1, BOOSTER through TUTORIAL take 0–10, and MODE_END is 11; this numbering
	/// differs from eGameMode, which lists team and private variants separately.
	/// </summary>
	MODE_NONE			= -1,
	MODE_BOOSTER		= 0,
	MODE_EXTREAM,
	MODE_TIMELIMIT,
	MODE_TAKECUBE,
	MODE_DANGERZONE,
	MODE_KNOCKDOWN,
	MODE_BURNOUT,
	MODE_THUNDERBOLT,
	MODE_NOTUNE,
	MODE_NEVERBRAKEDOWN,
    MODE_TUTORIAL,
	MODE_END 
};

/// <summary>
/// QUEST_CONDITION
/// </summary>
 internal enum QUEST_CONDITION 
{ 
	QCON_NONE					= -1,
	QCON_MORETHAN				= 0,
	/// <summary>
	/// Implicitly 1.
	/// </summary>
	QCON_LESSTHAN

};

/// <summary>
/// QUEST_RESULT
/// </summary>
 internal enum QUEST_RESULT 
{ 
	QRES_NONE					= -1,
	QRES_COMPLETE				= 0,
	QRES_NEVERCOMPLETE			= 1,
	QRES_NOTCOMPLETE			= 2
};

public enum SKILL_EVENT
{
    /// <summary>
    /// Implicitly 0 (None) through 13 (EndEMP).
    /// </summary>
    None,
	Start,
	Explosion,
	TheLast,
	Loser,
	Slump,
	BumpTo,
	StartNormalBooster,
	EndNormalBooster,
	EndHyperBooster,
	GetEnergyCube,
	GetBlackCube,
	StartEMP,
	EndEMP
};

/// <summary>
/// QUEST
/// </summary>
internal enum QUEST 
{ 
	/// <summary>
	/// QUEST values 0–6 match TIP_LIST values 0–6 by name, so casting QUEST_RANK (6) to TIP_LIST
	/// gives QUEST_TIP_RANK.
	/// </summary>
	QUEST_NONE					= -1,
	QUEST_NPC					= 0,
	QUEST_DIE					= 1,
	QUEST_TIME					= 2,
	QUEST_HYPERBOOSTER			= 3,
	QUEST_NORMALBOOSTER			= 4,
	QUEST_PERFECTSTART			= 5,
	QUEST_RANK					= 6,
	QUEST_END					= 7
};

/// <summary>
/// QUEST_STATE
/// </summary>
 internal enum QUEST_STATE 
{ 
	QUESTSTATE_UNLIMIT			= -1,
	QUESTSTATE_CLEAR			= 0,
	/// <summary>
	/// Implicitly 1; UNLIMIT sits below CLEAR at -1.
	/// </summary>
	QUESTSTATE_PLAY	
};

/// <summary>
/// TIP_LIST
/// </summary>
 internal enum TIP_LIST 
{ 	
	QUEST_TIP_NONE				= -1,
	QUEST_TIP_NPC				= 0,
	QUEST_TIP_DIE				= 1,
	QUEST_TIP_TIME				= 2,
	QUEST_TIP_HYPERBOOSTER		= 3,
	QUEST_TIP_NORMALBOOSTER		= 4,
	QUEST_TIP_PERFECTSTART		= 5,
	QUEST_TIP_RANK				= 6,
	/// <summary>
	/// START, COMPLETE and FAILED (7–9) have no QUEST counterpart; QUEST_END is 7.
	/// </summary>
	QUEST_TIP_START				= 7,
	QUEST_TIP_COMPLETE			= 8,
	QUEST_TIP_FAILED			= 9,
	QUEST_TIP_END				= 10
}; 

/// <summary>
/// QUEST_TYPE
/// </summary>
public enum QUEST_TYPE 
{ 	
	CTYPE_NONE				= -1,
	CTYPE_TUTORIAL			= 0,
	CTYPE_GENERAL,
	CTYPE_BURST,
	/// <summary>
	/// CTYPE_END is 3.
	/// </summary>
	CTYPE_END
}; 

public enum _TEAM_
{
	TEAM_NONE			= -1,
	TEAM_BLUE			= 0,
	TEAM_RED,
	/// <summary>
	/// TEAM_END (2) equals the team count, BLUE 0 and RED 1.
	/// </summary>
	TEAM_END			= 2
};

public enum USER_STATE
{
	STATE_NONE			= -1,
	/// <summary>
	/// PLAY to KNOCKDOWN_OUT take 1–4 implicitly.
	/// </summary>
	STATE_LOADING			= 0,
	STATE_PLAY,
	STATE_GOAL,
	STATE_QUIT,
	STATE_KNOCKDOWN_OUT
};


/// <summary>
/// REPARATION_TYPE
/// </summary>
internal enum	REPARATION_TYPE 
{ 
	REPARATION_NONE			= -1,
	REPARATION_BP			= 0,
	REPARATION_BM,
	REPARATION_ITEM,
	REPARATION_ENTERCLUBTEST,
	REPARATION_SKILL,
	/// <summary>
	/// REPARATION_END is 5, after BP through SKILL at 0–4.
	/// </summary>
	REPARATION_END
};

/// <summary>
/// TIMEATTACK_DATA
/// </summary>
internal enum TIMEATTACK_DATA 
{ 
	TIMEATTACK_BEFORE			= 0,
	TIMEATTACK_CURRENT,
	/// <summary>
	/// TIMEATTACK_MAX (2) counts the BEFORE and CURRENT slots.
	/// </summary>
	TIMEATTACK_MAX
};

/// <summary>
/// USERINFO_KIND
/// </summary>
internal enum USERINFO_KIND 
{ 
	USERINFOKIND_NONE			= -1,
	USERINFOKIND_BACKUP			= 0,
	USERINFOKIND_CURRENT,
	USERINFOKIND_TEMP,
	/// <summary>
	/// USERINFOKIND_END is 3.
	/// </summary>
	USERINFOKIND_END,
}; 

/// <summary>
/// TIMEATTACK_RESULT
/// </summary>
internal enum TIMEATTACK_RESULT 
{ 
	TIMEATTACK_RESULT_NONE		= 0,
	/// <summary>
	/// RANK1 to RANK3 are 1–3 and ME is 4.
	/// </summary>
	TIMEATTACK_RESULT_RANK1,
	TIMEATTACK_RESULT_RANK2,
	TIMEATTACK_RESULT_RANK3,
	TIMEATTACK_RESULT_ME
}; 

/// <summary>
/// VIEW_TYPE
/// </summary>
public enum VIEW_TYPE 
{ 
	THIRDPERSON_VIEW		= 0,
	BUMPER_VIEW,
	MOUSE_VIEW
}; 

/// <summary>
/// TWOTONMENU
/// </summary>
public enum TWOTONMENU 
{ 
	BODY		= 0,
	PART
}; 

/// <summary>
/// TIMERECORD
/// </summary>
public enum TIMERECORD 
{ 
	TIMERECORD_CAR		= 0,
	TIMERECORD_TRACK,
}; 

/// <summary>
/// THREE_STATE
/// </summary>
public enum THREE_STATE 
{ 
	/// <summary>
	/// TS_NONE is 0 and so is the default, meaning an unset value reads as neither true nor false.
	/// </summary>
	TS_NONE		= 0,
	TS_TRUE,
	TS_FALSE
};


public enum Race_RewordNum
{
	Race_Type_None  =-1,
	/// <summary>
	/// These names repeat PRORACE_TYPE names but belong to a separate type; the MATCHPLAY suffix
	/// falls as the value rises: MATCHPLAY_4 is 3 and MATCHPLAY_1 is 6.
	/// </summary>
	PRORACE_EF5		= 0,
	PRORACE_EF3,
	PRORACE_EF1,

	MATCHPLAY_4,
	MATCHPLAY_3,
	MATCHPLAY_2,
	MATCHPLAY_1
};

public enum NormalBoosterState
{
    None = 0,
    /// <summary>
    /// Idle, HeatUp and DelayHeatUp are 1, 2 and 3.
    /// </summary>
    Idle, HeatUp, DelayHeatUp,
}

public enum SLOT_STATE
{
    SLOT_OPEN,
    SLOT_CLOSE,
}

public enum LocalServerStep
{
    /// <summary>
    /// Steps are numbered 0–2 in declaration order.
    /// </summary>
    LocalServer_CreateNetObj,
    LocalServer_InformGameServer,
    LocalServer_Finished
}

public enum LoadProcess
{
    /// <summary>
    /// Stages take 0–4 in the order listed.
    /// </summary>
    None,
    LoadLevel,
    LoadCar,
    InitGame,
    LoadDone
}

public enum ItemType
{
    /// <summary>
    /// A separate type from _ItemType_.
    /// </summary>
    None,
    GreenCube,
    IceCube,
    TakeCube,
    BlackCube,
    Shield,
    MagneticField
}


/// <summary>
/// A parameterless void callback type.
/// </summary>
public delegate void delUpdate();

public enum MSG_STATE
{
    MSG_STATE_SEND_NOTE,		//	쪽지 보내기
    MSG_STATE_SEND_MANTOMAN,	//	1:1 채팅 하기	
    MSG_STATE_NOTE_BUSY,		//	사용 불가능한 유저
    MSG_STATE_NOTE_FAILED,		//	기타 요인으로 실패
    MSG_STATE_MANTOMAN_BUSY,	//	사용 불가능한 유저
    MSG_STATE_MANTOMAN_FAILED,	//	기타 요인으로 실패
    MSG_STATE_INVITE_BUSY,		//	사용 불가능한 유저
    MSG_STATE_INVITE_FAILED,	//	기타 요인으로 실패
    MSG_STATE_NO_USER,			//	그런 유저 없음
    MSG_STATE_NOTENOUGH_GRADE,	//	레벨이 부족
    MSG_AUTO_TEST_SEND_MSG,
    MSG_AUTO_TEST_RECV_OK_MSG
};

/// <summary>
/// Callback type taking a one-byte type code, the payload bytes and a packet-order value, and
/// returning a bool.
/// </summary>
public delegate bool delReceiveProcess(System.Byte btType, System.Byte[] bData, EPacketOrder PacketOrder);


[AddComponentMenu("GUIscripts/Common/MessageBox")]
public enum MESSAGEBOX_TYPE
{
    /// <summary>
    /// MB_NONE is -1; the box kinds are 0–3.
    /// </summary>
    MB_NONE = -1,
    MB_ONE = 0,
    MB_TWO = 1,
    MB_TIME = 2,
    MB_WAIT = 3
}

/// <summary>
/// Value type holding one slot state; since ERSS_OPEN is 0, a new RoomSlot or a fresh array element
/// starts open.
/// </summary>
public struct RoomSlot
{
    public enum ERoomSlotState
    {
        ERSS_OPEN,
        ERSS_CLOSE,
        ERSS_USER_IN,
    }
    public ERoomSlotState eState;
}


public enum eCareerPrizeType
{
    /// <summary>
    /// Prize_None is 0, followed by GOLD, SILVER and Copper at 1–3.
    /// </summary>
    Prize_None,
    Prize_GOLD,
    Prize_SILVER,
    Prize_Copper,
}

public enum eLimitType
{
    LimitType_None,
    LimitType_PackageItem,
}

public enum eClearType
{
    /// <summary>
    /// Clear conditions are numbered explicitly 0–8.
    /// </summary>
    ClearType_TimeLimit = 0,
    ClearType_UserTeamWin = 1,
    ClearType_GoalIN = 2,
    ClearType_PrivateOrder = 3,
    ClearType_OneVSOneWin = 4,
    ClearType_CollectCube = 5,
    ClearType_NoCollision = 6,
    ClearType_LastSurvival = 7,
    ClearType_NoBlackCube = 8,
}
public enum eGameMode
{
    /// <summary>
    /// Explicit values 0–15; GameMode_Tutorial is 15 here but MODE_TUTORIAL is 10 in _GameMode_.
    /// </summary>
    GameMode_BoosterTeam = 0,
    GameMode_BoosterPrivate = 1,
    GameMode_Extream_Team = 2,
    GameMode_Extream_Private = 3,
    GameMode_TimeLimit = 4,
    GameMode_KnockDown = 5,
    GameMode_TakeCube = 6,
    GameMode_BurnOutPrivate = 7,
    GameMode_BurnOutTeam = 8,
    GameMode_DangerZone = 9,
    GameMode_SunderBolt_Private = 10,
    GameMode_SunderBolt_Team = 11,
    GameMode_NonTunning_Private = 12,
    GameMode_NonTunning_Team = 13,
    GameMode_NeverBrakeDown = 14,
    GameMode_Tutorial = 15,
}

[AddComponentMenu("Toturial")]
public enum TutorialStep
{
	/// <summary>
	/// Numbering starts at 0, so TutorialStep_N has value N-1; for example TutorialStep_12 is 11.
	/// </summary>
	TutorialStep_1,
	TutorialStep_2,
	TutorialStep_3,
	TutorialStep_4,
	TutorialStep_5,
	TutorialStep_6,
	TutorialStep_7,
	TutorialStep_8,
	TutorialStep_9,
	TutorialStep_10,
	TutorialStep_11,
	TutorialStep_12,
};

public enum eTreeAttribute
{
    TreeAttri_Normal,
    TreeAttri_Special,
}

public enum TrackUseRight
{
    /// <summary>
    /// 0 means every user may use the track.
    /// </summary>
    UseRight_AllUser = 0,
    UseRight_PremiumPackge_1 = 1,
}

public enum TauntMsg
{
    /// <summary>
    /// TAUNTMSG_NONE is 0; the taunts run 1–9.
    /// </summary>
    TAUNTMSG_NONE = 0,
    TAUNTMSG_TOP = 1,
    TAUNTMSG_FIRST = 2,
    TAUNTMSG_HYPER = 3,
    TAUNTMSG_CRASH = 4,
    TAUNTMSG_ATTACK = 5,
    TAUNTMSG_ATTACKED = 6,
    TAUNTMSG_DEFENCE = 7,
    TAUNTMSG_HELP = 8,
    TAUNTMSG_FAIL = 9,    
}	
