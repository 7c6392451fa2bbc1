/*
 * Shows the logged-in user's selected car on "Carpoint" and spins it. Initialize does nothing
 * until SceneHome reports a successful login. LocateCar turns a car id from the user's car list
 * into visual info. ShowCar replaces any earlier entity, parents the new one to Carpoint and turns
 * off its brake light and boosters. Update then rotates the entity 25 degrees per second about Y,
 * and does nothing until a car exists.
 */
using System;
using UnityEngine;

[AddComponentMenu("Starter/HomeStarter")]
public class HomeStarter : MonoBehaviour
{
	// 회전할 각도(DegreeY)
	private float m_rDegreeY = 0.0f;
	
	private BoVisualEntity m_pVisualEntity = null;
	
	// Use this for initialization
	void Start( )
	{
		useGUILayout = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		if ( m_pVisualEntity == null )
			return;
		
		// 회전 처리
		m_rDegreeY += ( 25.0f * Time.deltaTime );
		// Keeps the angle between 0 and 360.
		if ( m_rDegreeY >= 360.0f )
		{
			m_rDegreeY = 0.0f;
		}
		
		m_pVisualEntity.SetLocalRotation( 0.0f, m_rDegreeY, 0.0f );
	}
	
	public void Initialize()
	{
		// 로그인 전에는 보여줄 차량이 없다. 로그인이 끝나면 SceneHome 에서 LocateCar 를 부른다.
		SceneHome pSceneHome = ClientMain.GetScene( ESceneID.EScene_Home ) as SceneHome;
		if ( pSceneHome.IsLoginSuccess() == false )
			return;
		
		LocateCar( DataMng.m_UserInfo.uiCarID );
	}
	
	// 내가 선택한 차를 보여준다.
	public void LocateCar( uint uCarID )
	{
		GS_ST.EfCarInfo efCarInfo = ( GS_ST.EfCarInfo )DataMng.GetMyHavingCarList().GetDataByIndex( uCarID );
		
		// The type is found through the item's position in the item list, as in
		// GarageStarter.LoadCar.
		EnumCarGameObjectType eCarType = BoResourceManager.GetCarType( ( uint )DataMng.GetItemMng().FindCarIndex( efCarInfo.uiCarID ) );
		ClientMain.DebugMsg( "CarType : " + eCarType.ToString() );
		
		uint[] arParts = BoResourceManager.MakeCarPartsIndexTo8( ref efCarInfo );
		
		BoUserCarVisualInfo pUserCarInfo = new BoUserCarVisualInfo();
		pUserCarInfo.m_eCarType = eCarType;
		pUserCarInfo.m_iBodyColor = Util.AddAlphaToColor( efCarInfo.iColor );
		Util.IntToColor( ref pUserCarInfo.m_colParts, efCarInfo.iTuneColor );
		
		pUserCarInfo.Initialize( arParts );
		
		ShowCar( DataMng.m_UserInfo.uiUID, ref pUserCarInfo );
	}
	
	// 차량을 만들어 Carpoint 에 세운다.
	protected void ShowCar( uint uUID, ref BoUserCarVisualInfo pUserCarInfo )
	{
		// The previous car object is destroyed first, so repeated calls leave one car on Carpoint.
		if ( m_pVisualEntity != null )
		{
			Destroy( m_pVisualEntity.GetCarGameObject() );
			m_pVisualEntity = null;
		}
		
		BoResourceManager.MakeVisualEntity( out m_pVisualEntity, uUID, ref pUserCarInfo );
		
		GameObject pGoCarPointPointer = GameObject.Find( "Carpoint" );
		// Without Carpoint, the new car is still made but stays where MakeVisualEntity put it.
		if ( pGoCarPointPointer == null )
		{
			Debug.LogError( "Not found CarPoint..." );
		}
		else
		{
			GameObject go = m_pVisualEntity.GetCarGameObject();
			go.transform.parent = pGoCarPointPointer.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
		}
		
		m_pVisualEntity.TurnOffBreakLight();
		m_pVisualEntity.TurnOffHyperBooster();
		m_pVisualEntity.TurnOffNormalBooster();
	}
}
