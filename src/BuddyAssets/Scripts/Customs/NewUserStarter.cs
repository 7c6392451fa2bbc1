using System;
using UnityEngine;

[AddComponentMenu("Starter/NewUserStarter")]
public class NewUserStarter : HomeStarter
{
	// 처음 고를 수 있는 기본 차량(아이템 인덱스)을 기본 색상으로 보여준다. 아직 가진 차가 없다.
	public new void LocateCar( uint uCarIndex )
	{
		BoUserCarVisualInfo pUserCarInfo = new BoUserCarVisualInfo();
		pUserCarInfo.Initialize( null );
		pUserCarInfo.m_eCarType = BoResourceManager.GetCarType( uCarIndex );
		pUserCarInfo.m_iBodyColor = BoResourceManager.GetDefaultColor( uCarIndex );
		
		ShowCar( 0, ref pUserCarInfo );
	}
}
