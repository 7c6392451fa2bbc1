/*
 * Keeps a fixed set of player car slots as two parallel static lists, one holding each slot's part
 * and type data and one holding the scene object that shows it, so a slot index picks the same car
 * in both. Initialize fills the slots once and must run before any other call. ChangeParts edits a
 * slot's data and its scene object together, while other edits only touch data until
 * CommitVisualEntityGameObject rebuilds the scene object from it. In CheckAlreadyAppliedParts and
 * ChangeParts a slot index of -1 means the currently selected car.
 */
using System.Collections;
using UnityEngine;


public class BoPlayerCarList
{
    /// <summary>
    /// Number of slots Initialize creates, and the starting capacity of both lists.
    /// </summary>
    static int s_iMaxVisibleCarCount = 3;
    /// <summary>
    /// Stays -1 until SetCurrentSelectedCarIndex is called, so methods that resolve -1 to it need a
    /// selection first.
    /// </summary>
    static int s_iCurrentSelectedCarIndex = -1;
    /// <summary>
    /// Guards Initialize so repeated calls do not append extra slots.
    /// </summary>
    static bool s_bIsOK = false;	
    /// <summary>
    /// Element i of this list and of s_pVisualEntityArrayList describe the same car; SwapEntity
    /// moves both together.
    /// </summary>
    static ArrayList s_pInfoArrayList = new ArrayList(s_iMaxVisibleCarCount);
    static ArrayList s_pVisualEntityArrayList = new ArrayList(s_iMaxVisibleCarCount);

    public static void Initialize()
    {
        if (s_bIsOK)
        {
            return;
        }
        for (int i = 0; i < s_iMaxVisibleCarCount; ++i)
        {
            BoUserCarVisualInfo info = new BoUserCarVisualInfo();
            BoVisualEntity visualEntity = new BoVisualEntity();

            s_pInfoArrayList.Add(info);
            s_pVisualEntityArrayList.Add(visualEntity);
        }
        s_bIsOK = true;
    }

    /// <summary>
    /// check not set already item. 
    /// 
    /// </summary>
    /// <param name="iVisibleCarIndex">user car visible array index. 0, 1, 2</param>
    /// <param name="uItemIndex">item index</param>
    /// <param name="strFileName">output</param>
    /// <returns>is already applied item or not </returns>
    public static bool CheckAlreadyAppliedParts(int iVisibleCarIndex, uint uItemIndex, ref string strFileName)
    {
        if(iVisibleCarIndex == -1)
        {
            iVisibleCarIndex = s_iCurrentSelectedCarIndex;
        }

		// Loading the part's bundle is how its type is found; if loading fails the part counts as
		// not applied.
		BoVisualPartsAssetBundle pPartsAssetBundle = BoResourceManager.LoadParts(uItemIndex, ref strFileName);
		if (pPartsAssetBundle == null)
		{
			Debug.LogError("Failed file load...calling Alex!!!" + strFileName);
			return false;
		}
		
		BoUserCarVisualInfo pUserCarInfoRef = BoPlayerCarList.GetPlayerCarVisualInfo(iVisibleCarIndex);

        EnumCarPartsType eChangedCarPartsType = pPartsAssetBundle.m_ePartsType;
        uint uBeforeIndex = pUserCarInfoRef.GetPartsIndex(eChangedCarPartsType);

        // For example, a FRONT part with index 12 returns true only if the slot's FRONT entry is
        // also 12.
        if(pPartsAssetBundle.m_uPartsIndex == uBeforeIndex)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Is need set parts ( 7 ( default ) - 2( wing ) )
    /// </summary>
    /// <returns>If item is set alreay return false else return true</returns>
    public static bool IsNeedChangeParts(uint uItemID)
    {
        // This check always uses slot 0 and works from the item's name rather than its bundle: the
        // item ID is mapped to an item index, the name is classified into a part type, and the
        // index is compared with that type's entry.
        ushort uItemIndex = DataMng.GetItemMng().FindItemIndex(uItemID);
        string strTemp = DataMng.GetItemMng().GetItemName(uItemIndex);

        EnumCarPartsType eChangedCarPartsType = BoResourceManager.ClassifyParts(ref strTemp);

        GS_ST.EfCarInfo visibleInfo = DataMng.GetItemMng().GetSelectedCarInfo();
        BoUserCarVisualInfo pUserCarInfo = BoPlayerCarList.GetPlayerCarVisualInfo(0);

        if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT)
        {
            if(uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_FRONT])
            {
                return false;
            }
        }
        else if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_BACK)
        {
            if (uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_BACK])
            {
                return false;
            }
        }
        else if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL
            || eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL
            || eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL
            || eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL )
        {
            // All four wheel positions hold the same part, so only the front-left entry is
            // compared.
            if (uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL])
            {
                return false;
            }
        }
        else if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_SIDE)
        {
            if (uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_SIDE])
            {
                return false;
            }
        }
        else if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING
            || eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT
            || eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT )
        {
            // Both the centre wing and the left wing entry, which ChangeParts mirrors to the
            // right, count as already fitted.
            if (uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_WING] 
                || uItemIndex == pUserCarInfo.m_uPartsIndexArray[(int)EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT])
            {
                return false;
            }
        }
        else
        {
            Debug.Log("Error");
        }

        // Types that match no branch also fall through to here, so they count as needing a change.
        return true;
    }
    /// <summary>
    /// change parts user car visual info and visual entity runtime.
    /// </summary>
    public static bool ChangeParts(int iVisibleCarIndex, ushort nItemIndex, ref string strFileName)
    {
        if(iVisibleCarIndex == -1)
        {
            iVisibleCarIndex = s_iCurrentSelectedCarIndex;
        }

        var visualEntity = GetVisualEntity(iVisibleCarIndex);
		
		BoVisualPartsAssetBundle pPartsAssetBundle = null;
        uint  uPartsIndex = nItemIndex;
		// The bundle supplies the part type; the item index itself becomes the part index.
		pPartsAssetBundle = BoResourceManager.LoadParts(uPartsIndex, ref strFileName);

		if (pPartsAssetBundle == null)
		{
			Debug.LogError("Failed file load...calling Alex!!!" + strFileName);
			return false;
		}
		
		BoUserCarVisualInfo pUserCarInfoRef = BoPlayerCarList.GetPlayerCarVisualInfo(iVisibleCarIndex);

        EnumCarPartsType eChangedCarPartsType = EnumCarPartsType.CAR_PARTS_TYPE_NONE;
        uint uBeforeIndex = 0;

        eChangedCarPartsType = pPartsAssetBundle.m_ePartsType;
        uBeforeIndex = pUserCarInfoRef.GetPartsIndex(eChangedCarPartsType);

		// Passed by reference to every ChangeParts call so new parts take the slot's colour.
		Color pColor = pUserCarInfoRef.m_colParts;

        Debug.Log("OldIndex : " + uBeforeIndex );
        Debug.Log("NextIndex : " + uPartsIndex);

        // Choosing a part that is already fitted removes it: its entry becomes 0 and the scene
        // part is deleted.
        if (uPartsIndex == uBeforeIndex)
        {
            visualEntity.DeleteParts(eChangedCarPartsType);
            pUserCarInfoRef.SetPartsIndex(eChangedCarPartsType, 0);

            // The four wheels are refitted with the default wheel for the entity's car type
            // instead of being left empty.
            if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL)
            {
                uint uDefaultWheelIndex = BoResourceManager.GetDefaultWheelIndex(visualEntity.GetCarGoType());
                pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL, uDefaultWheelIndex);
                visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL, uDefaultWheelIndex, ref pColor);

                pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL, uDefaultWheelIndex);
                visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL, uDefaultWheelIndex, ref pColor);

                pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL, uDefaultWheelIndex);
                visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL, uDefaultWheelIndex, ref pColor);

                pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL, uDefaultWheelIndex);
                visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL, uDefaultWheelIndex, ref pColor);

            }
            else if( eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT )
            {
                // Left and right wings are a pair, so removing the left one clears the right as
                // well.
                pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, 0);
                visualEntity.DeleteParts(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT);
            }
            else if (eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING)
            {
                
            }
            return true;
        }

        // Data entry and scene part are updated in the same step, so no commit is needed
        // afterwards.
        pUserCarInfoRef.SetPartsIndex(eChangedCarPartsType, uPartsIndex);
        visualEntity.ChangeParts(pPartsAssetBundle.m_ePartsType, uPartsIndex, ref pColor);

        // A front-left wheel is copied to the other three positions, e.g. index 30 ends up in all
        // four wheel entries.
        if (eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL)
        {
            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL, uPartsIndex);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL, uPartsIndex, ref pColor);

            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL, uPartsIndex);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL, uPartsIndex, ref pColor);

            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL, uPartsIndex);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL, uPartsIndex, ref pColor);
        }
        else if(eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT)
        {
            // Side wings and centre wing exclude each other: fitting the left wing copies it to
            // the right and clears the centre, while fitting the centre below clears both sides.
            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, uPartsIndex);
            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING, 0);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_WING, 0, ref pColor);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, uPartsIndex, ref pColor);
        }
        else if (eChangedCarPartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING)
        {
            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT, 0);
            pUserCarInfoRef.SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, 0);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT, 0, ref pColor);
            visualEntity.ChangeParts(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, 0, ref pColor);
        }

        return true;
    }

    public static int GetPlayerCarMaxCount()
    {
        return s_pInfoArrayList.Count;
    }

    /// <summary>
    /// Throws for an index outside 0 to slot count minus one, including -1.
    /// </summary>
    public static BoUserCarVisualInfo GetPlayerCarVisualInfo(int iIndex)
    {
        return s_pInfoArrayList[iIndex] as BoUserCarVisualInfo;
    }

    /// <summary>
    /// get user selected car ( viewing user car. ) index
    /// 
    /// 0(car parts selected), 1(part parts selected), 2(bodywork selected),  ... -1 (otherwise)
    /// </summary>
    public static int GetCurrentSelectedCarIndex()
    {
        return s_iCurrentSelectedCarIndex;
    }
    public static void SetCurrentSelectedCarIndex(int iArrayIndex)
    {
        s_iCurrentSelectedCarIndex = iArrayIndex;
    }

    public static BoVisualEntity GetVisualEntity(int iArrayIndex)
    {
        return s_pVisualEntityArrayList[iArrayIndex] as BoVisualEntity;
    }
    
    /// <summary>
    /// Copies the given data into the existing slot object rather than replacing it, then disables
    /// the slot for CAR_GO_TYPE_NONE and enables it for any other car type.
    /// </summary>
    public static void SetPlayerCarVisualInfo(int iPositionIndex, ref BoUserCarVisualInfo pInfoRef)
    {
        BoUserCarVisualInfo pInfo = s_pInfoArrayList[iPositionIndex] as BoUserCarVisualInfo;
        pInfo.Copy(ref pInfoRef);

        if (pInfo.m_eCarType == EnumCarGameObjectType.CAR_GO_TYPE_NONE)
        {
            pInfo.Disable();
        }
        else
        {
            pInfo.Enable();
        }
    }

    /// <summary>
    /// Clears all part indexes; commits to the visual entity when bAutoCommit is set.
    /// </summary>
    /// <param name="iVisibleIndex"></param>
    public static void ResetAllItem(int iVisibleIndex, bool bAutoCommit)
    {
        Debug.Log("ResetAllItem");
        // Only the part indexes are cleared and the car type is kept; the scene object changes
        // only when bAutoCommit is set.
        BoUserCarVisualInfo pInfoRef =  s_pInfoArrayList[iVisibleIndex] as BoUserCarVisualInfo;
        BoVisualEntity pVisualEntity = s_pVisualEntityArrayList[iVisibleIndex] as BoVisualEntity;
        
        for(int i=0;i<pInfoRef.m_uPartsIndexArray.Length;i++)
        {
            pInfoRef.m_uPartsIndexArray[i] = 0;
        }

        if(bAutoCommit)
        {
            CommitVisualEntityGameObject(iVisibleIndex);
        }
    }

    /// <summary>
    /// Swaps both lists at the same positions so each data object stays paired with its scene
    /// object.
    /// </summary>
    public static void SwapEntity(int iSrcIndex, int iDestIndex)
    {
        BoUserCarVisualInfo pDestInfoRef = s_pInfoArrayList[iDestIndex] as BoUserCarVisualInfo;
        BoVisualEntity pDestVisualEntity = s_pVisualEntityArrayList[iDestIndex] as BoVisualEntity;

        s_pInfoArrayList[iDestIndex] = s_pInfoArrayList[iSrcIndex];
        s_pVisualEntityArrayList[iDestIndex] = s_pVisualEntityArrayList[iSrcIndex];

        s_pInfoArrayList[iSrcIndex] = pDestInfoRef;
        s_pVisualEntityArrayList[iSrcIndex] = pDestVisualEntity;
    }

    /// <summary>
    /// commit BoUserCarVisualInfo to VisuaEntity runtime.
    /// </summary>
    public static void CommitVisualEntityGameObject(int iIndex)
    {
        Debug.Log("CommitVisualEntity");
        BoUserCarVisualInfo pInfoRef = s_pInfoArrayList[iIndex] as BoUserCarVisualInfo;
        BoVisualEntity pVisualEntity = s_pVisualEntityArrayList[iIndex] as BoVisualEntity;

        // If IsBlank reports the slot empty, its scene object is cleared; otherwise the car is
        // rebuilt from the slot's data under a name built from the user's UID.
        if (pInfoRef.IsBlank())
        {
            pVisualEntity.DeleteAll();
        }
        else
        {
            string strEditableCarName = "BOCar_" + DataMng.m_UserInfo.uiUID.ToString() ;

            pVisualEntity.CreateUserCar(CAR_TYPE.CT_SHOWCAR, ref strEditableCarName, ref pInfoRef, iIndex, false);
            pVisualEntity.SetVisible(true);
        }
    }

    /// <summary>
    /// This function copy a visual info to current selected car.
    /// </summary>
    public static void ForceCommitToCurrentCar(ref BoUserCarVisualInfo pUserCarInfoRef)
    {
        // Uses the selected slot directly, so a selection must have been made first.
        int iIndex = BoPlayerCarList.GetCurrentSelectedCarIndex();

        Debug.Log("CurrentSelectedIndex : " + iIndex);
        BoUserCarVisualInfo pInfo = s_pInfoArrayList[iIndex] as BoUserCarVisualInfo;

        pInfo.Copy(ref pUserCarInfoRef);
        
        BoPlayerCarList.CommitVisualEntityGameObject(iIndex);
    }
}
