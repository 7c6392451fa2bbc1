using UnityEngine;

/// <summary>
/// 차의 바퀴 하나. Car가 정해 주는 바퀴 속도(Speed), 조향각(SteerAngle), 핸드브레이크를
/// 차의 Rigidbody 속도와 회전으로 바꿔 준다.
/// Unity Editor에서 차의 wheelFL, wheelFR, wheelBL, wheelBR에 붙는 스크립트이다.
/// </summary>
public class BOWheel : MonoBehaviour
{
	// 타이어 접지력 (중력 가속도의 배수)
	private const float GRIP = 1.5f;

	// 바퀴 반지름
	public float wheelRadius = 0.4f;
	// 서스펜션 길이
	public float suspensionRange = 0.1f;
	// 굴러가는 바퀴 그래픽 (LOD에 따라 BoUserCar가 바꿔 준다)
	public Transform graphic = null;

	private Car m_Car = null;
	private bool m_bDriven = false;
	// 바퀴 표면 속도 (m/s)
	private float m_fSpeed = 0f;
	// 조향각 (도)
	private float m_fSteerAngle = 0f;
	// 드리프트 중 허용하는 옆 미끄럼 (m/s)
	private float m_fDriftSlip = 0f;
	// 드리프트 정도 (0 ~ 1)
	private float m_fDrift = 0f;
	private float m_fSideSlip = 0f;
	private float m_fRotation = 0f;
	private Collider m_HitCollider = null;

	public Car Car
	{ set { m_Car = value; } }
	public bool Driven
	{ set { m_bDriven = value; } }
	public float Speed
	{
		get { return m_fSpeed; }
		set { m_fSpeed = value; }
	}
	public float SteerAngle
	{ set { m_fSteerAngle = value; } }
	public float SideSlip
	{ get { return m_fSideSlip; } }
	public Collider HitCollider
	{ get { return m_HitCollider; } }
	public Transform GetWheelGraphic
	{ get { return graphic; } }

	/// <summary>
	/// 핸드브레이크. 걸고 있으면 startTime 동안 옆 미끄럼을 slip까지 늘리고, 풀면 endTime 동안 되돌린다.
	/// </summary>
	public void HandBrake(bool handbrake, float slip, float startTime, float endTime)
	{
		m_fDriftSlip = Mathf.Abs(slip);

		if (handbrake == true)
		{
			m_fDrift = startTime > 0f ? Mathf.Min(m_fDrift + Time.fixedDeltaTime / startTime, 1f) : 1f;
		}
		else
		{
			m_fDrift = endTime > 0f ? Mathf.Max(m_fDrift - Time.fixedDeltaTime / endTime, 0f) : 0f;
		}
	}

	/// <summary>
	/// 바퀴 그래픽을 axis 축(0 : x, 1 : y, 2 : z)으로 angle 도 돌려 놓는다.
	/// </summary>
	public void RotateGrphic(float angle, int axis)
	{
		if (graphic == null)
			return;

		switch (axis)
		{
			case 0:
				graphic.localRotation = Quaternion.Euler(angle, 0f, 0f);
				break;
			case 1:
				graphic.localRotation = Quaternion.Euler(0f, angle, 0f);
				break;
			default:
				graphic.localRotation = Quaternion.Euler(0f, 0f, angle);
				break;
		}
	}

	void Update()
	{
		if (m_Car == null || m_Car.IsLocalPlayer == false)
			return;

		// 바퀴 표면 속도만큼 그래픽을 굴린다.
		if (wheelRadius > 0f)
		{
			m_fRotation += m_fSpeed / wheelRadius * Mathf.Rad2Deg * Time.deltaTime;
			m_fRotation = Util.ClampAngle(m_fRotation, 0f, 360f);
			RotateGrphic(m_fRotation, 0);
		}
	}

	void FixedUpdate()
	{
		if (m_Car == null)
			return;

		Transform carTr = m_Car.transform;

		// 바퀴 아래의 지면 (차 레이어 8번은 제외)
		RaycastHit hit;
		if (Physics.Raycast(transform.position, -carTr.up, out hit, wheelRadius + suspensionRange, ~(1 << 8)) == true)
		{
			m_HitCollider = hit.collider;
		}
		else
		{
			m_HitCollider = null;
		}

		// 네트워크 차량은 패킷으로 움직인다.
		Rigidbody body = m_Car.rigidbody;
		if (m_Car.IsLocalPlayer == false || body == null || body.isKinematic == true)
		{
			m_fSideSlip = 0f;
			return;
		}

		Vector3 velocity = body.velocity;
		Vector3 forward = carTr.forward;
		Vector3 right = carTr.right;

		// 바퀴 하나는 차 무게의 1/4을 받으므로 한 번에 바꿀 수 있는 속도도 접지력의 1/4까지다.
		float grip = GRIP * Physics.gravity.magnitude * Time.fixedDeltaTime / 4f;

		// 옆으로 미끄러지는 속도는 드리프트 중에만 남기고 나머지는 바퀴가 잡아 준다.
		float side = Vector3.Dot(velocity, right);
		float allow = m_fDriftSlip * m_fDrift;
		float keep = Mathf.Clamp(side, -allow, allow);
		float hold = Mathf.Clamp(side - keep, -grip, grip);
		velocity -= right * hold;
		m_fSideSlip = Mathf.Abs(side - hold);

		// 구동 바퀴는 차의 앞 방향 속도를 바퀴 속도에 맞춘다.
		if (m_bDriven == true)
		{
			velocity += forward * Mathf.Clamp(m_fSpeed - Vector3.Dot(velocity, forward), -grip, grip);
		}
		body.velocity = velocity;

		// 앞바퀴는 뒷바퀴 축을 중심으로 차를 돌린다. (회전 반경 = 축간 거리 / tan(조향각))
		if (this == m_Car.ScriptWheelFL || this == m_Car.ScriptWheelFR)
		{
			float wheelBase = Vector3.Dot(transform.position - m_Car.ScriptWheelBL.transform.position, forward);
			if (wheelBase > 0f)
			{
				float angle = m_fSteerAngle * Mathf.Deg2Rad;
				float forwardSpeed = Vector3.Dot(velocity, forward);
				float yaw = forwardSpeed * Mathf.Sin(angle) / Mathf.Cos(angle) / wheelBase;
				// 타이어 접지력이 버티는 옆 가속도(속도 * 회전 속도)까지만 돈다.
				float maxYaw = GRIP * Physics.gravity.magnitude / Mathf.Max(Mathf.Abs(forwardSpeed), 1f);
				body.angularVelocity = carTr.up * Mathf.Clamp(yaw, -maxYaw, maxYaw);
			}
		}
	}
}
