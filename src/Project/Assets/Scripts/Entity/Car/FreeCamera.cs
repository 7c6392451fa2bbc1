using UnityEngine;

/// <summary>
/// 개발용 프리 카메라. DummyCar.SwitchFreeCamera가 만든 FreeCamera 오브젝트에 붙는다.
/// 켜져 있으면 방향키(Horizontal, Vertical 축)로 움직인다.
/// </summary>
public class FreeCamera : MonoBehaviour
{
	private const float MOVE_SPEED = 30f;
	private const float TURN_SPEED = 90f;

	private bool m_bEnableCamera = false;

	public bool EnableCamera
	{
		get { return m_bEnableCamera; }
		set { m_bEnableCamera = value; }
	}

	void Update()
	{
		if (m_bEnableCamera == false)
			return;

		transform.Rotate(0f, Input.GetAxis("Horizontal") * TURN_SPEED * Time.deltaTime, 0f);
		transform.position += transform.forward * (Input.GetAxis("Vertical") * MOVE_SPEED * Time.deltaTime);
	}
}
