/*
 * Keeps a fixed set of race slots as static shared state, each index pairing a car look
 * (BoUserCarVisualInfo) with a visual entity (BoVisualEntity). Initialize must run first: it
 * allocates both arrays, disables every look slot and caches the local nickname. RegisterEntity
 * and RegisterPlayer fill a slot by copying the given look, enabling it and having the entity
 * build the car. DeleteVisualEntity and ResetInfo mark slots blank again. Lookups by index, Car or
 * DummyCar return null when nothing matches, and a slot counts as occupied only while its look is
 * not blank.
 */
using UnityEngine;

public class BoVisualEntityManager
{
	/// <summary>
	/// Sets the length of both arrays; index i in one array always belongs with index i in the
	/// other.
	/// </summary>
	private static int s_iMaxUser = 4;
	private static bool s_bIsOK;
	private static int s_iCurrentUserCount;
	/// <summary>
	/// -1 means no player registered yet; only RegisterEntity with CT_PLAYERCAR changes it, and
	/// nothing here resets it.
	/// </summary>
	private static int s_iPlayerIndex = -1;
	private static string s_strPlayerNickName = string.Empty;
	private static BoUserCarVisualInfo[] s_pVisualInfoArray = null;
	private static BoVisualEntity[] s_pVisualEntityArray = null;

	public static void Initialize()
	{
		// After the first successful call this returns at once, so the nickname is read only on
		// that first call.
		if(s_bIsOK == true) return;

		if( s_pVisualEntityArray == null ) { s_pVisualEntityArray = new BoVisualEntity[s_iMaxUser]; for( int i = 0; i < s_iMaxUser; i++ ) { s_pVisualEntityArray[i] = new BoVisualEntity(); } }
		// Every look slot starts disabled, so GetCurrentEntityCount returns 0 until something is
		// registered.
		if( s_pVisualInfoArray == null ) { s_pVisualInfoArray = new BoUserCarVisualInfo[s_iMaxUser]; for( int i = 0; i < s_iMaxUser; i++ ) { s_pVisualInfoArray[i] = new BoUserCarVisualInfo(); s_pVisualInfoArray[i].Disable(); } }

		if(DataMng.m_UserInfo != null)
		{
			if( DataMng.m_UserInfo.sNickname is byte[] )
				s_strPlayerNickName = NetMng.GetByteToString( DataMng.m_UserInfo.sNickname );
		}
		 
		s_bIsOK = true;
	}

	public static void ResetInfo()
	{
		// Only the looks are blanked; entities, their cars and s_iCurrentUserCount stay as they
		// are.
		for( int i = 0; i < s_pVisualInfoArray.Length; i++ )
		{
			s_pVisualInfoArray[i].Disable();
		}
	}

	public static int GetCurrentEntityCount()
	{
		int iCurrentCount = 0;
		// Counts from the blank flags, not from s_iCurrentUserCount; with slots 0 and 2 registered
		// the result is 2.
		for( int i = 0; i < s_pVisualInfoArray.Length; i++ )
		{
			if( !s_pVisualInfoArray[i].IsBlank() )
			{
				iCurrentCount++;
			}
		}
		return iCurrentCount;
	}

	//CreateEntity
	public static BoVisualEntity CreateEntity( int iArrayIndex )
	{
		// The only accessor here that range-checks its index: with four slots, 4 or -1 logs an
		// error and returns null.
		if( iArrayIndex < 0 || iArrayIndex >= s_iMaxUser )
		{
			Debug.LogError("Invalid index...calling Alex!!");
			return null;
		}

		if( s_pVisualEntityArray[iArrayIndex] == null )
			s_pVisualEntityArray[iArrayIndex] = new BoVisualEntity();

		return s_pVisualEntityArray[iArrayIndex];
	}

	//Get Entity
	public static BoVisualEntity GetVisualEntity( int iArrayIndex )
	{
		if( s_pVisualInfoArray == null ) return null;
		// Initialize creates an entity for every slot, so the blank flag is what hides unused
		// ones. The index is not range-checked and must be 0 to 3.
		if( s_pVisualInfoArray[iArrayIndex].IsBlank() == true ) return null;		
		if( s_pVisualEntityArray[iArrayIndex] == null ) return null;

		return s_pVisualEntityArray[iArrayIndex];
	}

	// Get Entity by DummyCar
	public static BoVisualEntity GetVisualEntity( DummyCar d )
	{
		if(s_pVisualEntityArray == null)
		{
			return null;
		}

		for(int i=0; i<s_pVisualEntityArray.Length; ++i)
		{
			if(s_pVisualEntityArray[i] == null)
				continue;
			
			if(s_pVisualEntityArray[i].GetBODummyCarComponent() == null)
				continue;
			
			object dummy = s_pVisualEntityArray[i].GetBODummyCarComponent();
			if( dummy != null )
			{
				// Equals is called on d, so d must not be null.
				if(d.Equals(dummy))
					return s_pVisualEntityArray[i];
			}
		}

		return null;
	}

	//Get Car Visual Info
	public static BoUserCarVisualInfo GetCarVisualInfo( int iArrayIndex )
	{
		return s_pVisualInfoArray[iArrayIndex];
	}

	//Get MaxUser Count
	public static int GetMaxUserCount()
	{
		return s_iMaxUser;
	}

	public static string GetPlayerNickName()
	{
		return s_strPlayerNickName;
	}

	//Is Blank
	public static bool IsBlank( int iArrayIndex )
	{
		return s_pVisualInfoArray[iArrayIndex].IsBlank();
	}

	//Is Valid
	public static bool IsValid( int iArrayIndex )
	{
		// Same test as GetVisualEntity(int) without the entity null check; also expects an index
		// from 0 to 3.
		if( s_pVisualInfoArray == null ) return false;
		if( s_pVisualInfoArray[iArrayIndex].IsBlank() == true ) return false;		

		return true;
	}

	public static string GetPlayerEntityGoName()
	{
		string result = string.Empty;
		BoVisualEntity player = GetPlayerVisualEntity();
		
		if( player == null )
			return result;

		// GetPlayerVisualEntity ignores the blank flag, so a deleted player slot still yields its
		// entity here.
		result = player.GetCarGameObject().name;		
		return result;
	}

	public static string GetOtherVisualEntityGoName( int iArrayIndex )
	{
		string result = string.Empty;
		BoVisualEntity entity = GetVisualEntity(iArrayIndex);

		if( entity == null )
			return result;

		result = entity.GetCarGameObject().name;
		return result;
	}

	public static string GetCarTypeName( int iArrayIndex )
	{
		// No null or blank check, so the slot must already hold a car made by RegisterEntity.
		BoUserCar car = s_pVisualEntityArray[iArrayIndex].GetUserCar();
		EnumCarGameObjectType carType = car.GetUserCarType();
		string result = BoResourceManager.GetCarName(carType);

		return result;
	}

	//Register Player
	public static BoVisualEntity RegisterPlayer( ref string strNameRef, int iPositionIndex, ref BoUserCarVisualInfo pCarVisualInfoRef, bool bUseLOD )
	{
		RegisterEntity( CAR_TYPE.CT_PLAYERCAR, ref strNameRef, iPositionIndex, ref pCarVisualInfoRef, bUseLOD );
		return s_pVisualEntityArray[iPositionIndex];
	}

	//Register Entity
	public static BoVisualEntity RegisterEntity( CAR_TYPE eSetCarType, ref string strNameRef, int iPositionIndex, ref BoUserCarVisualInfo pCarVisualInfoRef,  bool bUseLOD )
	{
		// A later player registration moves the player index to its own slot.
		if( eSetCarType == CAR_TYPE.CT_PLAYERCAR )
			s_iPlayerIndex = iPositionIndex;

		Debug.Log("RegisterEntity..."+strNameRef);
		BoUserCarVisualInfo pCarVisualInfo = GetUserCarVisualInfo(iPositionIndex);

		pCarVisualInfo = s_pVisualInfoArray[iPositionIndex];
		// The slot's stored look takes the caller's values and is enabled. This stored look is the
		// one edited below and passed to CreateUserCar.
		pCarVisualInfo.Copy(ref pCarVisualInfoRef);
		pCarVisualInfo.Enable();

		// In stand-alone play or the game scene, the player's maintenance and costume part indices
		// are zeroed before the car is built, so the car is created with those parts set to 0.
		if( ClientMain.PLAYMODE == PLAY_MODE.STAND_ALONE || ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game )
		{
			// player 
			if( s_iPlayerIndex == iPositionIndex )
			{
				// 정비 부품 
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_ENGINE] = (uint)0;				
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_ENGCOVER] = (uint)0;					
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_GUARD_BAR] = (uint)0;				

				// 코스튬
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_COSTUME_OUTTER] = (uint)0;					
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_COSTUME_INNER] = (uint)0;			
				pCarVisualInfo.m_uPartsIndexArray[(int)EBODY_PARTS_TYPE.EBODY_PARTS_NUMBERING_FONT] = (uint)0;		
			}
		}
	
		// Re-registering an occupied slot first clears what its entity held before.
		if( s_pVisualEntityArray[iPositionIndex].IsValid() )
			s_pVisualEntityArray[iPositionIndex].DeleteAll();

		BoUserCar newUserCar = s_pVisualEntityArray[iPositionIndex].CreateUserCar( eSetCarType, ref strNameRef, ref pCarVisualInfo, iPositionIndex, bUseLOD );

		// Incremented on every registration, including a repeat on the same slot.
		s_iCurrentUserCount++;

		s_pVisualEntityArray[iPositionIndex].TurnOffNormalBooster();

		return s_pVisualEntityArray[iPositionIndex];
	}

	//DeleteVisualEntity
	public static void DeleteVisualEntity( int iArrayIndex )
	{
		// Once the look is disabled, GetVisualEntity(int) and IsValid treat the slot as empty.
		s_pVisualInfoArray[iArrayIndex].Disable();
		s_pVisualEntityArray[iArrayIndex].DeleteAll();
		s_iCurrentUserCount--;
	}

	//LinkHierarchy
	public static void LinkHierarchy( BoVisualEntity pEntityPtr, GameObject pGoPtr )
	{
		pEntityPtr.LinkHierarchy( pGoPtr );
	}

	//LinkHierarchy Car
	public static void LinkHierarchyCar( int iArrayIndex, GameObject pParentGoPtr )
	{
		BoVisualEntity pEntity = s_pVisualEntityArray[iArrayIndex];
		LinkHierarchy( pEntity, pParentGoPtr );
	}

	//Get Player
	public static BoVisualEntity GetPlayerVisualEntity()
	{	if( s_pVisualEntityArray == null ) return null;
		if( s_pVisualEntityArray.Length == 0 ) return null;
		if( s_iPlayerIndex < 0 ) return null;

		return s_pVisualEntityArray[s_iPlayerIndex];
	}

	public static BoUserCarVisualInfo GetUserCarVisualInfo( int iPositionIndex )
	{
		return s_pVisualInfoArray[iPositionIndex];
	}

	public static BoVisualEntity GetVisualEntity( Car pCarPtr )
	{
		BoVisualEntity pFindEntityPtr = null;
		// Blank slots and entities without a BOCar are skipped. The first slot whose BOCar name
		// equals the car's game object name wins.
		for( int i = 0; i < GetMaxUserCount(); i++ )
		{
			BoVisualEntity pEntityPtr = GetVisualEntity( i );
			if( pEntityPtr == null )
				continue;

			BOCar pBOCarPtr = pEntityPtr.GetUserCar().BOCar;
			
			if( pBOCarPtr == null )
				continue;

			if( pBOCarPtr.name.CompareTo( pCarPtr.gameObject.name ) != 0 )
				continue;

			return pEntityPtr;
		}
		return pFindEntityPtr;
	}

	public static int GetVisualEntitySlotIndex(Car pCarPtr)
	{
		BoVisualEntity pEntityData = GetVisualEntity(pCarPtr);
		// -1 when no slot matches the car.
		if(pEntityData == null) return -1;	// not find

		return pEntityData.GetSlotIndex();
	}
};
