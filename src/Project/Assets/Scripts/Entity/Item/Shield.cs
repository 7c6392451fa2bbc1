using UnityEngine;

/// <summary>
/// 실드 큐브를 먹은 차에 붙는 효과. ItemManager.ShieldOn이 차에 붙여 준다.
/// 한 번 공격(블랙 큐브, 자기장)을 막거나 SHIELD_TIME이 지나면 없어진다.
/// </summary>
public class Shield : MonoBehaviour
{
	// 실드 지속 시간
	private const float SHIELD_TIME = 10f;

	private float m_fStartTime = 0f;

	void Start()
	{
		m_fStartTime = Time.timeSinceLevelLoad;
		SetVisualState(EnumVisualEntityState.VISUAL_ENTITY_STATE_SHIELD);
	}

	void Update()
	{
		if (Time.timeSinceLevelLoad - m_fStartTime < SHIELD_TIME)
			return;

		BOCar car = transform.parent != null ? transform.parent.GetComponent(typeof(BOCar)) as BOCar : null;
		if (car != null)
		{
			car.OnShieldOff();
		}
		DestroyShield();
	}

	// 공격을 막는다.
	public void Defense()
	{
		DestroyShield();
	}

	public void DestroyShield()
	{
		SetVisualState(EnumVisualEntityState.VISUAL_ENTITY_STATE_NONE);
		DestroyObject(gameObject);
	}

	// 실드를 단 차의 모습
	private void SetVisualState(EnumVisualEntityState eState)
	{
		BODummyCar dummy = transform.parent != null ? transform.parent.GetComponent(typeof(BODummyCar)) as BODummyCar : null;
		if (dummy != null)
		{
			dummy.SetVisualState(eState);
		}
	}
}
