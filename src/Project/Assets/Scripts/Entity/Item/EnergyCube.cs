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
		BOCar car = other.transform.root.GetComponent(typeof(BOCar)) as BOCar;
		if (car != null)
		{
			car.PickUpItem(itemType);
		}
	}
}
