using UnityEngine;

/// <summary>
/// 차를 따라가는 시점 데이터. Unity Editor에서 플레이어 차에 붙는 스크립트이다.
/// 메인 카메라를 차의 뒤(THIRDPERSON_VIEW)나 범퍼(BUMPER_VIEW)에 놓는다.
/// </summary>
public class CarCamera : MonoBehaviour
{
	// 3인칭 시점 : 차 뒤로 떨어진 거리와 높이
	private const float THIRDPERSON_DISTANCE = 6f;
	private const float THIRDPERSON_HEIGHT = 2.5f;
	// 범퍼 시점 : 차 앞쪽 거리와 높이
	private const float BUMPER_DISTANCE = 1.5f;
	private const float BUMPER_HEIGHT = 0.8f;
	// 카메라가 따라가는 빠르기
	private const float FOLLOW_SPEED = 5f;
	// 기울임(Steer) 1당 카메라가 기우는 각도
	private const float STEER_ROLL = 30f;

	public VIEW_TYPE viewType = VIEW_TYPE.THIRDPERSON_VIEW;

	private Camera m_MainCamera = null;
	private bool m_bActiveCamera = true;
	private float m_fSteer = 0f;

	// 시점이 움직이는 카메라
	public Camera MainCamera
	{
		get
		{
			if (m_MainCamera == null)
				m_MainCamera = Camera.main;
			return m_MainCamera;
		}
	}

	// 메인 카메라를 이 시점이 쓰고 있나?
	public bool ActiveCamera
	{ get { return m_bActiveCamera; } }

	/// <summary>
	/// 카메라를 바로 시점 위치에 놓는다.
	/// </summary>
	public void InitView()
	{
		m_fSteer = 0f;
		if (m_bActiveCamera == false || MainCamera == null)
			return;

		PlaceCamera(GetViewPosition());
	}

	public void ChangeViewType(VIEW_TYPE view)
	{
		viewType = view;
		InitView();
	}

	// 폰의 기울기만큼 카메라를 기울인다.
	public void Steer(float steer)
	{
		m_fSteer = steer;
	}

	/// <summary>
	/// 메인 카메라를 켜고 끈다. (프리 카메라와 번갈아 쓴다)
	/// </summary>
	public void SwitchView()
	{
		m_bActiveCamera = !m_bActiveCamera;
		if (MainCamera != null)
		{
			MainCamera.enabled = m_bActiveCamera;
		}
		if (m_bActiveCamera == true)
		{
			InitView();
		}
	}

	// 폭발 후 화면을 세피아톤으로.
	public void PaintSepiaTone(bool on)
	{
		BspTree bsp = GetBspTree();
		if (bsp == null)
			return;

		if (on == true)
			bsp.StartSepiaTone();
		else
			bsp.EndSepiaTone();
	}

	public void StartCameraFadeIn()
	{
		BspTree bsp = GetBspTree();
		if (bsp != null)
		{
			bsp.StartCameraFadeIn();
		}
	}

	void LateUpdate()
	{
		if (m_bActiveCamera == false || MainCamera == null)
			return;

		Vector3 pos = GetViewPosition();
		if (viewType != VIEW_TYPE.BUMPER_VIEW)
		{
			// 3인칭 시점은 부드럽게 따라간다.
			pos = Vector3.Lerp(MainCamera.transform.position, pos, Time.deltaTime * FOLLOW_SPEED);
		}
		PlaceCamera(pos);
	}

	// 시점 종류에 따른 카메라 위치
	private Vector3 GetViewPosition()
	{
		if (viewType == VIEW_TYPE.BUMPER_VIEW)
		{
			return transform.position + transform.forward * BUMPER_DISTANCE + transform.up * BUMPER_HEIGHT;
		}

		return transform.position - transform.forward * THIRDPERSON_DISTANCE + transform.up * THIRDPERSON_HEIGHT;
	}

	// 카메라를 pos에 놓고 차의 앞(범퍼 시점)이나 차(3인칭 시점)를 보게 한다.
	private void PlaceCamera(Vector3 pos)
	{
		Vector3 look = transform.forward;
		if (viewType != VIEW_TYPE.BUMPER_VIEW)
		{
			look = transform.position + transform.up - pos;
		}

		Transform cameraTr = MainCamera.transform;
		cameraTr.position = pos;
		cameraTr.rotation = Quaternion.LookRotation(look, transform.up) * Quaternion.Euler(0f, 0f, -m_fSteer * STEER_ROLL);
	}

	// 메인 카메라의 화면 효과 (세피아톤, 페이드)
	private BspTree GetBspTree()
	{
		if (MainCamera == null)
			return null;

		return MainCamera.GetComponent(typeof(BspTree)) as BspTree;
	}
}
