/*
 * A static cache and lookup hub for car prefabs and car-part prefabs loaded through Unity's
 * Resources API. Initialize runs once: it checks the graphics settings, then preloads
 * level-of-detail prefab arrays for five car types into a table keyed by car type. Parts are
 * loaded lazily by item index. LoadParts works out the car type and part type from the item's name
 * and loads "CarItem/<car>/<name>"; for a front wheel or left wing it also loads the paired rear
 * wheel or right wing into side tables under the same index. The rest converts between enums, name
 * strings, hierarchy paths, slot indices and server part codes.
 */
using UnityEngine;
using System;
using System.Collections;



public class BoResourceManager
{
    /// <summary>
    /// Set only at the end of Initialize. Once it is true, later Initialize calls return at once.
    /// This also keeps AutoLoad from adding the same car types again, which Hashtable.Add would
    /// reject as duplicate keys.
    /// </summary>
    private static bool s_bIsOK = false;


    /// <summary>
    /// Copied from Initialize before AutoLoad runs. LoadDummyCarGameObject reads it to force five
    /// LOD slots and to pick the "_play" prefab for slot 0.
    /// </summary>
    private static bool s_bIsMobileTestMode = false;
    /// <summary>
    /// Set on the first CacheVisualEntityData call and reported by IsDataCached. Nothing in this
    /// class clears it.
    /// </summary>
    private static bool s_bIsDataCache = false;


    /// <summary>
    /// String-keyed table of shared GameObjects. GetGameObjectToExplosionEffectInReadyRoom reads
    /// it.
    /// </summary>
    private static Hashtable s_pGameObjectHashTable = new Hashtable(32);


    /// <summary>
    /// Maps a car type to its LevelOfDetailResourceGameObjectArray. LoadDummyCarGameObject fills it
    /// with one entry per type, and GetCarGameObjectArray and GetWingCount read it.
    /// </summary>
    private static Hashtable s_pDummyCarGameObjectArrayHashTable = new Hashtable(16);
    /// <summary>
    /// Maps a car type to a GameObject. GetSimulateCarGameObject reads it.
    /// </summary>
    private static Hashtable s_pSimulateCarGameObjectHashTable = new Hashtable(16);
    /// <summary>
    /// Main parts cache, keyed by a boxed uint item index. Lookups must pass a uint, because
    /// Hashtable treats a boxed int with the same value as a different key. LoadParts and
    /// RegisterParts fill it.
    /// </summary>
    private static Hashtable s_pVisualPartsHashTable = new Hashtable();
    /// <summary>
    /// Rear-wheel entries derived from front wheels. They are keyed by the front wheel's item
    /// index, not by a rear-wheel item of their own, so they stay out of the main table and out of
    /// CollectVisualParts.
    /// </summary>
    private static Hashtable s_pOnlyRearWheelVisualPartsHashTable = new Hashtable();
    /// <summary>
    /// Right-wing entries derived from left wings. They are keyed by the left wing's item index and
    /// kept apart from the main table in the same way as the rear wheels.
    /// </summary>
    private static Hashtable s_pOnlyRightWingVisualPartsHashTable = new Hashtable();


    /// <summary>
    /// Prefix relative to a Resources folder, as Resources.Load expects. Part paths take the form
    /// "CarItem/&lt;car name&gt;/&lt;resource name&gt;".
    /// </summary>
    private static string s_strCarItemBaseDirectory = "CarItem/";
    /// <summary>
    /// Unlike the CarItem prefix, this path is project-relative and includes "Assets/Resources".
    /// </summary>
    private static string s_strBspInfoDirectory = "Assets/Resources/BspInfo/";


    public static string GetBspInfoDirectory()
    {
        return s_strBspInfoDirectory;
    }

    /// <summary>
    /// Returns the platform's streaming-asset folder with a trailing slash. The Windows editor uses
    /// the project's Assets folder plus "/StreamingAssets/". The OSX editor does the same. An
    /// iPhone player uses dataPath plus "/Raw/". Any other platform logs an error and gets an empty
    /// string.
    /// </summary>
    public static string GetAssetBundleDirectory()
    {
        string strReturn = string.Empty;

        if (Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Application.isEditor)
            {
                strReturn = Application.dataPath;
            }
            else
            {
                string strPath = Application.dataPath;
                // The Windows player's dataPath points at its data folder, so the last segment is
                // swapped for "Assets". Example: "C:/Game/Game_Data" is cut at the last slash to
                // "C:/Game", and the method returns "C:/Game/Assets/StreamingAssets/".
                int nIndex = strPath.LastIndexOf("/");
                strReturn = strPath.Substring(0, nIndex);
                strReturn += "/Assets";
            }

            strReturn += "/StreamingAssets/";
        }
        else if (Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Application.isEditor)
            {
                strReturn = Application.dataPath + "/StreamingAssets/";
            }
            else
            {
                strReturn = Application.dataPath + "/Raw/";
            }
        }
        else
        {
            Debug.LogError("Not found platform...calling Alex!!!" + Application.platform.ToString());
        }

        return strReturn;
    }

    public static string GetPartsAssetBundleDirectory()
    {
        string strReturn = string.Empty;

        strReturn = BoResourceManager.GetAssetBundleDirectory();
        strReturn = "file://" + strReturn;

        return strReturn;
    }


    // HashTable Operation
    public static void Initialize(bool bTestMode)
    {
        // Initialization runs once per process, so a bTestMode passed to any later call is
        // ignored.
        if (s_bIsOK)
        {
            return;
        }


        //AutoLoad Test...
        BoGraphicsSettings.CheckAll();

        // The graphics check and the storing of the test-mode flag both happen before AutoLoad.
        // Each LoadDummyCarGameObject call reads BoGraphicsSettings' mesh count and LOD level as
        // well as s_bIsMobileTestMode.
        Debug.Log("AutoLoad..............");
        s_bIsMobileTestMode = bTestMode;
        AutoLoad();

        // Set last, so the guard only closes after all five car types have been loaded.
        s_bIsOK = true;
    }

    public static bool IsDataCached()
    {
        return s_bIsDataCache;
    }

    /// <summary>
    /// Only the first call logs and sets the cached flag. Every later call returns immediately.
    /// </summary>
    public static void CacheVisualEntityData(ref BoVisualEntity pVisualEntityRef)
    {
        if (s_bIsDataCache)
        {
            return;
        }

        Debug.Log("Process VisualEntity Caching...");

        s_bIsDataCache = true;
    }

    /// <summary>
    /// Does nothing for an index not in the main table. When an entry was loaded through a WWW,
    /// Unload(true) also destroys the objects created from that bundle. Entries loaded by
    /// Resources.Load in this class have no WWW, so they only drop their prefab reference. For a
    /// left wing or front wheel, the paired right wing or rear wheel stored under the same index is
    /// released too. A later LoadParts then reloads both halves together.
    /// </summary>
    public static void UnloadPartsAssetBundle(uint uIndex)
    {
        if (!s_pVisualPartsHashTable.Contains(uIndex))
        {
            return;
        }

        BoVisualPartsAssetBundle pPartsAB = s_pVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;

        if (pPartsAB.m_pWWW != null)
        {
            pPartsAB.m_pWWW.assetBundle.Unload(true);
        }
        pPartsAB.m_pResourceGameObject = null;

        // The part types checked here match the two cases in which LoadParts creates a paired
        // side-table entry.
        if (pPartsAB.m_ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT)
        {
            BoVisualPartsAssetBundle pPartsRightWing = s_pOnlyRightWingVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;

            if (pPartsRightWing.m_pWWW != null)
            {
                pPartsRightWing.m_pWWW.assetBundle.Unload(true);
            }
            pPartsRightWing.m_pResourceGameObject = null;

            s_pOnlyRightWingVisualPartsHashTable.Remove(uIndex);
        }
        else if (pPartsAB.m_ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL)
        {
            BoVisualPartsAssetBundle pPartsRearWheel = s_pOnlyRearWheelVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;

            if (pPartsRearWheel.m_pWWW != null)
            {
                pPartsRearWheel.m_pWWW.assetBundle.Unload(true);
            }
            pPartsRearWheel.m_pResourceGameObject = null;

            s_pOnlyRearWheelVisualPartsHashTable.Remove(uIndex);
        }

        // The main entry is removed last, after its paired side-table entry has been released.
        s_pVisualPartsHashTable.Remove(uIndex);
    }

    /// <summary>
    /// Returns the cached right wing if one exists. Otherwise the left wing must already be in the
    /// main table; if it is not, the method logs and returns null. The right wing's resource name
    /// is the left wing prefab's name with every "_L" replaced by "_R". It is loaded from the left
    /// wing's car folder: for example, "SAPCAR01_wing_L" becomes
    /// "CarItem/SAPCAR01/SAPCAR01_wing_R".
    /// </summary>
    public static BoVisualPartsAssetBundle LoadRightWing(uint uLeftWingIndex)
    {
        BoVisualPartsAssetBundle pVisualResult = GetRightWingVisualParts(uLeftWingIndex);

        if (pVisualResult != null)
        {
            return pVisualResult;
        }

        BoVisualPartsAssetBundle pVisualLeftWing = GetVisualParts(uLeftWingIndex);

        if (pVisualLeftWing == null)
        {
            Debug.LogError("Failed load LeftWing...calling Alex!!!" + uLeftWingIndex);
            return null;
        }

        // Uses the loaded prefab's name, not the item name, so the left prefab must have loaded
        // for this line to have a name to read.
        string strWingName = pVisualLeftWing.m_pResourceGameObject.name;
        strWingName = strWingName.Replace("_L", "_R");
        string strCarName = BoResourceManager.GetCarName(pVisualLeftWing.m_eAppliedCarType);
        string strFileName = s_strCarItemBaseDirectory + strCarName + "/" + strWingName;

        GameObject pWheelGameObject = Resources.Load(strFileName, typeof(GameObject)) as GameObject;

        // A missing prefab is only logged. The entry is still created with a null GameObject and
        // cached, so later calls return it without trying to load again.
        if (pWheelGameObject == null)
        {
            Debug.LogError("Not found RightWing...calling Alex!!!" + strFileName);
        }

        // The right wing copies the car type and item index from the left wing. Only the part type
        // differs.
        BoVisualPartsAssetBundle pVisual = new BoVisualPartsAssetBundle();

        pVisual.m_ePartsType = EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT;
        pVisual.m_eAppliedCarType = pVisualLeftWing.m_eAppliedCarType;
        pVisual.m_uPartsIndex = pVisualLeftWing.m_uPartsIndex;
        pVisual.m_pResourceGameObject = pWheelGameObject;

        // Stored under the left wing's index. The cache check at the top means Hashtable.Add never
        // sees a duplicate key on this path.
        s_pOnlyRightWingVisualPartsHashTable.Add(uLeftWingIndex, pVisual);

        return pVisual;
    }

    /// <summary>
    /// Works like LoadRightWing. The rear wheel's resource name is the front wheel prefab's name
    /// with every "front" replaced by "rear". The match is case-sensitive, so "EWCAR01_frontwheel"
    /// becomes "EWCAR01_rearwheel", loaded from "CarItem/EWCAR01/". A missing front wheel in the
    /// main table makes the method log and return null.
    /// </summary>
    public static BoVisualPartsAssetBundle LoadRearWheel(uint uFrontWheelIndex)
    {
        BoVisualPartsAssetBundle pVisualResult = GetRearWheelVisualParts(uFrontWheelIndex);

        if (pVisualResult != null)
        {
            return pVisualResult;
        }
        else
        {
            BoVisualPartsAssetBundle pVisualFrontWheel = GetVisualParts(uFrontWheelIndex);

            if (pVisualFrontWheel == null)
            {
                Debug.LogError("Not load front-wheel...calling Alex!!!" + uFrontWheelIndex);
                return null;
            }

            string strWheelName = pVisualFrontWheel.m_pResourceGameObject.name;

            strWheelName = strWheelName.Replace("front", "rear");

            string strCarName = BoResourceManager.GetCarName(pVisualFrontWheel.m_eAppliedCarType);

            string strFileName = s_strCarItemBaseDirectory + strCarName + "/" + strWheelName;

            GameObject pWheelGameObject = Resources.Load(strFileName, typeof(GameObject)) as GameObject;

            if (pWheelGameObject == null)
            {
                // As with the right wing, a failed load is logged and a null prefab is cached
                // under the front wheel's index.
                Debug.LogError("Not found RearWheel...calling Alex!!!" + strFileName);
            }

            BoVisualPartsAssetBundle pVisual = new BoVisualPartsAssetBundle();

            // Typed as the rear-left wheel. Only one rear entry exists for each front-wheel index.
            pVisual.m_ePartsType = EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL;
            pVisual.m_eAppliedCarType = pVisualFrontWheel.m_eAppliedCarType;
            pVisual.m_uPartsIndex = pVisualFrontWheel.m_uPartsIndex;
            pVisual.m_pResourceGameObject = pWheelGameObject;

            // Keyed by the front wheel's index in the rear-wheel table, which is what
            // GetRearWheelVisualParts and GetRearWheelGameObject look up.
            s_pOnlyRearWheelVisualPartsHashTable.Add(uFrontWheelIndex, pVisual);

            return pVisual;
        }
    }

    /// <summary>
    /// Looks up the item name with the index cast to ushort, so only its low 16 bits reach
    /// GetItemName. For example, 65537 looks up item 1, while the full uint stays the cache key.
    /// </summary>
    public static BoVisualPartsAssetBundle LoadParts(uint uItemIndex)
    {
        string strFileName = DataMng.GetItemMng().GetItemName((ushort)uItemIndex);

        return LoadParts(uItemIndex, ref strFileName);
    }

    /// <summary>
    /// A cache hit returns the stored entry even if strFileName differs from the name it was loaded
    /// with. On a miss, the car type and part type are read from the name, the prefab is loaded
    /// from "CarItem/&lt;car&gt;/&lt;name&gt;", and the entry is cached even when the load returned
    /// null.
    /// </summary>
    public static BoVisualPartsAssetBundle LoadParts(uint uItemIndex, ref string strFileName)
    {
        BoVisualPartsAssetBundle pVisualResult = GetVisualParts(uItemIndex);

        if (pVisualResult != null)
        {
            return pVisualResult;
        }


        // 일단 전차종이 같은 휠을 사용한다고 가정한다. EwCar01 ~ SapCar01 모두 같은 휠을 사용중이다.

        EnumCarGameObjectType eCarType = BoResourceManager.ClassifyCarType(ref strFileName);
        // For example, "EWCAR01_frontwheel" classifies as EWCAR01 and FRONT_LEFT_WHEEL. A name
        // with no known car code gives NONE, and GetCarName returns "", so the path becomes
        // "CarItem//<name>".
        EnumCarPartsType ePartsType = BoResourceManager.ClassifyParts(ref strFileName);

        string strCarName = BoResourceManager.GetCarName(eCarType);
        string strPath = BoResourceManager.s_strCarItemBaseDirectory + strCarName + "/" + strFileName;

        GameObject pWheelGameObject = Resources.Load(strPath, typeof(GameObject)) as GameObject;

        if (pWheelGameObject == null)
        {
            Debug.LogError("Not found Parts...calling Alex!!!" + strPath);
        }

        BoVisualPartsAssetBundle pVisual = new BoVisualPartsAssetBundle();

        pVisual.m_eAppliedCarType = eCarType;
        pVisual.m_ePartsType = ePartsType;
        pVisual.m_uPartsIndex = uItemIndex;
        pVisual.m_pResourceGameObject = pWheelGameObject;

        // Added before the pair is loaded, because LoadRearWheel and LoadRightWing find the front
        // wheel or left wing through GetVisualParts on the main table.
        s_pVisualPartsHashTable.Add(uItemIndex, pVisual);

        // Only front-left wheels and left wings trigger a paired load. The other part types stay
        // as single entries.
        if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL)
        {
            BoResourceManager.LoadRearWheel(uItemIndex);
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT)
        {
            BoResourceManager.LoadRightWing(uItemIndex);
        }

        return pVisual;
    }



    // 처음에 모든 리소스를 읽어들여 해쉬테이블에 추가한다.
    private static void AutoLoad()
    {
        // CarGameObject 로드 설정.
        BoResourceManager.LoadDummyCarGameObject(EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01);
        // Only five car types are preloaded. SGCAR, MHCAR, SAPCAR03 and POLICECAR01 types are not,
        // so GetCarGameObjectArray returns null for them and GetWingCount falls back to its fixed
        // table until each one is loaded explicitly.
        BoResourceManager.LoadDummyCarGameObject(EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02);
        BoResourceManager.LoadDummyCarGameObject(EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03);
        BoResourceManager.LoadDummyCarGameObject(EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01);
        BoResourceManager.LoadDummyCarGameObject(EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02);
    }

    // 자주 쓰이는 내부..blood... 등등 리소각 갖고있고(검은 조각..) 가져다 쓰는 함수.. 각각 넣을까? 싶었으나 그러자니 곳곳에 등록할 함수가 있을것으로 예상됨.. Singleton Class로 빼기도..하지만
    // 국소적인 기능이라.. 좋은 방법을 찾지 못함...
    public static GameObject GetGameObjectToExplosionEffectInReadyRoom()    // 검은 volume 리턴..
    {
        // Returns null when the key is absent, and also when the stored value is not a GameObject,
        // through the "as" cast.
        string strName = "ToExplosionEffectInReadyRoom";
        bool bReturn = s_pGameObjectHashTable.ContainsKey(strName);
        if (bReturn == false)
        {
            return null;
        }

        return s_pGameObjectHashTable[strName] as GameObject;
    }

    public static string GetCarItemBaseDirectory()
    {
        return s_strCarItemBaseDirectory;
    }

    /// <summary>
    /// Only SAPCAR01 reports decals, with a count of 3. Every other type, NONE included, gets 0.
    /// </summary>
    public static int GetDecalCount(EnumCarGameObjectType eCarType)
    {
        if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01)
        {
            return 3;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Picks the car type from a case-sensitive substring match, and the first listed code found
    /// wins. For example, "EWCAR02_body" gives EWCAR02. A name with no known code logs the name and
    /// returns NONE. Compare GetCarType, which needs the whole string to match exactly.
    /// </summary>
    public static EnumCarGameObjectType ClassifyCarType(ref string strName)
    {
        if (strName.Contains("SAPCAR01"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01;
        }
        else if (strName.Contains("SGCAR01"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR01;
        }
        else if (strName.Contains("EWCAR01"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01;
        }
        else if (strName.Contains("SGCAR02"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02;
        }
        else if (strName.Contains("SGCAR03"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03;
        }
        else if (strName.Contains("EWCAR02"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02;
        }
        else if (strName.Contains("EWCAR03"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03;
        }
        else if (strName.Contains("SAPCAR02"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02;
        }
        else if (strName.Contains("SAPCAR03"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR03;
        }
        else if (strName.Contains("MHCAR01"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01;
        }
        else if (strName.Contains("MHCAR02"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02;
        }
        else if (strName.Contains("MHCAR03"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR03;
        }
        else if (strName.Contains("POLICECAR01"))
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_POLICECAR01;
        }

        Debug.Log("CarName : " + strName);
        Debug.LogError("Not found CarType...calling Alex!!");
        return EnumCarGameObjectType.CAR_GO_TYPE_NONE;
    }

    /// <summary>
    /// Needs the whole string to equal a code; CompareTo returns 0 only on equality. "EWCAR01" maps
    /// to EWCAR01, but "EWCAR01_body" returns NONE with an error log, whereas ClassifyCarType would
    /// accept it.
    /// </summary>
    public static EnumCarGameObjectType GetCarType(ref string strCarName)
    {
        if (strCarName.CompareTo("SAPCAR01") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01;
        }
        else if (strCarName.CompareTo("SGCAR01") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR01;
        }
        else if (strCarName.CompareTo("EWCAR01") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01;
        }
        else if (strCarName.CompareTo("SGCAR02") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02;
        }
        else if (strCarName.CompareTo("SGCAR03") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03;
        }
        else if (strCarName.CompareTo("EWCAR02") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02;
        }
        else if (strCarName.CompareTo("SAPCAR02") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02;
        }
        else if (strCarName.CompareTo("SAPCAR03") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR03;
        }
        else if (strCarName.CompareTo("MHCAR01") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01;
        }
        else if (strCarName.CompareTo("MHCAR02") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02;
        }
        else if (strCarName.CompareTo("MHCAR03") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_MHCAR03;
        }
        else if (strCarName.CompareTo("POLICECAR01") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_POLICECAR01;
        }
        else if (strCarName.CompareTo("EWCAR03") == 0)
        {
            return EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03;
        }

        Debug.LogError("Not found CarType...calling Alex!!");

        return EnumCarGameObjectType.CAR_GO_TYPE_NONE;
    }

    /// <summary>
    /// The inverse of GetCarType. NONE, or any type without a branch, logs an error and returns "",
    /// which callers then build into paths such as "CarItem//&lt;name&gt;".
    /// </summary>
    public static string GetCarName(EnumCarGameObjectType eType)
    {
        string ret = string.Empty;

        if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01)
        {
            ret = "SAPCAR01";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR01)
        {
            ret = "SGCAR01";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01)
        {
            ret = "EWCAR01";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02)
        {
            ret = "SGCAR02";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03)
        {
            ret = "SGCAR03";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02)
        {
            ret = "EWCAR02";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02)
        {
            ret = "SAPCAR02";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR03)
        {
            ret = "SAPCAR03";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01)
        {
            ret = "MHCAR01";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02)
        {
            ret = "MHCAR02";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR03)
        {
            ret = "MHCAR03";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_POLICECAR01)
        {
            ret = "POLICECAR01";
        }
        else if (eType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03)
        {
            ret = "EWCAR03";
        }
        else
        {
            Debug.LogError("Not found CarName...calling Alex!!" + eType.ToString());
        }

        return ret;
    }

    /// <summary>
    /// Returns lowercase part words. Left and right wheels share a word, and all three wing types
    /// map to "wing". BACK and NONE have no case here, so they return "".
    /// </summary>
    public static string GetPartsName(EnumCarPartsType ePartsType)
    {
        string strReturn = string.Empty;

        switch (ePartsType)
        {
            case EnumCarPartsType.CAR_PARTS_TYPE_BODY:
                strReturn = "body";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                strReturn = "front";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
                strReturn = "frontwheel";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
            strReturn = "rearwheel";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                strReturn = "side";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_TIRE:
                strReturn = "tire";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                strReturn = "wing";
                break;
        }

        return strReturn;
    }

    /// <summary>
    /// A plain cast with no range check. An undefined number comes back as an enum value that no
    /// branch in this class matches, so GetCarName would return "" for it.
    /// </summary>
    public static EnumCarGameObjectType GetCarType(uint uCarIndex)
    {
        EnumCarGameObjectType eGOType = EnumCarGameObjectType.CAR_GO_TYPE_NONE;

        eGOType = (EnumCarGameObjectType)uCarIndex;

        return eGOType;
    }

    /// <summary>
    /// Returns null when this car type has not been loaded by LoadDummyCarGameObject.
    /// </summary>
    public static LevelOfDetailResourceGameObjectArray GetCarGameObjectArray(EnumCarGameObjectType eType)
    {
        if (!s_pDummyCarGameObjectArrayHashTable.Contains(eType))
        {
            return null;
        }

        return s_pDummyCarGameObjectArrayHashTable[eType] as LevelOfDetailResourceGameObjectArray;
    }

    /// <summary>
    /// Resolves the name with the exact-match GetCarType, so a name carrying a suffix resolves to
    /// NONE and returns null.
    /// </summary>
    public static LevelOfDetailResourceGameObjectArray GetCarGameObjectArray(ref string strCarName)
    {
        EnumCarGameObjectType eType = BoResourceManager.GetCarType(ref strCarName);

        return BoResourceManager.GetCarGameObjectArray(eType);
    }

    /// <summary>
    /// Same exact-match rule as GetCarType. The array that the typed overload returns is discarded
    /// here.
    /// </summary>
    public static void LoadDummyCarGameObject(ref string strCarName)
    {
        EnumCarGameObjectType eType = BoResourceManager.GetCarType(ref strCarName);

        BoResourceManager.LoadDummyCarGameObject(eType);
    }

    /// <summary>
    /// Loads one car type's prefab array from
    /// "Car/&lt;car&gt;/&lt;car&gt;CarPrefab_&lt;suffix&gt;". Slot 0 holds "_play" or "_pc", slot 1
    /// "LOD_1_normal", slot 2 "LOD_1_hyper", slot 3 "LOD_2_normal" and slot 4 always "_pc". The
    /// filled array is cached by type and returned.
    /// </summary>
    public static LevelOfDetailResourceGameObjectArray LoadDummyCarGameObject(EnumCarGameObjectType eType)
    {
        string strFolderName = "Car/";
        string strCarName = BoResourceManager.GetCarName(eType);

        // The slot count comes from the graphics settings. Test mode overrides it with 5, matching
        // the five names filled below.
        uint uColorMeshCount = BoGraphicsSettings.GetMeshCountPerCar();

        if (s_bIsMobileTestMode)
        {
            uColorMeshCount = 5;
        }

        string[] ppLODFileArray = new string[uColorMeshCount];

        // 3가지 타입이 로드 된다. (로드) pc나 모바일게임 모바일테스트... pc타입이 가비지컬렉팅이 걸린다면 2번째 타입을 로드한다.

        int iLODLevel = BoGraphicsSettings.GetCarLevelOfDetailLevel();

        // Slot 0 gets the "_play" prefab when the LOD level is 1 or test mode is on, and "_pc"
        // otherwise. For EWCAR01 at LOD level 1 that is "Car/EWCAR01/EWCAR01CarPrefab_play".
        if (iLODLevel == 1)
        {
            ppLODFileArray[0] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_play";
        }
        else if (s_bIsMobileTestMode)
        {
            ppLODFileArray[0] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_play";
        }
        else
        {
            ppLODFileArray[0] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_pc";
        }

        ppLODFileArray[4] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_pc";
        ppLODFileArray[1] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_LOD_1_normal";
        ppLODFileArray[2] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_LOD_1_hyper";
        ppLODFileArray[3] = strFolderName + strCarName + "/" + strCarName + "CarPrefab_LOD_2_normal";

        GameObject[] pCarPrefab = new GameObject[uColorMeshCount];

        // A failed load is reported both to the Unity console and through ClientMain.DebugMsg. Its
        // slot is left null and is still copied into the array below.
        for (int i = 0; i < ppLODFileArray.Length; ++i)
        {
            pCarPrefab[i] = Resources.Load(ppLODFileArray[i], typeof(GameObject)) as GameObject;

            if (pCarPrefab[i] == null)
            {
                Debug.Log("Index : " + i.ToString());
                Debug.LogError("Failed load go...calling Alex!!" + ppLODFileArray[i]);

                ClientMain.DebugMsg("Error.......");
                ClientMain.DebugMsg("Failed load go...calling Alex!!" + ppLODFileArray[i]);
            }
        }

        LevelOfDetailResourceGameObjectArray pGOArray = new LevelOfDetailResourceGameObjectArray();

        // The LOD array is sized to the same count as the loaded prefabs, so slot i of the array
        // holds prefab i.
        pGOArray.Create((int)uColorMeshCount);

        for (uint i = 0; i < uColorMeshCount; ++i)
        {
            pGOArray.SetResourceGameObject((int)i, pCarPrefab[i]);
        }

        // Hashtable.Add throws if this car type is already present, so each type may be loaded
        // only once. AutoLoad, behind the Initialize guard, keeps to that for its five types.
        s_pDummyCarGameObjectArrayHashTable.Add(eType, pGOArray);

        return pGOArray;
    }

    /// <summary>
    /// Returns null when no GameObject is stored for this car type.
    /// </summary>
    public static GameObject GetSimulateCarGameObject(EnumCarGameObjectType eType)
    {
        if (s_pSimulateCarGameObjectHashTable.Contains(eType))
        {
            return s_pSimulateCarGameObjectHashTable[eType] as GameObject;
        }

        return null;
    }

    /// <summary>
    /// Casts the index straight to a car type, gets that type's Color, packs it into an int with
    /// Util.ColorToInt, then passes the result through Util.AddAlphaToColor. The initial -1 and
    /// Color.red are always overwritten before they are used.
    /// </summary>
    public static int GetDefaultColor(uint uCarIndex)
    {
        int iReturn = -1;
        EnumCarGameObjectType eCarType = (EnumCarGameObjectType)uCarIndex;

        Color color = Color.red;

        color = GetDefaultColor(eCarType);

        iReturn = Util.ColorToInt(ref color);

        iReturn = Util.AddAlphaToColor(iReturn);

        return iReturn;
    }

    // 차종별 기본 색상을 리턴한다.
    public static Color GetDefaultColor(EnumCarGameObjectType eCarType)
    {
        // White with alpha 1 is the result for every type without a branch below, such as
        // POLICECAR01, NONE and undefined values. Each branch sets only r, g and b, with values
        // between 0 and 1, so alpha stays 1.
        Color color = Color.white;

        color.a = 1;

        // 구축함, 항공모함, 고스트, 현상수배, 자유의 소리, 아폴로, 광분, 파이어폭스, 좀비, 핵폭풍, 광란, 동족상잔, 대리전쟁, 컬렉션, 솔
        if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01)
        {
            color.r = 0.0f;
            color.g = 0.60784316f;
            color.b = 1.0f;
        }

        //Flat D
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02)
        {
            color.r = 0.776470602f;
            color.g = 0.611764729f;
            color.b = 0.427450985f;
        }

        // 다크 M
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR01)
        {
            color.r = 1.0f;
            color.g = 0.52156866f;
            color.b = 0.109803922f;
        }

        // L-Black
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02)
        {
            color.r = 1.0f;
            color.g = 0.776470602f;
            color.b = 0.0f;
        }

        //Royal White
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03)
        {
            color.r = 0.886274517f;
            color.g = 0.886274517f;
            color.b = 0.886274517f;
        }

        // 진녹색, 모래, 오션, 다시 개척, 잊혀진, 이슬
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01)
        {
            color.r = 0.6039216f;
            color.g = 1.0f;
            color.b = 0f;
        }

        //Skyblue
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02)
        {
            color.r = 0.0f;
            color.g = 0.788235307f;
            color.b = 1.0f;
        }

        //Silver Gray
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03)
        {
            color.r = 0.4901961f;
            color.g = 0.4901961f;
            color.b = 0.4901961f;
        }

        // 금지된거래, 부쉬마스터, 무법천지
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01)
        {
            color.r = 0.52156866f;
            color.g = 0.4f;
            color.b = 0.29803923f;
        }

        // 레드코어, 블랙브레이드, 히트앤런
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02)
        {
            color.r = 1.0f;
            color.g = 0.34901962f;
            color.b = 0.09019608f;
        }

        // 스틸블루, 머시안, 와일드 벤쳐
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR03)
        {
            color.r = 0.4117647f;
            color.g = 0.5058824f;
            color.b = 1.0f;
        }

        // 그린사하라, 라임나와, 일렉 볼트
        else if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR03)
        {

            color.r = 0.99215686f;
            color.g = 1.0f;
            color.b = 0.0f;
        }

        return color;
    }

    /// <summary>
    /// Returns a fixed number for each listed car type. NONE and any type without a case return 0.
    /// </summary>
    public static uint GetDefaultWheelIndex(EnumCarGameObjectType eCarType)
    {
        uint uiReturn = 0;

        switch (eCarType)
        {
            case EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01:
                uiReturn = 10109;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_SGCAR01:
                uiReturn = 10409;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02:
                uiReturn = 10509;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01:
                uiReturn = 10209;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02:
                uiReturn = 10309;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02:
                uiReturn = 10609;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01:
                uiReturn = 10708;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02:
                uiReturn = 10808;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_POLICECAR01:
                uiReturn = 10901;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03:
                uiReturn = 11009;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03:
                uiReturn = 11109;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_MHCAR03:
                uiReturn = 13808;
                break;
            case EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR03:
                uiReturn = 12109;
                break;
            default:
                break;
        }
        return uiReturn;
    }

    /// <summary>
    /// Maps every wheel position to CP_WHEEL and every wing variant to CP_WING. BODY, TIRE and NONE
    /// have no case and return CP_EMPTY. The mapping is identical to
    /// ConvertPartsTypeForWriteServer.
    /// </summary>
    public static GS_ST._CAR_PARTS_ ConvertPartType(EnumCarPartsType ePartsType)
    {
        switch (ePartsType)
        {
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                return GS_ST._CAR_PARTS_.CP_FRONTBUMPER;
            case EnumCarPartsType.CAR_PARTS_TYPE_BACK:
                return GS_ST._CAR_PARTS_.CP_REARBUMPER;
            case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                return GS_ST._CAR_PARTS_.CP_SIDESKIRT;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
                return GS_ST._CAR_PARTS_.CP_WHEEL;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                return GS_ST._CAR_PARTS_.CP_WING;
        }

        return GS_ST._CAR_PARTS_.CP_EMPTY;
    }

    /// <summary>
    /// Builds the Resources path for an item without loading or caching anything. The item's name
    /// is used unchanged, and only its car type is classified: a name containing "SGCAR02" gives
    /// "CarItem/SGCAR02/&lt;name&gt;".
    /// </summary>
    public static string GetPartsPath(int iIndex)
    {
        string strReturn = string.Empty;
        ItemMng.ItemData pItemData = DataMng.GetItemMng().GetItemData((uint)iIndex);
        string strResourceFileName = pItemData.Name;

        EnumCarGameObjectType eCarType = BoResourceManager.ClassifyCarType(ref strResourceFileName);
        string strCarName = BoResourceManager.GetCarName(eCarType);

        strReturn = BoResourceManager.s_strCarItemBaseDirectory + strCarName + "/" + strResourceFileName;

        return strReturn;
    }

    /// <summary>
    /// Takes the entity's front-left wheel graphic, looks for its first child whose name contains
    /// "tire", and returns that renderer's world-space bounds extents, which are half its size on
    /// each axis.
    /// </summary>
    public static Vector3 GetFrontTireRadius(BoVisualEntity pVisualEntityPtr)
    {
        GameObject pFrontWheelGO = pVisualEntityPtr.GetPartsGraphic(EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL);

        Transform pTransReturn = null;

        int iChildNum = pFrontWheelGO.transform.GetChildCount();

        for (int i = 0; i < iChildNum; ++i)
        {
            pTransReturn = pFrontWheelGO.transform.GetChild(i);

            // If no child name contains "tire", the loop ends and the last child examined is used
            // instead.
            if (pTransReturn.name.Contains("tire"))
            {
                break;
            }
        }

        return pTransReturn.gameObject.renderer.bounds.extents;
    }

    /// <summary>
    /// Only the car name varies, so EWCAR02 gives "EWCAR02_fronttireL".
    /// </summary>
    public static string GetFrontLeftTireHierarchyPath(EnumCarGameObjectType eCarType)
    {
        string strReturn = string.Empty;

        string strCarName = BoResourceManager.GetCarName(eCarType);

        strReturn = strCarName + "_fronttireL";

        return strReturn;
    }

    /// <summary>
    /// Returns the path of a part's node relative to the car root. For EWCAR01, FRONT_LEFT_WHEEL
    /// gives "FLWheel/EWCAR01_frontwheelL". Side, back, front, single wing and tire sit at fixed
    /// "Body/Item_*" paths that do not depend on the car.
    /// </summary>
    public static string GetPartsHierarchyPath(EnumCarGameObjectType eCarType, EnumCarPartsType ePartsType)
    {
        string strCarName = BoResourceManager.GetCarName(eCarType);
        string strReturn = string.Empty;

        switch (ePartsType)
        {
            case EnumCarPartsType.CAR_PARTS_TYPE_BODY:
                strReturn = "Body/Model/" + strCarName + "_body";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
                strReturn = "FLWheel/" + strCarName + "_frontwheelL";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
                strReturn = "FRWheel/" + strCarName + "_frontwheelR";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
                strReturn = "BLWheel/" + strCarName + "_rearwheelL";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
                strReturn = "BRWheel/" + strCarName + "_rearwheelR";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                strReturn = "Body/Item_side";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_BACK:
                strReturn = "Body/Item_back";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                strReturn = "Body/Item_front";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING:
                strReturn = "Body/Item_wing";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
                // The left and right wings sit under separate body nodes, "_body02" and "_body03",
                // rather than under Body/Model/<car>_body.
                strReturn = "Body/Model/" + strCarName + "_body02/Item_wing_L";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                strReturn = "Body/Model/" + strCarName + "_body03/Item_wing_R";
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_TIRE:
                strReturn = "Body/Item_tire";
                break;
            default:
                // NONE, or any unlisted part type, logs an error and returns "".
                Debug.LogError("Not found Go Hierarchy...calling Alex!!!");
                break;
        }

        return strReturn;
    }

    /// <summary>
    /// Loads on demand. LoadParts adds an entry even when Resources.Load fails, so the lookup below
    /// finds the entry but its GameObject can be null.
    /// </summary>
    public static GameObject GetPartsGameObject(uint uIndex)
    {
        if (!s_pVisualPartsHashTable.Contains(uIndex))
        {
            BoResourceManager.LoadParts(uIndex);
        }

        BoVisualPartsAssetBundle pVisual = s_pVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;

        return pVisual.m_pResourceGameObject;
    }

    /// <summary>
    /// A duplicate index is logged and ignored rather than passed to Hashtable.Add, which would
    /// throw. The table stores the caller's object itself.
    /// </summary>
    public static void RegisterParts(uint uIndex, ref BoVisualPartsAssetBundle pVisualParts)
    {
        if (s_pVisualPartsHashTable.Contains(uIndex))
        {
            Debug.LogError("Already exist...calling Alex!!");
            return;
        }

        s_pVisualPartsHashTable.Add(uIndex, pVisualParts);
    }

    /// <summary>
    /// Decodes the 8-slot layout, which uses the same order as MakeCarPartsIndexTo8. Wheels are
    /// represented only by their left variants and wings only by the plain WING type. Indexes
    /// outside 0–7 return NONE without a log.
    /// </summary>
    public static EnumCarPartsType GetPartsTypeFrom8(int iIndex)
    {
        switch (iIndex)
        {
            case 0:
                return EnumCarPartsType.CAR_PARTS_TYPE_BODY;
            case 1:
                return EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL;
            case 2:
                return EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL;
            case 3:
                return EnumCarPartsType.CAR_PARTS_TYPE_WING;
            case 4:
                return EnumCarPartsType.CAR_PARTS_TYPE_FRONT;
            case 5:
                return EnumCarPartsType.CAR_PARTS_TYPE_BACK;
            case 6:
                return EnumCarPartsType.CAR_PARTS_TYPE_SIDE;
            case 7:
                return EnumCarPartsType.CAR_PARTS_TYPE_TIRE;
            default:
                break;
        }

        return EnumCarPartsType.CAR_PARTS_TYPE_NONE;
    }

    /// <summary>
    /// The inverse of GetPartsTypeFrom8. Types with no 8-slot position, such as WING_LEFT or
    /// REAR_RIGHT_WHEEL, log "Error" and return -1.
    /// </summary>
    public static int GetPartsIndexFrom8(EnumCarPartsType ePartsType)
    {
        if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_BODY)
        {
            return 0;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL)
        {
            return 1;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL)
        {
            return 2;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING)
        {
            return 3;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT)
        {
            return 4;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_BACK)
        {
            return 5;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_SIDE)
        {
            return 6;
        }
        else if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_TIRE)
        {
            return 7;
        }

        Debug.LogError("Error");
        return -1;
    }

    /// <summary>
    /// Decodes the 12-slot layout, which lists all four wheels and all three wing variants
    /// separately. Indexes outside 0–11 log "Error" and return NONE.
    /// </summary>
    public static EnumCarPartsType GetPartsTypeFrom12(int iTypeIndex)
    {
        EnumCarPartsType eReturn = EnumCarPartsType.CAR_PARTS_TYPE_NONE;

        switch (iTypeIndex)
        {
            case 0:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_BODY;
                break;
            case 1:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL;
                break;
            case 2:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL;
                break;
            case 3:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL;
                break;
            case 4:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL;
                break;
            case 5:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_WING;
                break;
            case 6:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT;
                break;
            case 7:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT;
                break;
            case 8:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_FRONT;
                break;
            case 9:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_BACK;
                break;
            case 10:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_SIDE;
                break;
            case 11:
                eReturn = EnumCarPartsType.CAR_PARTS_TYPE_TIRE;
                break;
            default:
                Debug.LogError("Error");
                break;
        }

        return eReturn;
    }

    /// <summary>
    /// The inverse of GetPartsTypeFrom12. NONE, or any unlisted type, logs the type and returns -1.
    /// </summary>
    public static int GetPartsIndexFrom12(EnumCarPartsType ePartsType)
    {
        int iToReturn = -1;
        switch (ePartsType)
        {
            case EnumCarPartsType.CAR_PARTS_TYPE_BODY:
                iToReturn = 0;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
                iToReturn = 1;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
                iToReturn = 2;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
                iToReturn = 3;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
                iToReturn = 4;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING:
                iToReturn = 5;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
                iToReturn = 6;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                iToReturn = 7;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                iToReturn = 8;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_BACK:
                iToReturn = 9;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                iToReturn = 10;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_TIRE:
                iToReturn = 11;
                break;
            default:
                Debug.LogError("Error : " + ePartsType.ToString());
                break;
        }
        return iToReturn;
    }

    /// <summary>
    /// For a car type that has not been loaded, returns a fixed count: 1 for the eight listed types
    /// and 2 for the rest. For a loaded type, counts the wing items on its slot 0 prefab.
    /// </summary>
    public static int GetWingCount(EnumCarGameObjectType eCarType)
    {
        // Hashtable's indexer returns null for a missing key instead of throwing, which is what
        // sends unloaded types to the fixed table below.
        LevelOfDetailResourceGameObjectArray pResult = s_pDummyCarGameObjectArrayHashTable[eCarType] as LevelOfDetailResourceGameObjectArray;

        if (pResult == null)
        {
            if (eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR01 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SAPCAR02 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR02 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_POLICECAR01 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03 ||
                eCarType == EnumCarGameObjectType.CAR_GO_TYPE_SGCAR03)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }

        // Slot 0 is the "_play" or "_pc" prefab chosen at load time. Its BODummyCar component
        // supplies the WingItemArray counted here.
        GameObject pGO = pResult.GetResourceGameObject(0);

        BODummyCar pDummyCar = pGO.GetComponent(typeof(BODummyCar)) as BODummyCar;

        return pDummyCar.WingItemArray.Length;
    }

    /// <summary>
    /// Checks substrings in a fixed, case-sensitive order. "_frontwheel" is tested before "_front"
    /// because "_front" is a substring of it, and a wing name containing "_L" wins over "_R".
    /// "SAPCAR01_wing_L" gives WING_LEFT and "SAPCAR01_frontbumper" gives FRONT. No tire branch
    /// exists, so unmatched names log and return NONE.
    /// </summary>
    public static EnumCarPartsType ClassifyParts(ref string strPartsName)
    {
        if (strPartsName.Contains("_body"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_BODY;
        }
        else if (strPartsName.Contains("_frontwheel"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL;
        }
        else if (strPartsName.Contains("_rearwheel"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL;
        }
        else if (strPartsName.Contains("_wing"))
        {
            if (strPartsName.Contains("_L"))
            {
                return EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT;
            }
            else if (strPartsName.Contains("_R"))
            {
                return EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT;
            }
            else
            {
                return EnumCarPartsType.CAR_PARTS_TYPE_WING;
            }
        }
        else if (strPartsName.Contains("_front"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_FRONT;
        }
        else if (strPartsName.Contains("_back"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_BACK;
        }
        else if (strPartsName.Contains("_side"))
        {
            return EnumCarPartsType.CAR_PARTS_TYPE_SIDE;
        }

        Debug.LogError("Not found PartsType...calling Alex!!!" + strPartsName);

        return EnumCarPartsType.CAR_PARTS_TYPE_NONE;
    }

    /// <summary>
    /// Returns null when the index has no entry in the main table. Side-table rear wheels and right
    /// wings are not looked up here.
    /// </summary>
    public static BoVisualPartsAssetBundle GetVisualParts(uint uIndex)
    {
        if (!s_pVisualPartsHashTable.Contains(uIndex))
        {
            return null;
        }

        return s_pVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;
    }

    /// <summary>
    /// Loads the part on demand, then classifies it by the prefab's own name rather than by the
    /// item name, logging that name on every call.
    /// </summary>
    public static EnumCarPartsType GetPartsItemType(uint uItemIndex)
    {
        GameObject pPartsGameObject = BoResourceManager.GetPartsGameObject(uItemIndex);

        string str = pPartsGameObject.name;

        Debug.Log(str);

        EnumCarPartsType ePartsType = ClassifyParts(ref str);

        return ePartsType;
    }

    /// <summary>
    /// Appends every main-table entry whose car type and part type both match to the caller's list,
    /// without clearing the list first. Rear wheels and right wings live in the side tables and are
    /// never collected here.
    /// </summary>
    public static void CollectVisualParts(ref ArrayList pResultArrayList, EnumCarGameObjectType eCarType, EnumCarPartsType ePartsType)
    {
        ICollection pergeKeys = s_pVisualPartsHashTable.Keys;

        foreach (uint uIndex in pergeKeys)
        {
            BoVisualPartsAssetBundle pVisualParts = s_pVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;

            if (pVisualParts.m_eAppliedCarType == eCarType && pVisualParts.m_ePartsType == ePartsType)
            {
                pResultArrayList.Add(pVisualParts);
            }
        }
    }

    /// <summary>
    /// Keyed by the left wing's item index, which is the index LoadRightWing stores under.
    /// </summary>
    public static BoVisualPartsAssetBundle GetRightWingVisualParts(uint uIndex)
    {
        if (!s_pOnlyRightWingVisualPartsHashTable.Contains(uIndex))
        {
            return null;
        }

        return s_pOnlyRightWingVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;
    }

    /// <summary>
    /// Keyed by the front wheel's item index, which is the index LoadRearWheel stores under.
    /// </summary>
    public static BoVisualPartsAssetBundle GetRearWheelVisualParts(uint uIndex)
    {
        if (!s_pOnlyRearWheelVisualPartsHashTable.Contains(uIndex))
        {
            return null;
        }

        return s_pOnlyRearWheelVisualPartsHashTable[uIndex] as BoVisualPartsAssetBundle;
    }

    /// <summary>
    /// Never triggers a load. The result stays null until LoadParts has run for the front wheel
    /// with this index.
    /// </summary>
    public static GameObject GetRearWheelGameObject(uint uIndex)
    {
        BoVisualPartsAssetBundle pVisual = GetRearWheelVisualParts(uIndex);

        if (pVisual == null)
        {
            return null;
        }

        return pVisual.m_pResourceGameObject;
    }

    /// <summary>
    /// Builds a show car named "BOCar_&lt;id&gt;" (id 7 gives "BOCar_7"). It places the car at the
    /// origin, raised by the front tire's half-height, then turns off its cameras, lens flares and
    /// booster rendering so it stays a static display.
    /// </summary>
    public static void MakeVisualEntity(out BoVisualEntity outResult, uint uID, ref BoUserCarVisualInfo pUserCarInfo)
    {
        string strName = "BOCar_" + uID.ToString();

        outResult = new BoVisualEntity();

        outResult.CreateUserCar(CAR_TYPE.CT_SHOWCAR, ref strName, ref pUserCarInfo, 0, false);

        GameObject goCar = outResult.GetCarGameObject();


        Vector3 v = new Vector3(0, 0, 0);
        Vector3 vRadius = new Vector3();

        vRadius = BoResourceManager.GetFrontTireRadius(outResult);

        // Only y is taken from the extents. x and z stay 0, so the car sits over the origin with
        // its height set by the tire's half-height.
        v.y = vRadius.y;

        goCar.transform.position = v;

        // The camera on the root object is disabled first. The loop below then covers the child
        // objects.
        Component pUserCamera = outResult.GetCarGameObject().GetComponent(typeof(BOCarCamera));

        if (pUserCamera != null)
        {
            BOCarCamera pCamera = pUserCamera as BOCarCamera;
            pCamera.enabled = false;
        }

        // GetComponentsInChildren also returns components on the root object itself, so the root
        // camera is visited again here.
        Component[] pChildCameraArray = outResult.GetCarGameObject().GetComponentsInChildren(typeof(BOCarCamera));

        if (pChildCameraArray != null)
        {
            for (int i = 0; i < pChildCameraArray.Length; ++i)
            {
                BOCarCamera pChilCamera = pChildCameraArray[i] as BOCarCamera;

                pChilCamera.enabled = false;
            }
        }

        Component[] pChildFlareArray = outResult.GetCarGameObject().GetComponentsInChildren(typeof(LensFlare));

        if (pChildFlareArray != null)
        {
            for (int i = 0; i < pChildFlareArray.Length; ++i)
            {
                LensFlare pLensFlare = pChildFlareArray[i] as LensFlare;

                pLensFlare.enabled = false;
            }
        }

        // Booster rendering is switched off after the cameras and flares, completing the static
        // showroom setup.
        outResult.RenderNomalBooster(false);
    }

    /// <summary>
    /// Fills the same 8-slot layout that GetPartsTypeFrom8 decodes, with each part's item id turned
    /// into an index through ItemMng.FindItemIndex. Slot 0, the body, is always 0. Slots 1 and 2
    /// both resolve the same uiWheel, matching how LoadParts derives the rear wheel from the
    /// front-wheel item.
    /// </summary>
    public static uint[] MakeCarPartsIndexTo8(ref GS_ST.EfCarInfo refCarInfo)
    {
        uint[] uiArrayPartsResult = new uint[8];

        //BODY
        uiArrayPartsResult[0] = (uint)0;

        //Front Wheel // FLWheel // FRWheel
        uiArrayPartsResult[1] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiWheel);

        //BLWheel // BRWheel
        uiArrayPartsResult[2] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiWheel);

        //WING
        uiArrayPartsResult[3] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiWing);

        //FRONT
        uiArrayPartsResult[4] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiFrontBumper);

        //BACK
        uiArrayPartsResult[5] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiRearBumper);

        //SIDE
        uiArrayPartsResult[6] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiSideSkirt);

        //TIRE
        uiArrayPartsResult[7] = DataMng.GetItemMng().FindItemIndex(refCarInfo.uiTire);

        return uiArrayPartsResult;
    }


    /// <summary>
    /// The result depends only on how ClassifyParts reads strFileName. For example, a name
    /// containing "_side" gives CP_SIDESKIRT, and an unrecognized name gives CP_EMPTY after
    /// ClassifyParts logs an error.
    /// </summary>
    public static GS_ST._CAR_PARTS_ GetPartsTypeForWriteServer(uint uItemIndex, ref string strFileName)
    {
        EnumCarPartsType EcpType = BoResourceManager.ClassifyParts(ref strFileName);

        GS_ST._CAR_PARTS_ result = ConvertPartsTypeForWriteServer(EcpType);

        return result;
    }

    /// <summary>
    /// Has the same mapping as ConvertPartType. All wheel positions go to CP_WHEEL, all wing
    /// variants to CP_WING, and BODY, TIRE and NONE to CP_EMPTY.
    /// </summary>
    public static GS_ST._CAR_PARTS_ ConvertPartsTypeForWriteServer(EnumCarPartsType ePartsType)
    {
        switch (ePartsType)
        {
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                {
                    return GS_ST._CAR_PARTS_.CP_FRONTBUMPER;
                }
            case EnumCarPartsType.CAR_PARTS_TYPE_BACK:
                {
                    return GS_ST._CAR_PARTS_.CP_REARBUMPER;
                }
            case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                {
                    return GS_ST._CAR_PARTS_.CP_SIDESKIRT;
                }
            case EnumCarPartsType.CAR_PARTS_TYPE_WING:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
            case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                {
                    return GS_ST._CAR_PARTS_.CP_WING;
                }
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
                {
                    return GS_ST._CAR_PARTS_.CP_WHEEL;
                }
        }

        return GS_ST._CAR_PARTS_.CP_EMPTY;
    }

}
