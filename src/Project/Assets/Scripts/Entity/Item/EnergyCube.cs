using UnityEngine;

/// <summary>
/// 트랙 위의 아이템 큐브. Unity Editor에서 큐브 오브젝트에 붙는 스크립트이다.
/// 차가 지나가면 큐브의 아이템을 차에 준다.
/// </summary>
public class EnergyCube : MonoBehaviour
{
	// 큐브의 아이템 종류
	public ItemType itemType = ItemType.GreenCube;

	void OnTriggerEnter(Collider other)
	{
		// 차의 박스(BOCar가 붙은 오브젝트)만 받는다. 차의 CarCollider 박스도 큐브에 닿는다.
		BOCar car = other.transform.GetComponent(typeof(BOCar)) as BOCar;
		if (car != null)
		{
			car.PickUpItem(itemType);
		}
	}
}
