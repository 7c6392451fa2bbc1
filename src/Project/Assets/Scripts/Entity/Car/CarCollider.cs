using UnityEngine;
using System.Collections;

/// <summary>
/// 샌프란시스코 라이더3D의 CarCollider 클래스이다.
/// 차와 차의 충돌과 차와 벽의 충돌을 담당한다.
/// </summary>
[RequireComponent (typeof (BoxCollider))]
public class CarCollider : MonoBehaviour {
	// 콜라이더를 위해 상자 콜라이더(BoxCollider 클래스)를 저장해놓을 멤버 변수.
	BoxCollider boxcollider = null;
	// 차(Car 클래스)의 스크립트를 찾아서 저장하기 위한 멤버 변수.
	Car scriptCar = null;
	// 박스 4개의 모서리를 계산하여 저장할 Vector3 배열.
	Vector3[] corners = null;

	// 이전 위치 정보를 저장해 놓을 Vector3 멤버 변수.
	Vector3 previousPosition;
	// 차(부모)의 Transform을 찾아서 저장하기 위한 멤버 변수.
	Transform carTransform = null;
	// 차(부모)의 Rigidbody을 찾아서 저장하기 위한 멤버 변수.
	Rigidbody carRigidBody = null;

	/// <summary>
	/// 차와 차의 충돌(backStep) 멤버 변수.
	/// Unity Editor 상에서 수치를 조정할 수 있다.
	/// </summary>
	public int backStep = 10;

	/// <summary>
	/// 충돌을 하고 있는 차(Collider)를 저장하기 위한 배열 클래스(ArrayList 클래스) 멤버 변수.
	/// </summary>
	ArrayList colliders = new ArrayList();

	/// <summary>
	/// 충돌을 체크할지 냐 말지를 가지고 있는 멤버 변수.
	/// </summary>
	bool enableCollide = true;

	/// <summary>
	/// '충돌을 체크할지 냐 말지'의 값을 설정하는 멤버 함수.
	/// 값을 설정한 후 이전 위치 정보를 초기화한다.
	/// </summary>
	public bool EnableCollide
	{
		// Reset reads carTransform, which Start assigns, so setting this before Start runs has no
		// transform to read.
		set { enableCollide = value; Reset(); }
	}

	/// <summary>
	/// 시작할 때 초기 설정을 해주는 함수.
	/// </summary>
	void Start()
	{
		corners = new Vector3[4];
		boxcollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
        
		if (boxcollider == null)
		{
            
		}
		else
		{
			// The corners are local offsets at half the box size, with "xAxis" lying along local
			// z. Pairs 0/3 and 1/2 are opposite diagonals. For example, a size of (2, _, 4) gives
			// corners[0] = (1, 0, 2).
			corners = new Vector3[4];
            
			Vector3 xAxis = new Vector3(0.0f, 0.0f, boxcollider.size.z / 2f);
			Vector3 yAxis = new Vector3(boxcollider.size.x / 2f, 0.0f, 0.0f);
			corners[0] =  xAxis + yAxis;
			corners[1] = (xAxis - yAxis);
			corners[2] = - xAxis + yAxis;
			corners[3] = -xAxis - yAxis;
		}

		// Position writes go to the hierarchy root, so the whole car moves, not just this
		// collider.
		carTransform = transform.root;
		carRigidBody = transform.root.GetComponent<Rigidbody>();
        
		scriptCar = transform.root.GetComponent(typeof(Car)) as Car;
		if (scriptCar == null)
		{
            
		}

		previousPosition = carTransform.position;
	}

	/// <summary>
	/// 차의 이전 위치 정보를 초기화 시켜주는 함수. 차가 리스폰되면 차를 의미있는 위치로
	/// 강제로 이동시키는데 이때 차가 엉뚱한 곳으로 튀는 버그가 있어서 만든 함수다.
	/// </summary>
	public void Reset()
	{
		previousPosition = carTransform.position;
	}

	/// <summary>
	/// 차의 컬라이더를 계산하며 게임 중 고정된 프레임으로 반복적으로 호출되는 함수.
	/// 이 함수에서 차와 차의 충돌을 계산한다.
	/// </summary>
	void FixedUpdate()
	{
		// 차가 없으면 실행하지 않는다.
		if (scriptCar == null)
			return;

		// '충돌을 체크할지 냐 말지'의 값이 false일 때는 실행하지 않는다.
		if (enableCollide == false)
			return;
        
		// TestCarCollide edits pos by ref, and the result is written back once per step.
		Vector3 pos = carTransform.position;

		// 차와 차의 충돌 함수.
		TestCarCollide(ref pos);
        
		carTransform.position = pos;
        
		previousPosition = carTransform.position;
	}

	/// <summary>
	/// 차와 차의 충돌을 계산하고 처리하는 함수.
	/// </summary>
	void TestCarCollide(ref Vector3 pos)
	{
		// 차가 없으면 실행하지 않는다.
		if (scriptCar == null)
			return;

		// 차의 타입이 네트워크 차일 때는 실행하지 않는다.
		if (scriptCar.CarType == CAR_TYPE.CT_NETCAR)
		{
			return;
		}
        
		// A push starts when two centres are closer than 2 * radius = 4. At 3 apart, t = 1, and
		// with a fixedDeltaTime of 0.02 the push is 1 * 0.02 * 10 = 0.2 per step.
		float radius = 2f;
        
		// colliders is filled only in OnTriggerEnter for cars that are not net cars, so this list
		// stays empty for net cars.
		foreach (Collider c in colliders)
		{
			// 위치가 다른 플레이어일 때. (나 자신 제외)
			if (c.transform != carTransform && c.transform != transform && c.tag == "Player")
			{
				BOCar car = c.GetComponent(typeof(BOCar)) as BOCar;
                
				// 플레이어가 살아 있을 때.
				if (car != null && car.EntityState == Entity_State.ACTIVE)
				{
					// 차의 위치와 플레이어의 위치를 저장한다.
					Vector3 t0 = pos;
					Vector3 t1 = c.transform.position;

					// 플레이어 간의 충돌 배출 계산 코드.
					t1 = (t1 - t0);

					float t = radius * 2 - t1.magnitude;
					// When a car is out of range, the loop skips it, and CarColliderStay is not
					// called for that collider.
					if (t < 0) continue;

					t1.Normalize();
					// 차의 위치에 변화량을 더한 후 차에 적용.
					pos.x -= t1.x * Time.fixedDeltaTime * t * 10;
					// Only x and z are pushed. The height is left to physics.
					pos.z -= t1.z * Time.fixedDeltaTime * t * 10;

					// Speed is cut by 20% only when the car is moving toward the other car
					// (positive dot product).
					float t4 = Vector3.Dot(t1, carRigidBody.velocity);

					if (t4 > 0)
						carRigidBody.velocity *= 0.8f;
				}

				// This also runs when the other object has no BOCar or is not ACTIVE.
				scriptCar.CarColliderStay(c, boxcollider);
			}
		}
	}

	/// <summary>
	/// 차와 벽의 충돌을 체크하고 결과를 반환하는 함수.
	/// </summary>
	public bool TestWallCollide(ref Vector3 pos, Quaternion rot, ref Vector3 contactnormal)
	{
		// 차의 방향 회전 값을 기반으로 각각의 코너 값 계산.

		int n = 0;
		
		Vector3 r = Vector3.zero;
		
		Vector3 v = Vector3.zero;
		Vector3 t = Vector3.zero;

		RaycastHit h;
		
		
		// This is passed as a layer mask, so the value is read as bits, not as a layer index.
		int layer = 2;
        
		// Each diagonal is cast in one direction, and in reverse only if the first cast finds
		// nothing. The push is the hit point minus the end corner.
		v = pos + rot * corners[3];
		t = pos + rot * corners[0];

		if (Physics.Linecast(v, t, out h, layer))
		{
			Vector3 r2 = h.point - t;
			
			// A hit is accepted only within half the box diagonal of the end corner.
			if (r2.magnitude < corners[3].magnitude)
			{
				r += r2;
				contactnormal += h.normal;
				n++;
			}
		}
		else
		{
			v = pos + rot * corners[0];
			t = pos + rot * corners[3];

			if (Physics.Linecast(v, t, out h, layer))
			{
				Vector3 r2 = h.point - t;
				
				if (r2.magnitude < corners[0].magnitude)
				{
					r += r2;
					contactnormal += h.normal;
					n++;
				}
			}
		}

		v = pos + rot * corners[2];
		t = pos + rot * corners[1];
		if (Physics.Linecast(v, t, out h, layer))
		{
			Vector3 r2 = h.point - t;
			
			if (r2.magnitude < corners[2].magnitude)
			{
				r += r2;
				contactnormal += h.normal;
				n++;
			}
		}
		else
		{
			v = pos + rot * corners[1];
			t = pos + rot * corners[2];

			if (Physics.Linecast(v, t, out h, layer))
			{
				Vector3 r2 = h.point - t;
				
				if (r2.magnitude < corners[1].magnitude)
				{
					r += r2;
					contactnormal += h.normal;
					n++;
				}
			}
		}

		// The position offset is averaged over at most two hits. contactnormal stays a plain sum,
		// and CollideReAction normalizes it.
		if (n != 0)
		{
			r /= n;
			pos = pos + r;
			return true;
		}
        
		return false;
	}

    
	/// <summary>
	/// 차가 벽과 충돌한 후 나타나는 반작용(ReAction)을 체크하고 처리하는 함수.
	/// </summary>
	void CollideReAction(Vector3 contactnormal)
	{
		// 차가 죽은 상태일 때는 실행하지 않는다.
		if (scriptCar.EntityState == Entity_State.DEAD)
			return;
		
		// 차의 타입이 일반 차나 AI 차일 때.
		if (scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR || scriptCar.CarType == CAR_TYPE.CT_AICAR)
		{
			// A zero normal would not normalize, so speed is left alone in that case.
			if (contactnormal != Vector3.zero && carRigidBody != null)
			{
				contactnormal.Normalize();
				
				Vector3 t = carTransform.TransformDirection(Vector3.right);

				// p is the hit normal's component along the car's right axis. Above 0.3 or below
				// -0.3 counts as a side hit and uses GetFriction. Otherwise the speed is halved.
				float p = Vector3.Dot(contactnormal, t);

				if (p > 0)
				{
					// 충돌한 것으로 차의 속도가 줄어들게 한다.
					if( p > 0.3f )
						carRigidBody.velocity *= scriptCar.GetFriction();
					else
						carRigidBody.velocity *= 0.5f;
				}
				else if( p < -0.3f )
					carRigidBody.velocity *= scriptCar.GetFriction();
				else
					carRigidBody.velocity *= 0.5f;
			}
		}
	}

	/// <summary>
	/// 차가 벽을 충돌하고 있을 때 충돌과 반동력을 계산하여 적용해 주는 함수.
	/// </summary>
	void OnTriggerWall()
	{
		Vector3 pos = carTransform.position;
		// This must start at zero because TestWallCollide adds the hit normals into it.
		Vector3 cForce = Vector3.zero;

		// 차와 벽의 충돌을 체크하는 함수를 호출하여 값을 반환한다.
		if (TestWallCollide(ref pos, carTransform.rotation, ref cForce))
		{
			// 차의 위치 값을 변경해 준다.
			carTransform.position = pos;

			// 차나 AI가 벽과 충돌한 후 반동력이 계산되게 한다.
			CollideReAction(cForce);
		}
	}

	/// <summary>
	/// 차가 컬라이더에 닿았을 때. 유니티 엔진에서 지원해 주는 함수.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// 차가 없으면 실행하지 않는다.
		if (scriptCar == null)
			return;

		// 컬라이더가 바닥일 때 실행하지 않는다.
		if (other.name == "col_ground")
			return;

		// 차의 데미지에 충돌로의 계산을 적용한다.
		scriptCar.CarColliderEnter(other, boxcollider);

		// Car가 네트워크 컨트롤 차량이 아닌 경우에만.
		if (scriptCar.CarType != CAR_TYPE.CT_NETCAR)
		{
			switch (other.tag)
			{
				// 차가 다른 플레이어와 충돌했을 때.
				case "Player":
				{
					// 차의 컬러이더가 충돌 Collider 배열에 없을 때 컬라이더를 추가해 준다.
					// 추가해준 Collider는 FixedUpdate 함수에서 차와 차의 충돌 계산에 쓰인다.
					if (!colliders.Contains(other))
					{
						colliders.Add(other);
					}
				}
				
				break;
			}
		}
	}

	/// <summary>
	/// 차가 컬라이더에서 가만히 있는 상태일 때 충돌의 처리를 체크하는 함수. 유니티 엔진에서 지원해 주는 함수.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		// Unlike Enter and Exit, this has no net-car filter, so walls are resolved for every car
		// type. CollideReAction only slows player and AI cars.
		if (scriptCar == null)	return;

		if (other.name == "col_ground") return;

		scriptCar.CarColliderStay(other, boxcollider);

		switch (other.tag)
		{
			// 차가 벽과 충돌했을 때.
			case "wall":
			{
				// 차의 벽 충돌 처리 함수를 호출한다.
				OnTriggerWall();
			}
			break;
		}
	}

	/// <summary>
	/// 차가 컬라이더에서 벗어났을 때 충돌의 처리를 체크 해지하는 함수. 유니티 엔진에서 지원해 주는 함수.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if(scriptCar == null) return;

		// This runs even for "col_ground", which Enter and Stay skip.
		scriptCar.CarCollierExit(other, boxcollider);

		// Car가 네트워크 컨트롤 차량이 아닌 경우에만.
		if (scriptCar.CarType != CAR_TYPE.CT_NETCAR)
		{
			switch (other.tag)
			{
				// 차가 다른 플레이어와 충돌했다가 벗어났을 때.
				case "Player":
				{
					// 차의 컬러이더가 충돌 Collider 배열에서 삭제해 준다.
					colliders.Remove(other);
				}
				break;
			}
		}
	}
}
