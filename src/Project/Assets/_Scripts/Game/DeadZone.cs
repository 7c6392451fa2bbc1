using UnityEngine;

/// <summary>
/// 낭떠러지. Unity Editor에서 트랙의 deadzone 아래 콜라이더에 붙는 스크립트이다.
/// 차가 떨어지면(Car.TouchDeadZone) 이곳에서 다시 태어난다.
/// </summary>
public class DeadZone : MonoBehaviour
{
	// 재생성 위치 (zero면 경로에서 찾는다)
	public Vector3 ReSpawnPoint = Vector3.zero;
	// 재생성 방향
	public Vector3 ReSpawnForward = Vector3.zero;
}
