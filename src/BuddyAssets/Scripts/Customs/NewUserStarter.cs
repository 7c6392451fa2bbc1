using System;
using UnityEngine;

[AddComponentMenu("Starter/NewUserStarter")]
public class NewUserStarter : MonoBehaviour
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
		if ( m_rDegreeY >= 360.0f )
		{
			m_rDegreeY = 0.0f;
		}
		
		m_pVisualEntity.SetLocalRotation( 0.0f, m_rDegreeY, 0.0f );
	}
	
	// 처음 고를 수 있는 기본 차량(아이템 인덱스)을 기본 색상으로 보여준다. 아직 가진 차가 없다.
	public void LocateCar( uint uCarIndex )
	{
		BoUserCarVisualInfo pUserCarInfo = new BoUserCarVisualInfo();
		pUserCarInfo.Initialize( null );
		pUserCarInfo.m_eCarType = BoResourceManager.GetCarType( uCarIndex );
		pUserCarInfo.m_iBodyColor = BoResourceManager.GetDefaultColor( uCarIndex );
		
		if ( m_pVisualEntity != null )
		{
			Destroy( m_pVisualEntity.GetCarGameObject() );
			m_pVisualEntity = null;
		}
		
		BoResourceManager.MakeVisualEntity( out m_pVisualEntity, 0, ref pUserCarInfo );
		
		GameObject pGoCarPointPointer = GameObject.Find( "Carpoint" );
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
