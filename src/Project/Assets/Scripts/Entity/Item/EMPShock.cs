using UnityEngine;

/// <summary>
/// 자기장(MagneticField)에 걸린 차에 붙는 효과. ItemManager.EMPShockOn이 차에 붙여 준다.
/// shockDestroyTime이 지나면 차(BOCar)에 알리고 없어진다.
/// </summary>
public class EMPShock : MonoBehaviour
{
	// 효과가 지속되는 시간 (기술로 줄어든다)
	public float shockDestroyTime = 3f;

	private float m_fStartTime = 0f;

	void Start()
	{
		m_fStartTime = Time.timeSinceLevelLoad;
	}

	void Update()
	{
		if (Time.timeSinceLevelLoad - m_fStartTime < shockDestroyTime)
			return;

		BOCar car = transform.parent != null ? transform.parent.GetComponent(typeof(BOCar)) as BOCar : null;
		if (car != null)
		{
			car.OnEMPShockOff();
		}
		DestroyEMPShock();
	}

	public void DestroyEMPShock()
	{
		DestroyObject(gameObject);
	}
}
