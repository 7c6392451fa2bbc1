using UnityEngine;

/// <summary>
/// 트랙의 아이템 효과를 관리하는 클래스. Unity Editor에서 트랙의 ItemManager 오브젝트에 붙는 스크립트이다.
/// 아이템을 먹은 차에 효과(실드, 블랙 쇼크, EMP 쇼크)를 붙여 준다.
/// (아이템 표는 ItemMng)
/// </summary>
public class ItemManager : MonoBehaviour
{
	/// UnityEditor에서 멤버 변수 데이터를 관리.
	/// 아이템을 먹었을 때의 이펙트 프리팹.
	public Transform pickUpPrefab = null;
	public Transform shieldPrefab = null;
	public Transform blackShockPrefab = null;
	public Transform empShockPrefab = null;
	// 튜토리얼의 큐브 단계에서 켜지는 큐브들
	public Transform tutorialCube = null;

	/// <summary>
	/// 게임 모드를 받는다. 튜토리얼 큐브는 튜토리얼의 큐브 단계(SceneGame.SetTutorialStep)에서 켜진다.
	/// </summary>
	public void SetGameMode(_GameMode_ eGameMode)
	{
		SetActiveTutorialCube(false);
	}

	public void SetActiveTutorialCube(bool on)
	{
		Util.SetActive(tutorialCube, on);
	}

	/// <summary>
	/// 이펙트를 미리 생성해 캐싱하는 함수.
	/// </summary>
	public void PreCache(Vector3 pos)
	{
		Transform[] prefabs = new Transform[] { pickUpPrefab, shieldPrefab, blackShockPrefab, empShockPrefab };
		foreach (Transform prefab in prefabs)
		{
			if (prefab != null)
			{
				Transform effect = Instantiate(prefab, pos, Quaternion.identity) as Transform;
				effect.gameObject.AddComponent(typeof(TimedObjectDestructor));
			}
		}
	}

	/// <summary>
	/// 아이템을 먹은 자리의 이펙트.
	/// </summary>
	public void PickUpItem(ItemType itemtype, Transform car)
	{
		if (pickUpPrefab != null)
		{
			Transform effect = Instantiate(pickUpPrefab, car.position, car.rotation) as Transform;
			effect.gameObject.AddComponent(typeof(TimedObjectDestructor));
		}
	}

	public Shield ShieldOn(BOCar car)
	{
		return AttachEffect(shieldPrefab, "Shield", typeof(Shield), car) as Shield;
	}

	public BlackShock BlackShockOn(BOCar car)
	{
		return AttachEffect(blackShockPrefab, "BlackShock", typeof(BlackShock), car) as BlackShock;
	}

	public EMPShock EMPShockOn(BOCar car)
	{
		return AttachEffect(empShockPrefab, "EMPShock", typeof(EMPShock), car) as EMPShock;
	}

	// 차에 효과 오브젝트를 붙이고 그 스크립트를 돌려준다.
	private Component AttachEffect(Transform prefab, string name, System.Type type, BOCar car)
	{
		Transform effect = null;
		if (prefab != null)
		{
			effect = Instantiate(prefab, car.transform.position, car.transform.rotation) as Transform;
		}
		else
		{
			effect = new GameObject(name).transform;
			effect.position = car.transform.position;
			effect.rotation = car.transform.rotation;
		}
		effect.parent = car.transform;

		Component script = effect.GetComponent(type);
		if (script == null)
		{
			script = effect.gameObject.AddComponent(type);
		}
		return script;
	}
}
