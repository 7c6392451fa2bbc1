/*
 * Builds and switches the scene objects that draw one car, and keeps the part choices that
 * describe how that car looks. BoUserCar.Initialize creates a root instance from a resource array
 * and looks up its BOCar and BODummyCar components. When LOD is on, it also creates one child copy
 * for each extra mesh level and gathers the root's default parts. SetLOD then hides the current
 * level, shows the next, informs the dummy car and rebinds the wheel graphics, with level 0
 * meaning the root's own meshes. BoUserCarVisualInfo holds a car type, a body colour, a parts
 * colour and twelve part indices, and converts between 12- and 8-entry part arrays.
 */
using System.Collections;
using System;
using UnityEngine;

public class BoUserCar
{
    /// <summary>
    /// Indexed by LOD level 0 to 3 and filled by CollectInfoForLOD; ComputeWheelAnimationLOD reads
    /// the entry for the level passed to SetLOD.
    /// </summary>
    private Transform[] m_pFLWheelPtrArray = new Transform[4]; /* Wheel 은 Level Of Detail 상으로 없다고 가정한다 */
    private Transform[] m_pFRWheelPtrArray = new Transform[4];
    private Transform[] m_pBLWheelPtrArray = new Transform[4];
    private Transform[] m_pBRWheelPtrArray = new Transform[4];
    /// <summary>
    /// Holds up to two objects named "booster_lod" taken from the level-1 copy;
    /// RenderNormalBoosterForLOD switches every entry together.
    /// </summary>
    private ArrayList m_pNormalBoosterPointerArrayList = new ArrayList(2);
    private EnumCarGameObjectType m_eCarType;
    /// <summary>
    /// Initialize creates this root and DeleteAll destroys it; LOD copies are parented under it, so
    /// they go with it.
    /// </summary>
    private GameObject m_pTopBOCarGameObject; /* NOTE!!! TOP HIERARCHY YOU KNOW*/
    private BODummyCar m_pBODummyCarComponentPointer; /* Script Pointer */
    private BOCar m_pBOCarComponentPointer; /* Script Pointer */
    /// <summary>
    /// Sized to the mesh count per car minus one; a slot stays null when its resource mesh is
    /// missing.
    /// </summary>
    private GameObject[] m_pLevelOfDetailGameObjectArray; /* No 0 Index, So 0 --> 1 index */
    /// <summary>
    /// Slots 0, 1 and 2 hold the root's Body, booster_L and booster_R children; a slot stays null
    /// when that child is not found.
    /// </summary>
    private GameObject[] m_pDefaultLevelGameObjectArray; /* NOTE!! NO LOD, LOD POSSIBLE ONLY CAR GAMEOBJECTS RETRIEVED FROM RESOURECEMANAGER*/ /* 0 ~ size-1 */
    /************************************************************************/
    /* Method                                                               */
    /************************************************************************/
    public BODummyCar BODummyCar { get { return m_pBODummyCarComponentPointer; } }
    public BOCar BOCar { get { return m_pBOCarComponentPointer; } }

    /// <summary>
    /// Drops the component references first, so BOCar and BODummyCar return null afterwards; the
    /// arrays only lose their references, because their objects live under the destroyed root.
    /// </summary>
    public void DeleteAll()
    {
        m_pBOCarComponentPointer = null;
        m_pBODummyCarComponentPointer = null;

        // Uses UnityEngine.Object's bool conversion, which is false both for null and for an
        // object the engine has already destroyed.
        if (true == m_pTopBOCarGameObject)
        {
            UnityEngine.Object.DestroyObject(m_pTopBOCarGameObject);
            m_pTopBOCarGameObject = null;
        }
        if (null != m_pLevelOfDetailGameObjectArray)
        {
            for (int i = 0; i < m_pLevelOfDetailGameObjectArray.Length; ++i)
            {
                m_pLevelOfDetailGameObjectArray[i] = null;
            }
            m_pLevelOfDetailGameObjectArray = null;
        }
        if (null != m_pDefaultLevelGameObjectArray)
        {
            for (int i = 0; i < m_pDefaultLevelGameObjectArray.Length; ++i)
            {
                m_pDefaultLevelGameObjectArray[i] = null;
            }
            m_pDefaultLevelGameObjectArray = null;
        }

        m_pNormalBoosterPointerArrayList.Clear();
    }
    public bool IsValid()
    {
        if (null == m_pTopBOCarGameObject)
        {
            System.Diagnostics.Debug.Assert(null != m_pTopBOCarGameObject);
            return false;
        }
        return true;
    }
    /// <summary>
    /// For levels 0 to 3, finds the Body child of each level's object and stores its four wheel
    /// transforms; level 0 is the root itself, so levels 1 to 3 need LOD array slots 0 to 2.
    /// Returns early when the wheel animation level is 0, the same guard ComputeWheelAnimationLOD
    /// uses.
    /// </summary>
    private void CollectInfoForLOD()
    {
        if (0 == BoGraphicsSettings.GetWheelAnimationLevel())
        {
            return;
        }
        for (int i = 0; i < 4; ++i)
        {
            GameObject go = GetLevelOfDetailCarGameObject(i);
            GameObject ptrBody = go.transform.FindChild("Body").gameObject;
            /* 1. BL Wheel */
            Transform ptrTempTrans = ptrBody.transform.FindChild("BLWheel");
            m_pBLWheelPtrArray[i] = ptrTempTrans;
            /* 2. BR Wheel */
            ptrTempTrans = ptrBody.transform.FindChild("BRWheel");
            m_pBRWheelPtrArray[i] = ptrTempTrans;
           
            /* 3. FL Wheel */
            ptrTempTrans = ptrBody.transform.FindChild("FLWheel");
            m_pFLWheelPtrArray[i] = ptrTempTrans;
            
            /* 4. FR Wheel */
            ptrTempTrans = ptrBody.transform.FindChild("FRWheel");
            m_pFRWheelPtrArray[i] = ptrTempTrans;             
        }
    }
    /// <summary>
    /// Calls DeleteAll first, so a second call releases the previous instance. With bUseLOD,
    /// resource 0 becomes the root and resources 1 to N-1 become hidden child copies. Without it, a
    /// single prefab is chosen. Both paths then need a root and a BODummyCar before the
    /// per-car-type setup runs.
    /// </summary>
    public void Initialize(CAR_TYPE eSetCarType, ref string strName, ref Color colCar, EnumCarGameObjectType eCarGoType, int iSlotIndex, bool bUseLOD)
    {
        DeleteAll();
        m_eCarType = eCarGoType;
        LevelOfDetailResourceGameObjectArray pResourceCarGameObjectArray = BoResourceManager.GetCarGameObjectArray(eCarGoType);
        if (null != m_pTopBOCarGameObject)
        {
            GameObject.DestroyObject(m_pTopBOCarGameObject);
        }
        if (bUseLOD)
        {
            ClientMain.DebugMsg("For NorsaRa--->Msg");
            ClientMain.DebugMsg("Start LOD");
            ClientMain.DebugMsg("SimulCarType : " + eSetCarType.ToString());
            ClientMain.DebugMsg("CarModelType : " + eCarGoType.ToString());
            GameObject gameObject = null;
            // Resource 0 is the level-0 mesh, and the root is built from it.
            gameObject = pResourceCarGameObjectArray.GetResourceGameObject(0);
            m_pTopBOCarGameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
            m_pTopBOCarGameObject.name = strName;

            Transform ptrBoosterL = m_pTopBOCarGameObject.transform.FindChild("booster_L");
            if (null != ptrBoosterL)
            {
                GameObject.Destroy(ptrBoosterL.gameObject);
            }
            ptrBoosterL = m_pTopBOCarGameObject.transform.FindChild("booster_R");
            if (null != ptrBoosterL)
            {
                GameObject.Destroy(ptrBoosterL.gameObject);
            }

            m_pBOCarComponentPointer = m_pTopBOCarGameObject.GetComponent(typeof(BOCar)) as BOCar;
            m_pBODummyCarComponentPointer = m_pTopBOCarGameObject.GetComponent(typeof(BODummyCar)) as BODummyCar;
            // The found object's name becomes the prefix of every LOD child name, which
            // GetBodyGameObject later rebuilds as a path.
            GameObject boCarGameObject = GameObject.Find(m_pTopBOCarGameObject.name);
            // With N meshes per car there is one root plus N-1 copies; for example, N = 4 gives an
            // array of 3 holding levels 1 to 3.
            UInt32 uMaxMeshCount = BoGraphicsSettings.GetMeshCountPerCar() - 1;
            m_pLevelOfDetailGameObjectArray = new GameObject[uMaxMeshCount];
            Color colBlack = colCar;
            // Multiplying a Color by a float scales all four channels, alpha included; for
            // example, (1, 0.5, 0, 1) becomes (0.6, 0.3, 0, 0.6).
            colBlack *= 0.6f;
            for (int index = 1; index < BoGraphicsSettings.GetMeshCountPerCar(); ++index)
            {
                gameObject = pResourceCarGameObjectArray.GetResourceGameObject(index);
                if (null == gameObject)
                {
                    System.Diagnostics.Debug.Assert(null != gameObject);
                    ClientMain.DebugMsg("Error : Not found Mesh");
                    m_pLevelOfDetailGameObjectArray[index - 1] = null;
                    continue;
                }
                GameObject temporaryGameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
                // For example, a root named "CarA" gives "CarALOD2" at index 2; GetBodyGameObject
                // builds the same name, so both must stay in step.
                temporaryGameObject.name = boCarGameObject.name + "LOD" + index.ToString();
                temporaryGameObject.transform.parent = m_pTopBOCarGameObject.transform;
                // Parenting at the local origin makes the copy follow the root's transform.
                temporaryGameObject.transform.localPosition = Vector3.zero;

                m_pLevelOfDetailGameObjectArray[index - 1] = temporaryGameObject;
                //Find Body
                GameObject ptrBodyGameObject = GetBodyGameObject(index);
                if (null == ptrBodyGameObject)
                {
                    ClientMain.DebugMsg("Not found lod body...calling Cyvatix!!! : " + index.ToString());
                }
                // Tints every sibling of the body whose name contains "body" and whose material
                // has a _Color property; reading Renderer.material gives that renderer its own
                // material instance, so other cars sharing the mesh are not recoloured.
                GameObject ptrParentOfBodyGameObject = ptrBodyGameObject.transform.parent.gameObject;
                int iCount = ptrParentOfBodyGameObject.transform.GetChildCount();
                for (int i = 0; i < iCount; ++i)
                {
                    Transform ptrBody = ptrParentOfBodyGameObject.transform.GetChild(i);
                    if (ptrBody.name.Contains("body") && null != ptrBody.gameObject)
                    {
                        Renderer ren = ptrBody.gameObject.GetComponent(typeof(Renderer)) as Renderer;

                        if (null != ren && null != ren.material && ren.material.HasProperty("_Color"))
                        {
                            ren.material.color = colBlack;
                        }
                    }
                }
                // Only the level-1 copy is searched for boosters, and the search stops once two
                // are collected, so the list never holds more than two.
                if (1 == index)
                {
                    int iBoosterCount = temporaryGameObject.transform.GetChildCount();
                    //Find Booster
                    for (int index2 = 0; index2 < iBoosterCount; ++index2)
                    {
                        Transform ptrTemp2 = temporaryGameObject.transform.GetChild(index2);
                        if (0 == ptrTemp2.name.CompareTo("booster_lod"))
                        {
                            m_pNormalBoosterPointerArrayList.Add(ptrTemp2.gameObject);
                            if (2 == m_pNormalBoosterPointerArrayList.Count)
                            {
                                break;
                            }
                        }
                    }
                }

                // Every copy starts inactive; SetLOD activates one level at a time.
                Util.SetActive(temporaryGameObject.transform, false);
                ClientMain.DebugMsg("Car Make OK");
            }
            //Init For Default
            m_pDefaultLevelGameObjectArray = new GameObject[3];
            string[] ptrOnGameObjectName = new string[3] { "Body", "booster_L", "booster_R" };
            for (int i = 0; i < ptrOnGameObjectName.Length; ++i)
            {
                Transform ptrTemp = m_pTopBOCarGameObject.transform.FindChild(ptrOnGameObjectName[i]);
                if (null == ptrTemp)
                {
                    continue;
                }
                m_pDefaultLevelGameObjectArray[i] = ptrTemp.gameObject;
                Util.SetActive(ptrTemp, false);
            }
            ClientMain.DebugMsg("End LOD Info..." + strName);
        }
        else //LOD OFF
        {
            GameObject gameObject = null;
            // Show cars take resource 4 at either LOD setting; every other car type takes resource
            // 0.
            if (CAR_TYPE.CT_SHOWCAR == eSetCarType)
            {
                if (1 == BoGraphicsSettings.GetCarLevelOfDetailLevel())
                {
                    gameObject = pResourceCarGameObjectArray.GetResourceGameObject(4);
                }
                else
                {
                    gameObject = pResourceCarGameObjectArray.GetResourceGameObject(4);
                }
            }
            else
            {
                gameObject = pResourceCarGameObjectArray.GetResourceGameObject(0);
            }
            // A missing resource falls back to resource 0; only if that is also missing is no root
            // created.
            if (null == gameObject)
            {
                Debug.LogError("Not found Model...calling Cyvatix!!!");
                gameObject = pResourceCarGameObjectArray.GetResourceGameObject(0);
            }
            if (null == gameObject)
            {
                Debug.LogError("Not found play mesh...calling Cyvatix!!!" + m_eCarType.ToString());
            }
            if (null != gameObject)
            {

                m_pTopBOCarGameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
                m_pTopBOCarGameObject.name = strName;
                m_pBOCarComponentPointer = m_pTopBOCarGameObject.GetComponent(typeof(BOCar)) as BOCar;
                m_pBODummyCarComponentPointer = m_pTopBOCarGameObject.GetComponent(typeof(BODummyCar)) as BODummyCar;
            }
        }

        // The per-type setup below reads the root and its components, so a missing root or
        // BODummyCar ends Initialize here.
        if (null == m_pTopBOCarGameObject)
        {
            System.Diagnostics.Debug.Assert(null != m_pTopBOCarGameObject);
            Debug.Log("Not found BoCar-GameObject...calling Cyvatix!!!");
            return;
        }
        if (null == m_pBODummyCarComponentPointer)
        {
            System.Diagnostics.Debug.Assert(null != m_pBODummyCarComponentPointer);
            Debug.Log("Not found ray-dummy-component...calling Cyvatix!!");
            return;
        }
        Transform ptrModel = m_pTopBOCarGameObject.transform.FindChild("Body").FindChild("Model");
        Transform ptrShadow = null;

        // Show cars get gravity and any ConstantForce turned off on the root's rigidbody. Player
        // cars only look up the blob shadow projector. Every other type also disables that
        // projector's Projector component.
        if (CAR_TYPE.CT_SHOWCAR == eSetCarType)
        {
            GameObject pObject = this.GetCarGameObject();
            pObject.rigidbody.useGravity = false;
            if (null != pObject.constantForce)
            {
                pObject.constantForce.enabled = false;
            }
        }
        else if (CAR_TYPE.CT_PLAYERCAR == eSetCarType)
        {
            ptrShadow = GetCarGameObject().transform.FindChild("blob shadow projector");
        }
        else
        {
            ptrShadow = GetCarGameObject().transform.FindChild("blob shadow projector");
            Projector pShadow = ptrShadow.gameObject.GetComponent(typeof(Projector)) as Projector;
            if (null != pShadow)
            {
                pShadow.enabled = false;
            }
        }
    }
    /// <summary>
    /// A negative level hides the default objects and LOD slots 0 and 1 (levels 1 and 2); 0 hides
    /// the default objects; a positive n hides slot n-1, so n = 3 hides slot 2.
    /// </summary>
    public void DisableLOD(int iNumLOD)
    {
        if (0 > iNumLOD)
        {
            for (int i = 0; i < m_pDefaultLevelGameObjectArray.Length; ++i)
            {
                if (null == m_pDefaultLevelGameObjectArray[i])
                {
                    continue;
                }
                Util.SetActive(m_pDefaultLevelGameObjectArray[i].transform, false);
            }
            if (null != m_pLevelOfDetailGameObjectArray[0])
            {
                Util.SetActive(m_pLevelOfDetailGameObjectArray[0].transform, false);
            }
            if (null != m_pLevelOfDetailGameObjectArray[1])
            {
                Util.SetActive(m_pLevelOfDetailGameObjectArray[1].transform, false);
            }
            return;
        }
        if (0 == iNumLOD)
        {
            for (int i = 0; i < m_pDefaultLevelGameObjectArray.Length; ++i)
            {
                if (null == m_pDefaultLevelGameObjectArray[i])
                {
                    continue;
                }
                Util.SetActive(m_pDefaultLevelGameObjectArray[i].transform, false);
            }
        }
        else
        {
            if (null == m_pLevelOfDetailGameObjectArray)
            {
                return;
            }
            if (null != m_pLevelOfDetailGameObjectArray[iNumLOD - 1])
            {
                Util.SetActive(m_pLevelOfDetailGameObjectArray[iNumLOD - 1].transform, false);
            }
        }
    }
    /// <summary>
    /// Does nothing at level 0; at any other level it sets every collected booster object active or
    /// inactive according to bOK.
    /// </summary>
    public void RenderNormalBoosterForLOD(int iCurLOD, bool bOK)
    {
        if (0 == iCurLOD)
        {
            return;
        }
        for (int index = 0; index < m_pNormalBoosterPointerArrayList.Count; ++index)
        {
            GameObject ptrGo = m_pNormalBoosterPointerArrayList[index] as GameObject;
            if (null == ptrGo)
            {
                continue;
            }
            Util.SetActive(ptrGo.transform, bOK);
        }

    }
    /// <summary>
    /// Runs DisableLOD on the current level and then SetLOD, which disables the current level again
    /// before showing the next.
    /// </summary>
    public void SetForceLOD(int iCurrentLOD, int iNextLOD)
    {
        DisableLOD(iCurrentLOD);
        SetLOD(iCurrentLOD, iNextLOD);
    }
    /// <summary>
    /// Does nothing for a car built without LOD, since only the LOD path creates the array. The
    /// steps run in order: hide the current level, show the next, tell the dummy car, hide the
    /// normal boosters in the off or idle state, and rebind the wheels. For example, SetLOD(0, 2)
    /// hides the default parts, shows slot 1, passes 2 to the dummy car and reads the wheel arrays
    /// at index 2.
    /// </summary>
    public void SetLOD(int iCurrentLOD, int iNextLOD)
    {
        if (null == m_pLevelOfDetailGameObjectArray)
        {
            return;
        }
        DisableLOD(iCurrentLOD);
        if (0 == iNextLOD)
        {
            for (int i = 0; i < m_pDefaultLevelGameObjectArray.Length; ++i)
            {
                if (null == m_pDefaultLevelGameObjectArray[i])
                {
                    continue;
                }
                Util.SetActive(m_pDefaultLevelGameObjectArray[i].transform, true);
            }
        }
        else
        {
            if (null == m_pLevelOfDetailGameObjectArray)
            {
                return;
            }
            if (null != m_pLevelOfDetailGameObjectArray[iNextLOD - 1])
            {
                Util.SetActive(m_pLevelOfDetailGameObjectArray[iNextLOD - 1].transform, true);
            }
        }
        this.BODummyCar.SetLOD(iNextLOD);
        // This call only hides boosters; it never shows them.
        if (BOOSTER_STATE.BS_NORMAL_OFF == this.BOCar.BoosterState ||
            BOOSTER_STATE.BS_IDLE == this.BOCar.BoosterState
            )
        {
            RenderNormalBoosterForLOD(iNextLOD, false);
        }
        ComputeWheelAnimationLOD(iNextLOD);
    }
    /// <summary>
    /// Points each wheel script at the wheel transform stored for the level, so the level must be
    /// between 0 and 3. Only ScriptWheelFR is checked for null before all four are assigned.
    /// </summary>
    private void ComputeWheelAnimationLOD(int iLevel)
    {
        if (0 == BoGraphicsSettings.GetWheelAnimationLevel())
        {
            return;
        }
        /* Wheel Animation is OK */
        if (BOCar.ScriptWheelFR != null)
        {
            BOCar.ScriptWheelBL.graphic = m_pBLWheelPtrArray[iLevel];
            BOCar.ScriptWheelBR.graphic = m_pBRWheelPtrArray[iLevel];
            BOCar.ScriptWheelFL.graphic = m_pFLWheelPtrArray[iLevel];
            BOCar.ScriptWheelFR.graphic = m_pFRWheelPtrArray[iLevel];
        }
    }
    public void ConstructLevelOfDetailForDummyCar()
    {
    }
    /// <summary>
    /// Level 0 uses the part path directly under the root; level n puts the copy's name in front.
    /// For example, a root "CarA", level 2 and part path P give "CarALOD2/P". Transform.Find
    /// follows slash-separated paths through the hierarchy.
    /// </summary>
    public GameObject GetBodyGameObject(int iNumLOD)
    {
        GameObject gameObject = null;
        string PATH = String.Empty;
        string strFindPath = BoResourceManager.GetPartsHierarchyPath(m_eCarType, EnumCarPartsType.CAR_PARTS_TYPE_BODY);
        if (0 == iNumLOD)
        {
            PATH = strFindPath;
        }
        else
        {
            PATH = m_pTopBOCarGameObject.name + "LOD" + iNumLOD.ToString() + "/" + strFindPath;
        }
        gameObject = m_pTopBOCarGameObject.transform.Find(PATH).gameObject;
        return gameObject;
    }
    /// <summary>
    /// Only switches the BOCar component's car type to the network car value.
    /// </summary>
    public void EnableOtherCar()
    {
        m_pBOCarComponentPointer.CarType = CAR_TYPE.CT_NETCAR;

    }
    /// <summary>
    /// LOD copies keep names built from the root's name at Initialize time, while GetBodyGameObject
    /// builds paths from the current name.
    /// </summary>
    public void SetDummyCarName(ref String strName)
    {
        m_pTopBOCarGameObject.name = strName;
    }
    public GameObject GetCarGameObject() { return m_pTopBOCarGameObject; } /*	NOTE!!! TOP HIERARCHY YOU KNOW */
    /// <summary>
    /// Level 0 returns the root; level n returns slot n-1, which needs the LOD array from the LOD
    /// path.
    /// </summary>
    public GameObject GetLevelOfDetailCarGameObject(int iNumLOD)
    {
        if (0 == iNumLOD)
        {
            return m_pTopBOCarGameObject;
        }
        return m_pLevelOfDetailGameObjectArray[iNumLOD - 1];
    }

    public EnumCarGameObjectType GetUserCarType() { return m_eCarType; }

    /// <summary>
    /// Passes the root by reference to the Util helpers that enable or disable all game objects.
    /// </summary>
    public void SetVisible(bool bIsVisible)
    {
        if (false == bIsVisible)
        {
            Util.DisableAllGameObject(ref m_pTopBOCarGameObject);
        }
        else
        {
            Util.EnableAllGameObject(ref m_pTopBOCarGameObject);
        }
    }
}

/// <summary>
/// Part indices are stored in twelve slots, and the slot for each EnumCarPartsType comes from
/// BoResourceManager.GetPartsIndexFrom12.
/// </summary>
public class BoUserCarVisualInfo
{
    public EnumCarGameObjectType m_eCarType;
    /// <summary>
    /// Starts true and changes only through Enable and Disable; Copy and IsEqual ignore it.
    /// </summary>
    private bool m_bIsBlank = true;
    public UInt32[] m_uPartsIndexArray = new UInt32[12];
    /// <summary>
    /// -1 is the value before any colour is assigned.
    /// </summary>
    public int m_iBodyColor = -1;
    public Color m_colParts = Color.gray;

    public BoUserCarVisualInfo()
    {
    }

    public void Enable()
    {
        m_bIsBlank = false;
    }
    public void Disable()
    {
        m_bIsBlank = true;
    }
    public bool IsBlank()
    {
        return m_bIsBlank;
    }
    /// <summary>
    /// Every path first zeroes all twelve slots. A null input leaves them at zero, a 12-entry input
    /// is copied as is, an 8-entry input is expanded to twelve, and any other length leaves zeros.
    /// </summary>
    public void InitializeParts(UInt32[] uPartsIndexArray)
    {
        if (null == uPartsIndexArray)
        {
            for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
            {
                m_uPartsIndexArray[i] = 0;
            }
        }
        else
        {
            for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
            {
                m_uPartsIndexArray[i] = 0;
            }
            if (12 == uPartsIndexArray.Length)
            {
                for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
                {
                    m_uPartsIndexArray[i] = uPartsIndexArray[i];
                }
            }
            else if (8 == uPartsIndexArray.Length)
            {
                int ind = 0;
                EnumCarPartsType eCarPartsType = EnumCarPartsType.CAR_PARTS_TYPE_NONE;
                for (int i = 0; i < uPartsIndexArray.Length; ++i)
                {
                    // BoResourceManager maps each position of the 8-entry form to a part type. One
                    // front-left value fills both front wheels, and one rear-left value fills both
                    // rear wheels.
                    eCarPartsType = BoResourceManager.GetPartsTypeFrom8(i);
                    if (EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL == eCarPartsType) //FL
                    {
                        SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                        eCarPartsType = EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL;//FR
                        SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                        ++ind;
                    }
                    else if (EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL == eCarPartsType) //RL
                    {
                        SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                        eCarPartsType = EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL; //RR
                        SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                        ++ind;
                    }
                    else if (EnumCarPartsType.CAR_PARTS_TYPE_WING == eCarPartsType)
                    {
                        int iWingCount = BoResourceManager.GetWingCount(m_eCarType);
                        // A single-wing car stores the value in WING and zeroes the left and right
                        // slots. A two-wing car does the reverse; for example, value 7 gives WING
                        // 0, LEFT 7, RIGHT 7. Any other count only logs, leaving the wing slots at
                        // zero.
                        switch (iWingCount)
                        {
                            case 1:
                                SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                                SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT, 0);
                                SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, 0);
                                ind += 2;
                                break;
                            case 2:
                                SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING, 0);
                                SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT, uPartsIndexArray[i]);
                                SetPartsIndex(EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT, uPartsIndexArray[i]);
                                ind += 2;
                                break;
                            default:
                                Debug.Log("Wrong WingCount...calling Cyvatix!!!");
                                break;
                        }
                    }
                    else
                    {
                        SetPartsIndex(eCarPartsType, uPartsIndexArray[i]);
                    }
                    ++ind;
                }
            }
            else
            {
                for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
                {
                    m_uPartsIndexArray[i] = 0;
                }
            }
        }
    }
    public void Initialize(UInt32[] uPartsIndexArray)
    {
        InitializeParts(uPartsIndexArray);
    }
    public UInt32 GetPartsIndex(EnumCarPartsType eType)
    {
        // The mapped slot is used without a range check here, so it must lie between 0 and 11.
        int left = BoResourceManager.GetPartsIndexFrom12(eType);
        return m_uPartsIndexArray[left];
    }
    public void SetPartsIndex(EnumCarPartsType eType, UInt32 uIndex)
    {
        int left = BoResourceManager.GetPartsIndexFrom12(eType);
        m_uPartsIndexArray[left] = uIndex;
    }
    /// <summary>
    /// Copies the elements into this array rather than sharing pInfo's array, so later edits to
    /// pInfo do not show here; the blank flag is not copied.
    /// </summary>
    public void Copy(ref BoUserCarVisualInfo pInfo)
    {
        m_eCarType = pInfo.m_eCarType;
        m_iBodyColor = pInfo.m_iBodyColor;
        m_colParts = pInfo.m_colParts;
        for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
        {
            m_uPartsIndexArray[i] = pInfo.m_uPartsIndexArray[i];
        }
    }
    /// <summary>
    /// Compares the type, the body colour and all twelve slots; m_colParts and the blank flag play
    /// no part.
    /// </summary>
    public bool IsEqual(ref BoUserCarVisualInfo pInfo)
    {
        if (m_eCarType == pInfo.m_eCarType &&
            m_iBodyColor == pInfo.m_iBodyColor)
        {
            for (int i = 0; i < m_uPartsIndexArray.Length; ++i)
            {
                if (m_uPartsIndexArray[i] != pInfo.m_uPartsIndexArray[i])
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// A wrong size only logs an error; writing still continues, so an array shorter than 8 throws
    /// IndexOutOfRangeException. Slots 2, 4 and 7 are not packed: single-wing cars take the wing
    /// from slot 5, and all other cars take it from slot 6.
    /// </summary>
    public void ConvertPartIndexTo8(UInt32[] uResultArray) /* parameter size equal 8 */
    {
        if (8 != uResultArray.Length)
        {
            Debug.LogError("Wrong Size...calling Cyvatix!!!");
        }
        int iWingCount = BoResourceManager.GetWingCount(m_eCarType);
        uResultArray[0] = m_uPartsIndexArray[0]; //Body
        uResultArray[1] = m_uPartsIndexArray[1]; //LWheel
        uResultArray[2] = m_uPartsIndexArray[3]; //RWheel
        switch (iWingCount)
        {
            case 1:
                uResultArray[3] = m_uPartsIndexArray[5]; /* WingDesign */
                break;
            default:
                uResultArray[3] = m_uPartsIndexArray[6]; /* WingDesign */
                break;
        }
        uResultArray[4] = m_uPartsIndexArray[8]; /* Bumper*/
        uResultArray[5] = m_uPartsIndexArray[9]; /* Hood */
        uResultArray[6] = m_uPartsIndexArray[10]; /* Nitro */
        uResultArray[7] = m_uPartsIndexArray[11]; /* Exhaust_pipe */
    }
}
