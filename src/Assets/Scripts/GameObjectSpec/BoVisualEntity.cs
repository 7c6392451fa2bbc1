/*
 * Wraps one BoUserCar and drives how it looks: building it with colors and parts, moving it,
 * finding and swapping parts, switching LOD, turning it on and off, and running timed visual
 * effects. CreateUserCar sets up the car and stores the slot index and LOD flag. It then calls
 * ChangeParts for each part, which finds the part's mount node through GetPartsGraphic and the
 * current part under it through GetPartsGameObject. ChangeVisualState records an effect state that
 * Update advances each frame, and SetLOD does nothing until that state is back to NONE. Nearly
 * every method dereferences m_pUserCar, so CreateUserCar must run first.
 */
using UnityEngine;



public class BoVisualEntity
{
    //===========================================
    // for flickering
    //===========================================
    float m_rAccuTimeForFlickering = 0.0f;
    /// <summary>
    /// Counts visibility toggles in the flickering effect. Update ends the effect once this reaches
    /// 8. RestoreFlckeringState resets it together with m_rAccuTimeForFlickering.
    /// </summary>
    int m_iAccuFlickeringCount = 0;
    //===========================================
    // ~for flickering
    //===========================================

    //===========================================
    // visual entity state
    //===========================================
    EnumVisualEntityState m_eVisualEntityState = EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE;
    //===========================================
    // ~visual entity state
    //===========================================

    //===========================================
    // LOD
    //===========================================
    bool m_bUseLOD = false;
    /// <summary>
    /// Index of the LOD that is shown now. SetForceLOD sets it to -1 for a moment so that SetLOD
    /// never treats the requested level as already applied.
    /// </summary>
    int m_iCurrentLevelOfDetail = 0;
    //===========================================
    // ~LOD
    //===========================================

    //===========================================
    // for vertex lit
    //===========================================
    bool m_bIsVerterxLitEffect = false;
    /// <summary>
    /// Seconds summed for the vertex-lit effects. The flag above holds which of the two looks was
    /// applied last, and Update alternates between them.
    /// </summary>
    float m_rAccuTimeForVertexLit = 0.0f;
    //===========================================
    // ~for vertex lit
    //===========================================

    //===========================================
    // user car
    //===========================================        
    BoUserCar m_pUserCar = null;
    //===========================================
    // ~user car
    //=========================================== 

    //===========================================
    // visible
    //===========================================           
    bool m_bIsVisible = true;
    /// <summary>
    /// m_bIsVisible is also the phase of the flickering effect, which Update flips on each toggle.
    /// m_bIsActive gates SetForceLOD, which does nothing while it is false.
    /// </summary>
    bool m_bIsActive = true;
    //===========================================
    // ~vsible
    //=========================================== 

    //===========================================
    // index relating to manager array
    //===========================================        
    int m_iSlotIndex = -1;
    //===========================================
    // ~index relating to manager array
    //=========================================== 

    //===========================================
    // original color
    //===========================================        
    Color m_colOriginalCar = Color.black;
    //===========================================
    // ~original color
    //=========================================== 

    public BoVisualEntity()
    {
        
    }

    /// <summary>
    /// Clears the car's contents through BoUserCar.DeleteAll but keeps the BoUserCar instance, so a
    /// later CreateUserCar reuses it. The slot index goes back to -1 and the effect state back to
    /// NONE.
    /// </summary>
    public void DeleteAll()
    {
        if (m_pUserCar != null)
        {
            m_pUserCar.DeleteAll();
        }

        m_iSlotIndex = -1;
        m_eVisualEntityState = EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE;
    }

    /// <summary>
    /// True as soon as a BoUserCar object exists. This says nothing about whether its GameObject
    /// has been built.
    /// </summary>
    public bool IsValid()
    {
        if (m_pUserCar != null)
            return true;

        return false;
    }

    public bool IsUseLOD()
    {
        return m_bUseLOD;
    }

    public int GetCurrentLOD()
    {
        return m_iCurrentLevelOfDetail;
    }

    public CAR_TYPE GetBoCarType()
    {
        return (m_pUserCar.BOCar.CarType);
    }

    public EnumCarGameObjectType GetCarGoType()
    {
        return ( m_pUserCar.GetUserCarType() );
    }

    public void SetParent(ref GameObject pParentRef)
    {
        // Reparents while keeping Unity's default of preserving world position. The ref parameter
        // is only read.
        GetCarGameObject().transform.parent = pParentRef.transform;
    }

    public void SetLocalRotation(float rDegreeX, float rDegreeY, float rDegreeZ)
    {
        Quaternion rot = Quaternion.Euler(rDegreeX,
                                          rDegreeY,
                                          rDegreeZ);

        GetCarGameObject().transform.localRotation = rot;
    }

    public Vector3 GetPosition()
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();

        return pCarGameObject.transform.position;
    }

    public Quaternion GetQuaternion()
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();

        return pCarGameObject.transform.rotation;
    }

    public Vector3 GetLocalPosition()
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();

        return pCarGameObject.transform.localPosition;
    }

    public void SetLocalPosition(ref Vector3 vecLocalPosition)
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();
        pCarGameObject.transform.localPosition = vecLocalPosition;
    }

    public void SetPosition(ref Vector3 vecPosition)
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();
        pCarGameObject.transform.position = vecPosition;
    }

    public void SetRotation( ref Quaternion qtRot )
    {
        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();
        pCarGameObject.transform.rotation = qtRot;
    }

    public BOCar GetBOCarComponent()
    {
        return m_pUserCar.BOCar;
    }

    public BODummyCar GetBODummyCarComponent()
    {
        return m_pUserCar.BODummyCar;
    }

    /// <summary>
    /// Finds the mount node of a part by one of three routes. Wheels come from the BOWheel graphic
    /// on the BOCar wheel transforms, and wings come from the BODummyCar wing array. Every other
    /// part is found by a child path under the car root, and null comes back when that path is
    /// missing.
    /// </summary>
    public GameObject GetPartsGraphic(EnumCarPartsType eParts)
    {
        GameObject pGameObjectRef = null;

        Transform     pPartsParentTr = null;
                
        switch (eParts)
        {
            // Only the four wheel types set pPartsParentTr here, so any other part type falls
            // through with it still null.
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL: pPartsParentTr = GetBOCarComponent().wheelFL;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL: pPartsParentTr = GetBOCarComponent().wheelFR;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL: pPartsParentTr = GetBOCarComponent().wheelBL;
                break;
            case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL: pPartsParentTr = GetBOCarComponent().wheelBR;
                break;
        }

        if (pPartsParentTr != null)
        {
            // Assumes each wheel transform carries a BOWheel component. The cast result is used
            // without a null check.
            BOWheel boWheelRef = (BOWheel)(pPartsParentTr.GetComponent(typeof(BOWheel)));
            pGameObjectRef = boWheelRef.GetWheelGraphic.gameObject;
            return pGameObjectRef;
        }


        // A single-element wing array stands for one centre wing. With more elements, index 0 is
        // the left wing and index 1 the right one. In that case a plain CAR_PARTS_TYPE_WING
        // request returns null.
        if (
           (eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING) || 
           (eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT) || 
           (eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT))
        {
            BODummyCar boDummyCarRef = GetBODummyCarComponent();

            if (boDummyCarRef.WingItemArray == null)
            {
                return null;
            }

            // For example, with Length 1, asking for WING_LEFT returns null and asking for WING
            // returns element 0.
            if (boDummyCarRef.WingItemArray.Length == 1)
            {
                if (eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING)
                {
                    return boDummyCarRef.WingItemArray[0].gameObject;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                if (boDummyCarRef.WingItemArray == null)
                {
                    return null;
                }

                if (boDummyCarRef.WingItemArray.Length == 0)
                {
                    return null;
                }

                if (eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT)
                {
                    return boDummyCarRef.WingItemArray[0].gameObject;
                }
                else if(eParts == EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT)
                {
                    return boDummyCarRef.WingItemArray[1].gameObject;
                }

                return null;
            }
        }


        if (pPartsParentTr != null)
        {
            return pPartsParentTr.gameObject;
        }

        // GetPartsGameObject 에서 가져온다. 
        GameObject pCarGameObject = GetCarGameObject();
        string strPath = string.Empty;

        //
        // 기본 차량
        //
        if ((GetBoCarType() == CAR_TYPE.CT_PLAYERCAR) && (eParts == EnumCarPartsType.CAR_PARTS_TYPE_BODY))
        {
            string strCarName = BoResourceManager.GetCarName(GetCarGoType());
            strPath = "Body/Model/" + strCarName + "_body";
        }
        else
        {
            strPath = BoResourceManager.GetPartsHierarchyPath( m_pUserCar.GetUserCarType() ,eParts);
        }

        // The path is relative to the car root, so it must not start with the root object's own
        // name.
        pPartsParentTr = pCarGameObject.transform.FindChild(strPath);
        if (pPartsParentTr == null)
        {
            Debug.Log("NULL : " + strPath);
            return null;
        }

        pGameObjectRef = pPartsParentTr.gameObject;

        return pGameObjectRef;
    }

    public void RenderNomalBooster(bool bOK)
    {
        m_pUserCar.BODummyCar.RenderNormalBooster(bOK);
    }

    public void RenderNormalBoosterForLOD(bool bOK)
    {
        // Passes the current LOD index so that BoUserCar can act on the booster of the model that
        // is being shown.
        m_pUserCar.RenderNormalBoosterForLOD(m_iCurrentLevelOfDetail, bOK);
    }

    public void DisableAllLensFlare()
    {
        // Turns off every LensFlare found in the car's hierarchy. The cast assumes each result is
        // a LensFlare, which the type filter guarantees.
        Component[] pairComponents = GetCarGameObject().GetComponentsInChildren(typeof(LensFlare));
        if (pairComponents != null)
        {
            for (int i = 0; i < pairComponents.Length; i++)
            {
                LensFlare pLensFlare = pairComponents[i] as LensFlare;
                pLensFlare.enabled = false;
            }
        }
    }

    //
    //==========================================================================
    //
    public void LinkHierarchy(GameObject pParentGoPtr)
    {
        GameObject pCarGo = m_pUserCar.GetCarGameObject();
        // SetPosition writes the world position, so after reparenting the car sits at the world
        // origin rather than at the parent's local origin.
        pCarGo.transform.parent = pParentGoPtr.transform;
        Vector3 vecIdentity = Vector3.zero;
        SetPosition(ref vecIdentity);
    }

    /// <summary>
    /// Builds a car from a packed visual description. The int body color is unpacked, and the core
    /// overload builds the car. Then every part slot except body and tire gets its part through
    /// ChangeParts, using the shared parts color, and the body is tinted last. For non-player cars,
    /// projector children and BOCarCamera components are also turned off.
    /// </summary>
    public BoUserCar CreateUserCar(CAR_TYPE eCarType, ref string strName, ref BoUserCarVisualInfo pCarVisualInfoRef, int iPositionIndex, bool bUseLOD)
    {
        ClientMain.DebugMsg("CreateUserCar...." + strName);

        Color colCar = Color.red;
        Util.IntToColor(ref colCar, pCarVisualInfoRef.m_iBodyColor);

        CreateUserCar(eCarType, ref strName, ref colCar, pCarVisualInfoRef.m_eCarType, iPositionIndex, bUseLOD);

        ItemMng pItemMngRef = DataMng.GetItemMng();

        // Saves the unpacked body color so it can be brought back later. Nothing else in this
        // class reads it.
        m_colOriginalCar = colCar;
        
        // 부품 장착
        uint uPartsIndex = 0;
        EnumCarPartsType ePartsType = EnumCarPartsType.CAR_PARTS_TYPE_NONE;
        for (int i = 0; i < pCarVisualInfoRef.m_uPartsIndexArray.Length; i++)
        {
            // The loop index i is the position in m_uPartsIndexArray, and GetPartsTypeFrom12 maps
            // it to the part type.
            ePartsType = BoResourceManager.GetPartsTypeFrom12(i);
            // ChangeParts would also return early for body and tire, but skipping them here avoids
            // reading their index at all.
            if ((ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_BODY) || (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_TIRE))
            {
                continue;
            }

            uPartsIndex = pCarVisualInfoRef.m_uPartsIndexArray[i];
            
            ChangeParts(ePartsType, uPartsIndex, ref pCarVisualInfoRef.m_colParts);
        }

        // The body is tinted after the parts are applied. ChangeParts never replaces the body
        // node, so this call finds the final body renderer.
        ApplyColorToBody(ref colCar);

        if (eCarType != CAR_TYPE.CT_PLAYERCAR)
        {
            GameObject pCarGo = m_pUserCar.GetCarGameObject();
            // Only direct children of the car root are checked, and any whose name contains
            // "projector" is deactivated.
            for (int i = 0; i < pCarGo.transform.GetChildCount(); i++)
            {
                Transform pChildTr = pCarGo.transform.GetChild(i);
                if (pChildTr.name.Contains("projector") == true)
                {
                    pChildTr.gameObject.active = false;
                }
            }
        }

        if (eCarType != CAR_TYPE.CT_PLAYERCAR)
        {
            // Car cameras are left running only on the player car, so other cars cannot take over
            // the view.
            Component[] pairComponents = GetCarGameObject().GetComponentsInChildren(typeof(BOCarCamera));
            if (pairComponents != null)
            {
                for (int i = 0; i < pairComponents.Length; i++)
                {
                    BOCarCamera pBOCarCamera = pairComponents[i] as BOCarCamera;
                    pBOCarCamera.enabled = false;
                }
            }
        }

        ClientMain.DebugMsg("EndUserCar...." + strName);

        return m_pUserCar;
    }

    public void ConvertSetCarType( CAR_TYPE eSetCarType )
    {
        Debug.Log("ConvertSetCarType : From --> " + this.m_pUserCar.BOCar.CarType.ToString() + ",  To --> " + eSetCarType.ToString());
        // Reinitialises the dummy-car component for the new type and then resets the BOCar. The
        // existing GameObject and parts are kept.
        this.m_pUserCar.BODummyCar.Initialize( this, eSetCarType);

        this.m_pUserCar.BOCar.ResetCar();
    }

    /// <summary>
    /// Core build step. It creates the BoUserCar only on first use and reuses it after that. It
    /// stores the slot index and LOD flag before calling Initialize, because both are handed to it.
    /// BODummyCar.Initialize receives this entity, so it has to run after the car object exists.
    /// </summary>
    public BoUserCar CreateUserCar( CAR_TYPE eCarType, 
                                    ref string strName, 
                                    ref Color colCar,
                                    EnumCarGameObjectType eCarGoType, 
                                    int iPositionIndex, 
                                    bool bUseLOD)
    {
        if (m_pUserCar == null)
        {
            m_pUserCar = new BoUserCar();
        }

        m_iSlotIndex = iPositionIndex;
        m_bUseLOD = bUseLOD;
        m_pUserCar.Initialize(eCarType, ref strName, ref colCar, eCarGoType, m_iSlotIndex, bUseLOD);

        // Initialize Car
        m_pUserCar.BODummyCar.Initialize(this, eCarType);

        // Show cars start with the normal booster hidden and the brake light off.
        if (eCarType == CAR_TYPE.CT_SHOWCAR)
        {
            TurnOffNormalBooster();
            TurnOffBreakLight();
        }


        return m_pUserCar;
    }

    public void BuildForRacing()
    {

    }

    private void Optimize()
    {
    }

    void ComputeFirstOriginalRendererState()
    {
    }

    void ComputeShieldState()
    {
    }

    void ChangeVisualStateToSheild()
    {        
    }

    void ChangeVisualStateToOriginal()
    {        
    }

    void ChangeVisualStateToFlickering()
    {
    }   

    void ChangeVisualStateToVertexLitFlickering()
    {
        // The vertex-lit flickering effect starts with the vertex-lit look, and Update then
        // alternates it.
        ChangeVisualStateToVertexLit();
    }
    
    void ChangeVisualStateToVertexLit()
    {
   }

    // 20120306
    public void ChangeVisualState(EnumVisualEntityState eState, bool bForced)
    {
        // Asking again for the state that is already set does nothing. It neither restarts timers
        // nor reapplies visuals.
        if (m_eVisualEntityState == eState)
        {
            return;
        }

        // 보기 시점이 Bumper view이면 return
        if (IsPlayer() && m_pUserCar.BODummyCar.GetCarCameraViewType() == VIEW_TYPE.BUMPER_VIEW)
        {
            return;
        }

        // shield state이면 무조건 강제를 설정 
        if (eState == EnumVisualEntityState.VISUAL_ENTITY_STATE_SHIELD)
        {
            // flicking state 이였으면 원상 복귀
            if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_FLICKERING)
            {
                GameObject pCarGameObject = GetCarGameObject();
                if (pCarGameObject != null)
                {
                    RestoreFlckeringState(ref pCarGameObject);
                }
            }

            // A shield request always counts as forced, so it can replace any other state. If the
            // car was flickering, it is first made visible again.
            bForced = true;
        }

        // 강제 사항이 아니며, 지금 shield이면 다른 state변경은 false
        if (bForced == false)
        {
            // shield이면 변경 못시킴
            if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_SHIELD &&
                eState != EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE)
            {
                return;
            }

            // 현재 state가 flicking이고 new state가 플리킹이 아니면 원상 복구
            if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_FLICKERING)
            {
                GameObject pCarGameObject = GetCarGameObject();
                if (pCarGameObject != null)
                {
                    RestoreFlckeringState(ref pCarGameObject);
                    return;
                }
            }
        }

        // shield
        if (eState == EnumVisualEntityState.VISUAL_ENTITY_STATE_SHIELD)
        {
            ChangeVisualStateToSheild();
        }
        // flicking
        else if (eState == EnumVisualEntityState.VISUAL_ENTITY_STATE_FLICKERING)
        {
            ChangeVisualStateToFlickering();
        }
        // vertex lit
        else if (eState == EnumVisualEntityState.VISUAL_ENTITY_STATE_VERTEX_LIT)
        {
            ChangeVisualStateToVertexLit();
        }
        // vertex lit flickering
        else if (eState == EnumVisualEntityState.VISUAL_ENTITY_STATE_VERTEX_LIT_FLICKERING)
        {
            ChangeVisualStateToVertexLitFlickering();
        }
        // 원상 복귀
        else
        {
            ChangeVisualStateToOriginal();
        }

        // The new state is recorded only after its look has been applied. Update reads this field
        // to drive the timed effects.
        m_eVisualEntityState = eState;
    }

    //
    //============================================================================
    //
    public GameObject GetPartsGameObject(EnumCarPartsType ePartsType)
    {
        GameObject pPartsGo = GetAppliedPartsGameObjectInHierarchy(ePartsType);
        if (pPartsGo == null)
        {
            Debug.Log("Not find parent node...calling Dana!!" + ePartsType.ToString());
            return null;
        }

        // The body mount node is itself the body, so it is returned without searching its
        // children.
        if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_BODY)
        {
            return pPartsGo;
        }

        int iChildCount = pPartsGo.transform.GetChildCount();
        
        for (int i = 0; i < iChildCount; i++)
        {
            Transform pChildTr = pPartsGo.transform.GetChild(i);
            switch (ePartsType)
            {
                case EnumCarPartsType.CAR_PARTS_TYPE_BODY:
                    {
                        return pChildTr.gameObject;
                    }

                case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL:
                case EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL:
                    {
                        int iFound = pChildTr.name.IndexOf("frontwheel");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;

                case EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL:
                case EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL:
                    {
                        int iFound = pChildTr.name.IndexOf("rearwheel");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;

                case EnumCarPartsType.CAR_PARTS_TYPE_WING:
                case EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT:
                case EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT:
                    {
                        int iFound = pChildTr.name.IndexOf("wing");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;

                case EnumCarPartsType.CAR_PARTS_TYPE_FRONT:
                    {
                        int iFound = pChildTr.name.IndexOf("front");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;

                case EnumCarPartsType.CAR_PARTS_TYPE_BACK:
                    {
                        int iFound = pChildTr.name.IndexOf("back");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;

                case EnumCarPartsType.CAR_PARTS_TYPE_SIDE:
                    {
                        int iFound = pChildTr.name.IndexOf("side");
                        if (iFound >= 0)
                        {
                            return pChildTr.gameObject;
                        }
                    }
                    break;
                    
                // Tires are never replaced, so they have no part child to return.
                case EnumCarPartsType.CAR_PARTS_TYPE_TIRE:
                    {
                        return null;
                    }
            }
        }

        return null;
    }

    public GameObject GetAppliedPartsGameObjectInHierarchy(EnumCarPartsType ePartsType)
    {
        GameObject pGo = null;

        pGo = GetPartsGraphic(ePartsType);

        return pGo;
    }

    /// <summary>
    /// Tints the body renderer's material. It then tints every sibling under the body's parent
    /// whose name contains "body", which covers models split into several body meshes. Reading
    /// Renderer.material gives this renderer its own material copy, and each missing piece is
    /// logged and stops the method.
    /// </summary>
    public void ApplyColorToBody(ref Color colRef)
    {
        GameObject pBodyGo = GetPartsGameObject(EnumCarPartsType.CAR_PARTS_TYPE_BODY);
        if (pBodyGo == null)
        {
            Debug.LogError("Not found Body...calling Dana!!!");
            return;
        }

        Renderer rdUserCarBodyRef = (Renderer)(pBodyGo.GetComponent(typeof(Renderer)));
        if (rdUserCarBodyRef == null)
        {
            Debug.LogError("Not found renderer...calling Dana!!!");
            return;
        }

        if (rdUserCarBodyRef.sharedMaterial == null)
        {
            Debug.LogError("Not found material...calling Dana!!!");
            return;
        }
        rdUserCarBodyRef.material.color = colRef;

        rdUserCarBodyRef.sharedMaterial.color = colRef;

        //
        // 색상 적용은 리얼 보디랍니다. 
        //
        GameObject pBodyParentGo = pBodyGo.transform.parent.gameObject;
        int iChild = pBodyParentGo.transform.GetChildCount();

        for (int i = 0; i < iChild; i++)
        {
            Transform pChildTr = pBodyParentGo.transform.GetChild(i);
            // For example, siblings named "body_a" and "body_b" both get colRef, and a sibling
            // named "glass" is left alone.
            if (pChildTr.name.Contains("body") == true)
            {
                rdUserCarBodyRef = (Renderer)(pChildTr.gameObject.GetComponent(typeof(Renderer)));
                if (rdUserCarBodyRef == null)
                {
                    Debug.LogError("Not found renderer...calling dana!!!");
                    continue;
                }
                rdUserCarBodyRef.material.color = colRef;
            }
        }
    }

    public void ApplyColorToParts(ref Color colRef)
    {
        GameObject pPartsGo = null;
        EnumCarPartsType ePartsType = EnumCarPartsType.CAR_PARTS_TYPE_NONE;

        Renderer rdUserCarPartsRef = null;

        // Looks at the types that GetPartsTypeFrom12 returns for indices 5 to 10, six in all.
        // Types with no fitted part are skipped.
        for (int i = 5; i < 11; i++)
        {
            ePartsType = BoResourceManager.GetPartsTypeFrom12(i);

            pPartsGo = GetPartsGameObject(ePartsType);
            if (pPartsGo != null)
            {
                // Assumes every fitted part has a Renderer, because the result is used without a
                // null check.
                rdUserCarPartsRef = (Renderer)(pPartsGo.GetComponent(typeof(Renderer)));
                rdUserCarPartsRef.material.color = colRef;
            }
        }
    }

    public void ApplyColor(ref Color colBodyRef, ref Color colPartsRef)
    {
        this.ApplyColorToBody(ref colBodyRef);
        this.ApplyColorToParts(ref colPartsRef);
    }

    /// <summary>
    /// Destroys the currently fitted part, if any, and leaves its mount node in place so that
    /// ChangeParts can fit a new one there.
    /// </summary>
    public void DeleteParts(EnumCarPartsType ePartsType)
    {

        GameObject pPartsGo = GetPartsGameObject(ePartsType);

        if (pPartsGo != null)
        {
            Debug.Log("DeleteParts : " + ePartsType.ToString() + "  Name : " + pPartsGo.name);
            GameObject.DestroyObject(pPartsGo);
        }
    }

    /// <summary>
    /// Replaces the part in one slot with resource uPartsIndex. Index 0 means no part. For wheels,
    /// 0 is swapped for the car type's default wheel, and nothing happens if that default is also
    /// 0. For other parts, 0 removes the fitted part. The new part is copied from a loaded resource
    /// and placed under the mount node. It is then mirrored or rotated as needed, tinted, and only
    /// after that is the old part destroyed.
    /// </summary>
    public void ChangeParts(EnumCarPartsType ePartsType, uint uPartsIndex, ref Color colRef)
    {
        // 타이어는 바뀌지 않으며, 바디는 파츠가 존재하지 않습니다. 
        if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_TIRE || ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_BODY)
        {
            return;
        }

        string strHierarchy = BoResourceManager.GetPartsHierarchyPath(m_pUserCar.GetUserCarType() ,ePartsType);
        
        string strHierarchyPath = this.GetCarGameObject().name + "/" +  strHierarchy;

        GameObject pParts = GetAppliedPartsGameObjectInHierarchy(ePartsType);
        if (pParts == null)
        {
            return;
        }

        // The old part is looked up before the new one is parented to the same mount. If it were
        // looked up afterwards, the keyword search could find the new copy and destroy it.
        GameObject pExistingPartsGo = GetPartsGameObject(ePartsType);
        if (uPartsIndex == 0)
        {
            if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL || 
                ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL ||
                ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL ||
                ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL)
            {
                uPartsIndex = BoResourceManager.GetDefaultWheelIndex( m_pUserCar.GetUserCarType() );
                if (uPartsIndex == 0)
                {
                    return;
                }
            }
            else
            {
                DeleteParts(ePartsType);
                return;
            }
            
        }

        // The resource has to be loaded before any of the getters below is called with this index.
        BoResourceManager.LoadParts(uPartsIndex);

        GameObject pNewPartsGameObject = null;

        // Rear wheels and the right wing have their own resource variants. Every other part, front
        // wheels included, uses the general resource.
        if(ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL ||
            ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL)
        {
            pNewPartsGameObject = BoResourceManager.GetRearWheelGameObject(uPartsIndex);
        }
        else if( ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT )
        {
            pNewPartsGameObject = BoResourceManager.GetRightWingVisualParts(uPartsIndex).m_pResourceGameObject;
        }
        else
        {
            pNewPartsGameObject = BoResourceManager.GetPartsGameObject(uPartsIndex);
        }

        if (pNewPartsGameObject == null)
        {
            Debug.Log(ePartsType.ToString());
            Debug.Log(uPartsIndex);
            Debug.LogError("Not found Parts...calling Dana!!!");
            return;
        }

        GameObject pGo = (GameObject)GameObject.Instantiate(pNewPartsGameObject);
        pGo.transform.parent = pParts.transform;

        // 좌우
        if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL ||
            ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL)
        {
            Vector3 vecScale = Vector3.zero;
            Quaternion rot = Quaternion.identity;

            if (m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01 ||
                m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02 ||
                m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03)
            {
                vecScale.x = 1.0f;
                vecScale.y = 1.0f;
                vecScale.z = 1.0f;

                if (m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02 ||
                    m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03)
                {
                    rot = Quaternion.Euler(300.0f, 180.0f, 0.0f);
                }
                else
                {
                    rot = Quaternion.Euler(270.0f, 180.0f, 0.0f);
                }
            }
            else
            {
                vecScale.x = -1.0f;
                vecScale.y = 1.0f;
                vecScale.z = 1.0f;

                rot = Quaternion.Euler(270.0f, 0.0f, 0.0f);
            }


            pGo.transform.localScale = vecScale;

            Vector3 pos = pNewPartsGameObject.transform.localPosition;
            pos.x *= -1.0f; 
            pGo.transform.localPosition = pos;

            pGo.transform.localRotation = rot;
            
        }
        else
        {
            pGo.transform.localPosition = pNewPartsGameObject.transform.localPosition;
            pGo.transform.localRotation = pNewPartsGameObject.transform.localRotation;
        } 
        
        // 한번만 돌림... 우측 바퀴
        if (m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR02 ||
            m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_EWCAR03)
            if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL ||
               ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL)
            {
                Quaternion rot = Quaternion.identity;
                rot = Quaternion.Euler(300.0f, 0.0f, 0.0f);
                pGo.transform.localRotation = rot;
            }

        // 스케일 비율 보정
        if (m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR01 ||
            m_pUserCar.GetUserCarType() == EnumCarGameObjectType.CAR_GO_TYPE_MHCAR02)
        {
            if (ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL ||
                ePartsType == EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL)
            {
                Vector3 pos = pGo.transform.localPosition;
                pos.x *= 1.11f;
                pGo.transform.localPosition = pos;
            }
        }

        // Only parts that are not wheels take colRef. Wheels keep their resource materials.
        if (ePartsType != EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL &&
            ePartsType != EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL &&
            ePartsType != EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL &&
            ePartsType != EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL)
        {
            Renderer rdUserCarPartsRef = (Renderer)(pGo.GetComponent(typeof(Renderer)));


            if (rdUserCarPartsRef == null)
            {
                Debug.LogError("Error");
            }

            rdUserCarPartsRef.material.color = colRef;
        }

        if (pExistingPartsGo != null)
        {
            GameObject.DestroyObject(pExistingPartsGo);

        }

        // The new part goes on layer 8, the same layer SetLOD puts on the whole car hierarchy. It
        // receives shadows but does not cast them. This assumes the root of the part copy has a
        // Renderer.
        pGo.layer = 8;

        Renderer ren = (Renderer)(pGo.GetComponent(typeof(Renderer)));
        ren.castShadows = false;
        ren.receiveShadows = true;
    }

    // SetLOD()를 한 후 호출해야 기존 모델 버튼락 제거가 제대로 이루어 진다.
    public void SetForceLOD(int iNumLOD)
    {
        if (m_bIsActive == false)
        {
            return;
        }

        // Turns off every LOD from 0 to 2 except the one asked for. Resetting the current LOD to
        // -1 then makes SetLOD treat the request as a change and apply it. The method does nothing
        // while the entity is inactive.
        for (int i = 0; i < 3; i++)
        {
            if (i != iNumLOD)
            {
                GetUserCar().DisableLOD(i);
            }
        }

        m_iCurrentLevelOfDetail = -1;
        SetLOD(iNumLOD);
    }

    public void SetLOD(int iNumLOD)
    {
        // SetLOD does nothing when LOD use is off, when the level is already current, or while any
        // visual effect state other than NONE is running.
        if (m_bUseLOD == false)
        {
            return;
        }

        if (m_iCurrentLevelOfDetail == iNumLOD)
        {
            return;
        }

        if (m_eVisualEntityState != EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE)
        {
            return;
        }

        // BoUserCar gets both the old and the new level, so it can switch from one model to the
        // other. The field is updated only after that call.
        m_pUserCar.SetLOD(m_iCurrentLevelOfDetail, iNumLOD);
        m_iCurrentLevelOfDetail = iNumLOD;

        GameObject pCarGameObject = m_pUserCar.GetCarGameObject();
        pCarGameObject.layer = 8;

        // Gives layer 8 to the root and every descendant Transform, so that model parts switched
        // on by the LOD change are on the same layer as the rest.
        Component[] pairComponents = pCarGameObject.GetComponentsInChildren(typeof(Transform));
        foreach (Transform pComponentCasted in pairComponents)
        {
            pComponentCasted.gameObject.layer = 8;
        }
    }

    public  void SetLocalPositionOffsetY(float rOffsetValue)
    {
        Vector3 vecLocalPosition = GetLocalPosition();
        vecLocalPosition.y += rOffsetValue;
        SetLocalPosition(ref vecLocalPosition);
    }

    public void SetLocalPositionOffsetZ(float rOffsetValue)
    {
        Vector3 vecLocalPosition = GetLocalPosition();
        vecLocalPosition.z += rOffsetValue;
        SetLocalPosition( ref vecLocalPosition );
    }

    public void SetPositionOffsetZ(float rOffsetValue)
    {
        Vector3 vecPosition = GetPosition();
        vecPosition.z += rOffsetValue;
        SetPosition(ref vecPosition);
    }

    public BoUserCar GetUserCar()
    {
        return m_pUserCar;
    }

    public void        SetSlotIndex(int iIndex)
    {
        m_iSlotIndex = iIndex;
    }

    public int      GetSlotIndex()
    {
        return m_iSlotIndex;
    }

    public void SetVisible(bool bIsVisible)
    {
        // Passing the value the entity already has skips the BoUserCar call. The flickering effect
        // changes m_bIsVisible and renderers directly instead of going through this method.
        if (m_bIsVisible == bIsVisible)
            return;

        m_bIsVisible = bIsVisible;

        m_pUserCar.SetVisible(bIsVisible);
    }

    public bool IsVisible()
    {
        return m_bIsVisible;
    }

    public bool IsPlayer()
    {
        // Reads the car type from the BOCar component, so it needs a car that has been created.
        if (GetBoCarType() == CAR_TYPE.CT_PLAYERCAR)
        {
            return true;
        }

        return false;
    }

    public GameObject GetCarGameObject()
    {
        return m_pUserCar.GetCarGameObject();
    }

    public void TurnOffBreakLight()
    {
        GameObject pCarGameObject = GetCarGameObject();
        // Looks only for a direct child named "brake_light". If there is none, nothing happens.
        Transform pBreakLight = pCarGameObject.transform.Find("brake_light");
        if (pBreakLight)
        {
            Util.SetActive(pBreakLight, false);
        }
    }

    public void TurnOffNormalBooster()
    {
        m_pUserCar.BODummyCar.RenderNormalBooster(false);
    }

    public void TurnOffHyperBooster()
    {
        m_pUserCar.BODummyCar.RenderHyperBooster(false);
    }

    public void TurnOffBlobShadow()
    {
        // Looks only for a direct child named "blob shadow projector" and deactivates it if it
        // exists.
        Transform pBlobShadow = GetCarGameObject().transform.Find("blob shadow projector");
        if (pBlobShadow != null)
        {
            pBlobShadow.gameObject.active = false;
        }
    }

    /// <summary>
    /// Shows or hides the whole car hierarchy. When showing, m_bIsActive is set to true before
    /// SetForceLOD(2), because SetForceLOD does nothing while inactive. When hiding, SetForceLOD(2)
    /// runs while the entity still counts as active, and only then is everything disabled. Either
    /// way the hyper booster is reset.
    /// </summary>
    public void SetActive(bool bOK)
    {
        if (m_bIsActive == bOK)
        {
            return;
        }

        GameObject pCarGo = GetCarGameObject();
        if (bOK == true)
        {
            Util.EnableAllGameObject(ref pCarGo);
            m_bIsActive = true;

            // 카매니저에서만 처리 project manager에서는 호출됨....
            SetForceLOD(2);
        }
        else
        {
            // 모든 LOD를 해제
            SetForceLOD(2);

            Util.DisableAllGameObject(ref pCarGo);
        }

        m_pUserCar.BODummyCar.ResetHyperBooster();

        m_bIsActive = bOK;
    }

    /// <summary>
    /// Makes the car render again if a flicker left it hidden, and clears the flicker timer and
    /// toggle count. The effect state itself is left as it is.
    /// </summary>
    private void RestoreFlckeringState(ref GameObject pGoRef)
    {
        if (m_bIsVisible == false)
        {
            m_bIsVisible = true;

            Util.SetRender(pGoRef.transform, m_bIsVisible);
        }

        m_rAccuTimeForFlickering = 0.0f;
        m_iAccuFlickeringCount = 0;
    }

    //
    //============================================================================
    //
    public void Update()
    {
        // Each timed effect runs only while Camera.mainCamera exists, is enabled and has a BspTree
        // component. Otherwise its timer is paused for that frame.
        if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_FLICKERING)
        {
            // main camera check
            if (Camera.mainCamera == null ||
               Camera.mainCamera.enabled == false)
            {
                return;
            }

            BspTree pBspTreeRef = (BspTree)(Camera.mainCamera.GetComponent(typeof(BspTree)));
            if (pBspTreeRef == null)
            {
                return;
            }

            m_rAccuTimeForFlickering += Time.deltaTime;
            // Every 0.183 seconds the visibility flips, up to 8 flips. At the ninth interval the
            // car is made visible and the state returns to NONE, so the effect lasts about 9 ×
            // 0.183 = 1.65 seconds.
            if (m_rAccuTimeForFlickering >= 0.183f)
            {
                GameObject pCarGameObject = GetCarGameObject();

                // flickering is end
                if (m_iAccuFlickeringCount >= 8)
                {
                    RestoreFlckeringState(ref pCarGameObject);

                    m_eVisualEntityState = EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE;
                }
                // flickering is not end
                else
                {
                    m_bIsVisible = !m_bIsVisible;

                    Util.SetRender(pCarGameObject.transform, m_bIsVisible);

                    m_rAccuTimeForFlickering = 0.0f;
                    m_iAccuFlickeringCount++;
                }
            }
        }
        // 20120306
        else if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_VERTEX_LIT_FLICKERING)
        {
            // main camera check
            if (Camera.mainCamera == null ||
               Camera.mainCamera.enabled == false)
            {
                return;
            }

            BspTree pBspTreeRef = (BspTree)(Camera.mainCamera.GetComponent(typeof(BspTree)));
            if (pBspTreeRef == null)
            {
                return;
            }

            // Adds fixedDeltaTime on each call, whatever the real frame time is. The look
            // alternates on every call until 4.9999 seconds have been summed.
            m_rAccuTimeForVertexLit += Time.fixedDeltaTime;

            // 끝났음
            if (m_rAccuTimeForVertexLit >= 4.9999f)
            {
                // ChangeVisualState applies the original look and sets NONE. It may return early
                // for a player car in bumper view, which is why the fields are reset here as well.
                ChangeVisualState(EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE, false);

                m_bIsVerterxLitEffect = false;
                m_rAccuTimeForVertexLit = 0.0f;
                m_eVisualEntityState = EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE;
            }
            else
            {
                if (m_bIsVerterxLitEffect)
                {
                    ChangeVisualStateToOriginal();
                    m_bIsVerterxLitEffect = false;
                }
                else
                {
                    ChangeVisualStateToVertexLit();
                    m_bIsVerterxLitEffect = true;
                }
            }
        }
        // 20120306
        else if (m_eVisualEntityState == EnumVisualEntityState.VISUAL_ENTITY_STATE_VERTEX_LIT)
        {
            // main camera check
            if (Camera.mainCamera == null ||
               Camera.mainCamera.enabled == false)
            {
                return;
            }

            BspTree pBspTreeRef = (BspTree)(Camera.mainCamera.GetComponent(typeof(BspTree)));
            if (pBspTreeRef == null)
            {
                return;
            }

            m_rAccuTimeForVertexLit += Time.fixedDeltaTime;

            // Alternates every 0.3333 seconds of summed fixedDeltaTime. The first interval
            // switches to the vertex-lit look, and the next one switches back and ends the effect
            // with NONE. The timer is cleared after each interval.
            if (m_rAccuTimeForVertexLit >= 0.3333f)
            {
                if (m_bIsVerterxLitEffect)
                {
                    ChangeVisualStateToOriginal();
                    m_bIsVerterxLitEffect = false;
                    m_eVisualEntityState = EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE;
                }
                else
                {
                    ChangeVisualStateToVertexLit();
                    m_bIsVerterxLitEffect = true;
                }

                m_rAccuTimeForVertexLit = 0.0f;
            }
        }
    }
}
