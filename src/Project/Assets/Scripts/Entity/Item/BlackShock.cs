using UnityEngine;

/// <summary>
/// 블랙 큐브를 먹은 차에 붙는 효과. ItemManager.BlackShockOn이 차에 붙여 준다.
/// 차(BOCar)가 폭발하거나 멈추면 없어진다.
/// </summary>
public class BlackShock : MonoBehaviour
{
	public void DestroyBlackShock()
	{
		DestroyObject(gameObject);
	}
}
