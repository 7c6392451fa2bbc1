/*
 * Spins the garage turntable and puts the player's car on it. Start finds the "Carpoint" object
 * and stores its starting angles; Update then turns it 25 degrees per second about Y while the
 * state is GARAGE_STATE_NORMAL and auto-rotation has not been stopped. LoadCar builds visual info
 * from a car record into slot 0 of BoPlayerCarList and parents that entity to Carpoint, so the car
 * turns with the turntable. The color methods then recolor the slot-0 entity and can write the
 * color back into its visual info.
 */
using System;
using UnityEngine;


[AddComponentMenu ("Starter/GarageStarter")]
public class GarageStarter : MonoBehaviour
{
    // 차량 교체 연출 (레벨에서 지정한다. 재생중에는 차량 교체, 색칠을 받지 않는다)
    public Animation ChangeCarAnimation;

    /// <summary>
    /// Angles written to Carpoint each frame. They are kept here instead of read back, so the Y
    /// value keeps growing past 360 without wrapping.
    /// </summary>
    private Vector3 m_vecCurrentEuler = Vector3.zero;
    /// <summary>
    /// The angles Carpoint had at Start; ResetRotatePane goes back to them.
    /// </summary>
    private Vector3 m_vecInitRotateEuler = Vector3.zero;

    // 차량이 올라가는 회전판
    private GameObject m_pRotateGoPointer = null;
    /// <summary>
    /// Set by StopAutoRotatePane. While it is true, Update skips the spin whatever the garage state
    /// is.
    /// </summary>
    private bool m_bStopAutoRotatePane = false;

    /// <summary>
    /// Any state other than NORMAL also stops the spin in Update.
    /// </summary>
    private EnumGarageState m_eGarageState = EnumGarageState.GARAGE_STATE_NORMAL;

    #region Parts View
    public enum EnumGarageState
    {
        GARAGE_STATE_NORMAL = 0,
        GARAGE_STATE_PARTSVIEW_INIT = 1,
    }

    /// <summary>
    /// Does nothing before Start has found Carpoint, or when Start could not find it.
    /// </summary>
    public void ResetRotatePane()
    {
        if(m_pRotateGoPointer == null)
            return;

        m_vecCurrentEuler = m_vecInitRotateEuler;
        m_pRotateGoPointer.transform.localEulerAngles = m_vecCurrentEuler;
    }

    public void StopAutoRotatePane()
    {
        m_bStopAutoRotatePane = true;
    }

    public void StartAutoRotatePane()
    {
        m_bStopAutoRotatePane = false;
    }

    // 부품 보기(pCameraPtr : 파츠 카메라, GarageGUI 가 켠다)에서는 회전판을 멈춘다.
    public void ForceChageState( EnumGarageState eState, Camera pCameraPtr )
    {
        // Only the state is stored. Update reads it and stops the turntable outside
        // GARAGE_STATE_NORMAL.
        m_eGarageState = eState;
    }
    #endregion Parts View

    // Use this for initialization
    void Start()
    {
        // If Carpoint is missing, the pointer stays null, so Update and ResetRotatePane skip all
        // turntable work.
        m_pRotateGoPointer = GameObject.Find( "Carpoint" );
        if ( m_pRotateGoPointer == null )
        {
            Debug.LogError( "Not found CarPoint..." );
            return;
        }

        m_vecCurrentEuler = m_pRotateGoPointer.transform.localEulerAngles;
        m_vecInitRotateEuler = m_vecCurrentEuler;
    }

    // Update is called once per frame
    void Update()
    {
        if ( m_pRotateGoPointer != null && m_eGarageState == EnumGarageState.GARAGE_STATE_NORMAL && m_bStopAutoRotatePane == false )
        {
            // At 25 degrees per second, a 60 fps frame adds about 0.42 degrees.
            m_vecCurrentEuler.y += Time.deltaTime * 25f;
            m_pRotateGoPointer.transform.localEulerAngles = m_vecCurrentEuler;
        }
    }

    #region Car Visual
    // 기지에 들어오면 현재 선택된 차량을 올린다.
    public void CreateCar()
    {
        GS_ST.EfCarInfo user_car = DataMng.GetItemMng().GetSelectedCarInfo();
        LoadCar( ref user_car, false );
    }

    // 차량 정보로 0번 플레이어 차량을 만들고 회전판 위에 올린다.
    public void LoadCar( ref GS_ST.EfCarInfo oCarInfo, bool bPlayAnimation )
    {
        BoUserCarVisualInfo pUserCarInfo = new BoUserCarVisualInfo();
        // The car type comes from the item's position in the item list, which is found from the
        // record's car id.
        pUserCarInfo.m_eCarType = BoResourceManager.GetCarType( ( uint )DataMng.GetItemMng().FindCarIndex( oCarInfo.uiCarID ) );
        // The body color gets alpha added as an int. The tune color is unpacked into the
        // m_colParts Color.
        pUserCarInfo.m_iBodyColor = Util.AddAlphaToColor( oCarInfo.iColor );
        Util.IntToColor( ref pUserCarInfo.m_colParts, oCarInfo.iTuneColor );
        // The parts indices come from MakeCarPartsIndexTo8 and are passed to Initialize after the
        // type and colors are set.
        pUserCarInfo.Initialize( BoResourceManager.MakeCarPartsIndexTo8( ref oCarInfo ) );

        // The info goes into slot 0, and that slot is made current before its entity is committed;
        // GetVisualEntity(0) below reads that same slot.
        BoPlayerCarList.SetPlayerCarVisualInfo( 0, ref pUserCarInfo );
        BoPlayerCarList.SetCurrentSelectedCarIndex( 0 );
        BoPlayerCarList.CommitVisualEntityGameObject( 0 );

        BoVisualEntity pVisualEntity = BoPlayerCarList.GetVisualEntity( 0 );
        GameObject pGoParent = GameObject.Find( "Carpoint" );
        Vector3 vecZero = Vector3.zero;

        // Without Carpoint, the car is not parented and keeps its own position and rotation.
        if ( pGoParent != null )
        {
            pVisualEntity.SetParent( ref pGoParent );
            pVisualEntity.SetLocalPosition( ref vecZero );
            pVisualEntity.SetLocalRotation( 0.0f, 0.0f, 0.0f );
        }
        pVisualEntity.RenderNomalBooster( false );
        pVisualEntity.DisableAllLensFlare();

        // The swap animation plays only when the caller asks for it and only if the level assigned
        // one.
        if ( bPlayAnimation == true && ChangeCarAnimation != null )
        {
            ChangeCarAnimation.Play();
        }
    }

    /// <summary>
    /// Returns false when no animation is assigned, so callers can ask without a null check.
    /// </summary>
    public bool IsPalying()
    {
        if ( ChangeCarAnimation == null )
            return false;

        return ChangeCarAnimation.isPlaying;
    }

    // 칠해보던 색을 차량 정보에 저장된 색으로 되돌린다.
    public void RestoreBodyColorFromInfo()
    {
        Color colTmp = Color.red;
        Util.IntToColor( ref colTmp, DataMng.GetItemMng().GetSelectedCarInfo().iColor );
        // Passing true also writes the restored color back into the slot-0 visual info.
        ApplyColorToBody( ref colTmp, true );
    }

    public void RestorePartsColorFromInfo()
    {
        Color colTmp = Color.gray;
        Util.IntToColor( ref colTmp, DataMng.GetItemMng().GetSelectedCarInfo().iTuneColor );
        ApplyColorToParts( ref colTmp, true );
    }

    // bSaveToInfo : 0번 플레이어 차량 정보에도 기록한다. (false 이면 미리보기)
    public void ApplyColorToBody( ref Color colRef, bool bSaveToInfo )
    {
        // Alpha is forced to 1 through the ref, so the caller's Color changes too.
        colRef.a = 1.0f;
        BoPlayerCarList.GetVisualEntity( 0 ).ApplyColorToBody( ref colRef );

        // The body color is stored packed into an int, while the parts method stores its Color as
        // is.
        if ( bSaveToInfo == true )
            BoPlayerCarList.GetPlayerCarVisualInfo( 0 ).m_iBodyColor = Util.ColorToInt( ref colRef );
    }

    public void ApplyColorToParts( ref Color colRef, bool bSaveToInfo )
    {
        colRef.a = 1.0f;
        BoPlayerCarList.GetVisualEntity( 0 ).ApplyColorToParts( ref colRef );

        if ( bSaveToInfo == true )
            BoPlayerCarList.GetPlayerCarVisualInfo( 0 ).m_colParts = colRef;
    }
    #endregion Car Visual
}
