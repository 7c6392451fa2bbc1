/*
 * Shows the user's current car on the scene object named Carpoint and spins that object around Y
 * at 25 degrees per second. Initialize builds the car and hides it, ShowCar later sets its
 * visibility, and each rebuild through LocateCar destroys the previous car object first.
 */
using System;
using UnityEngine;

[AddComponentMenu("Starter/TimeAttackStarter")]
public class TimeAttackStarter : MonoBehaviour
{
	// 회전할 각도(DegreeY)
	private float m_rDegreeY = 0.0f;
	private GameObject m_pCarPointPointer = null;
	
	private BoVisualEntity m_pVisualEntity = null;
	
	// Use this for initialization
	void Start( )
	{
		useGUILayout = false;
		
		m_pCarPointPointer = GameObject.Find( "Carpoint" );
		if ( m_pCarPointPointer == null )
		{
			Debug.LogError( "Not found CarPoint...calling Sam!!!" );
		}
	}
    
    // Update is called once per frame
    void Update()
    {
        // 회전 처리
        m_rDegreeY += ( 25.0f * Time.deltaTime );
        // Wraps by resetting to 0 instead of subtracting 360, so overshoot is dropped: 359.8 plus
        // 0.4 becomes 0, not 0.2. The write below needs Carpoint to exist.
        if ( m_rDegreeY >= 360.0f )
        {
            m_rDegreeY = 0.0f;
        }
        
        m_pCarPointPointer.transform.rotation = Quaternion.Euler( 0.0f, m_rDegreeY, 0.0f );
    }
	
	/// <summary>
	/// Does nothing before a car exists; lights, boosters and blob shadow are turned off again on
	/// each call.
	/// </summary>
	public void ShowCar( bool bOK )
	{
		if ( m_pVisualEntity == null )
			return;
			
		m_pVisualEntity.SetVisible( bOK );
		m_pVisualEntity.TurnOffBreakLight();
		m_pVisualEntity.TurnOffHyperBooster();
		m_pVisualEntity.TurnOffNormalBooster();
		m_pVisualEntity.TurnOffBlobShadow();
	}
	
	public void Initialize()
	{
		//	기초 차량을 셋팅한다.
		uint uCarID = DataMng.m_UserInfo.uiCarID;
		LocateCar( uCarID );
		
		m_pVisualEntity.SetVisible( false );
	}
	
	public void LocateCar( uint uCarID )
	{
		GS_ST.EfCarInfo efCarInfo = ( GS_ST.EfCarInfo )DataMng.GetMyHavingCarList().GetDataByIndex( uCarID );
		LocateCar( uCarID, ref efCarInfo );
	}
	
	/// <summary>
	/// The type comes from the item manager, the body colour passes through AddAlphaToColor, and
	/// the tune colour becomes the parts colour; the entity is made for the user's UID.
	/// </summary>
	public void LocateCar( uint uCarID, ref GS_ST.EfCarInfo oCarInfo )
	{
		ClientMain.DebugMsg( "LocateCar.........." );
		EnumCarGameObjectType eCarType = BoResourceManager.GetCarType( ( uint )DataMng.GetItemMng().FindCarIndex( oCarInfo.uiCarID ) );
		ClientMain.DebugMsg( "CarType : " + eCarType.ToString() );
		
		uint[] arParts = BoResourceManager.MakeCarPartsIndexTo8( ref oCarInfo );
		
		BoUserCarVisualInfo pUserCarInfo = new BoUserCarVisualInfo();
		pUserCarInfo.m_eCarType = eCarType;
		pUserCarInfo.m_iBodyColor = Util.AddAlphaToColor( oCarInfo.iColor );
		Util.IntToColor( ref pUserCarInfo.m_colParts, oCarInfo.iTuneColor );
		
		pUserCarInfo.Initialize( arParts );
		
		LocateVisualEntity( DataMng.m_UserInfo.uiUID, ref pUserCarInfo );
	}
	
	void LocateVisualEntity( uint uID, ref BoUserCarVisualInfo pUserCarInfo )
	{
		if ( m_pVisualEntity != null )
		{
			GameObject partsParent = m_pVisualEntity.GetCarGameObject();
			if ( partsParent != null )
			{
				// Detached before Destroy, which Unity defers to the end of the frame, so the old
				// car leaves Carpoint at once.
				partsParent.transform.parent = null;
				UnityEngine.Object.Destroy( partsParent );
			}
			
			m_pVisualEntity = null;
		}
		
		GameObject pGoCarPointPointer = GameObject.Find( "Carpoint" );
		
		BoResourceManager.MakeVisualEntity( out m_pVisualEntity, uID, ref pUserCarInfo );
		if ( m_pVisualEntity == null )
		{
			Debug.LogError( "calling Sam!!!" );
		}
		GameObject go = m_pVisualEntity.GetCarGameObject();
		go.transform.parent = pGoCarPointPointer.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;

		m_pVisualEntity.TurnOffBreakLight();
		m_pVisualEntity.TurnOffHyperBooster();
		m_pVisualEntity.TurnOffNormalBooster();
		m_pVisualEntity.TurnOffBlobShadow();
	}
}
