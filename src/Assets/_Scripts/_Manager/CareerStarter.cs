/*
 * Shows the player's current car on a slowly spinning display point. Start finds the Carpoint
 * object, and Update turns it about Y at 25 degrees per second. Initialize or LocateCar builds a
 * visual entity from the owned-car data, replaces any earlier one, and parents it to that point so
 * it inherits the spin. ShowCar toggles visibility and switches off boosters, brake light and
 * shadow.
 */
using UnityEngine;

[AddComponentMenu("Starter/CareerStarter")]
public class CareerStarter : MonoBehaviour
{

	float m_rDegreeY = 0;
	GameObject m_pCarTargetPoint = null;

	BoVisualEntity m_pVisualEntity = null;
	
	void Start () {
		useGUILayout = false;

		// Update dereferences this every frame, so the scene needs an object named exactly
		// Carpoint.
		m_pCarTargetPoint = GameObject.Find("Carpoint");

		if (m_pCarTargetPoint == null)
		{	Debug.LogError("Not found CarPoint...calling Dana!!!");
			return;	}

	}
	
	void Update () {
		m_rDegreeY += 25.0f * Time.deltaTime;
		// Wraps to zero instead of subtracting 360. For example, 359.9 plus 0.5 becomes 0, not
		// 0.4.
		if (m_rDegreeY >= 360.0f)
			m_rDegreeY = 0.0f;

		m_pCarTargetPoint.transform.rotation = Quaternion.Euler(0, m_rDegreeY, 0);
	}

	public void ShowCar( bool bOK )
	{
		// Does nothing until a car has been located.
		if ( m_pVisualEntity == null )	return;
		m_pVisualEntity.SetVisible( bOK );
		m_pVisualEntity.TurnOffNormalBooster();
		m_pVisualEntity.TurnOffBreakLight();
		m_pVisualEntity.TurnOffHyperBooster();
		m_pVisualEntity.TurnOffBlobShadow();
	}

	public void Initialize()
	{
		// Places the car stored on the user info, then hides it until ShowCar(true) is called.
		uint uCarID = DataMng.m_UserInfo.uiCarID;
		LocateCar(uCarID);

		m_pVisualEntity.SetVisible(false);
	}


	public void LocateCar(uint uCarID)
	{
		GS_ST.EfCarInfo oCarInfo =
			(GS_ST.EfCarInfo)DataMng.GetMyHavingCarList().GetDataByIndex( uCarID ) ;

		LocateCar(uCarID, ref oCarInfo);
	}

	public void LocateCar(uint uCarID, ref GS_ST.EfCarInfo oCarInfo)
	{
		ClientMain.DebugMsg("LocateCar..........");

		// The type is looked up from oCarInfo.uiCarID, not from the uCarID argument.
		EnumCarGameObjectType carType = BoResourceManager.GetCarType((uint)DataMng.GetItemMng().FindCarIndex(oCarInfo.uiCarID));
		
		ClientMain.DebugMsg("CarType : " + carType.ToString());
		
		uint[] parts = BoResourceManager.MakeCarPartsIndexTo8(ref oCarInfo);
		
		BoUserCarVisualInfo pUserCarVisualInfo = new BoUserCarVisualInfo();
		pUserCarVisualInfo.m_eCarType = carType;
		pUserCarVisualInfo.m_iBodyColor = Util.AddAlphaToColor(oCarInfo.iColor);
		
		Util.IntToColor(ref pUserCarVisualInfo.m_colParts, oCarInfo.iTuneColor);
		
		// Colours are set before Initialize receives the part indices.
		pUserCarVisualInfo.Initialize(parts);
		
		LocateVisualEntity(DataMng.m_UserInfo.uiUID , ref pUserCarVisualInfo);
	}

	private void LocateVisualEntity(uint uID, ref BoUserCarVisualInfo pUserCarInfo)
	{
		if (m_pVisualEntity != null)
		{
			GameObject obj = m_pVisualEntity.GetCarGameObject();
			if (obj != null)
			{
				// Destroy takes effect at the end of the frame, so the old car is detached now to
				// leave Carpoint's hierarchy at once.
				obj.transform.parent = null;
				Object.Destroy(obj);
			}
			m_pVisualEntity = null;
		}

		GameObject pCarPoseObj = GameObject.Find("Carpoint");
		BoResourceManager.MakeVisualEntity(out m_pVisualEntity, uID, ref pUserCarInfo);

		if (m_pVisualEntity == null)
		{	Debug.LogError("calling Dana!!!");
			return;	}

		GameObject pCarObj = m_pVisualEntity.GetCarGameObject();
		
		// Zeroing the local pose puts the car exactly on the point, so it turns with it.
		pCarObj.transform.parent = pCarPoseObj.transform;
		pCarObj.transform.localPosition = Vector3.zero;
		pCarObj.transform.localRotation = Quaternion.identity;

	}

}
