using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 클라이언트에서 이펙트, 사운드, 오디오 등의 차의 시청각적 요소를 처리해 주는 클래스.
/// Unity Editor에서 차의 Dummy_Car Object에 붙는 스크립트이다.
/// </summary>
public class DummyCar : MonoBehaviour {
	// 차의 소리 컴포넌트들을 담는 GameObject.
	GameObject		soundObject = null;
    
	// 인 게임에 등장하는 자동차의 Car 스크립트 타입.
	protected Car scriptCar = null;

	/// <summary>
	/// This starts at TS_NONE, so the first SetRenderCar with TS_TRUE or TS_FALSE always applies.
	/// </summary>
	protected THREE_STATE renderCar = THREE_STATE.TS_NONE;
	protected CarCamera carCamera = null;

	/// <summary>
	/// 0 means full effects. Explosion particles are scaled by 0.5 at 1 and by 0.2 at any other
	/// non-zero value. Engine pitch is updated only at 1 or below.
	/// </summary>
	protected int m_iCurrentLOD;


	/// UnityEditor에서 멤버 변수 데이터를 관리.
	/// 폭발 이펙트 프리팹.
	public Transform explosionPrefab = null;

	/// 폭발한 후 이펙트와 차 파편 등의 불필요한 데이터를 삭제 전 관리하기 위한 멤버 변수.
	Transform explosion = null;

	public Transform scrapPrefab = null;
	public float scrapSpawnDelay = 0.1f;

	public Transform tireSmokePrefab = null;
	/// <summary>
	/// This is a local offset below and behind the car's centre, turned into world space with
	/// TransformPoint in StartSkid.
	/// </summary>
	Vector3 splatterPoint = new Vector3(0, -0.3f, -1.6f);
	public float splatterSpawnDelay = 0.1f;
	float startSkidTime;

	public AudioClip engineClip = null;
	AudioSource engineSound = null;
    
	public AudioClip skidClip = null;
	AudioSource skidSound = null;

	public AudioClip scrapClip = null;
	AudioSource scrapSound = null;

	Transform brakeLight = null;

	protected BoxCollider boxCollider = null;

	List<AudioSource> pauseSound = null;

	/// <summary>
	/// This dereferences carCamera, which is null for cars whose CarCamera was removed in
	/// SetCarType.
	/// </summary>
	public VIEW_TYPE GetCarCameraViewType()
	{
		return carCamera.viewType;
	}

	public CarCamera GetCarCamera()
	{
		return carCamera;
	}

	/// <summary>
	/// 인 게임에 등장하는 차의 Dummy_Car를 초기화 하는 함수.
	/// CreateObjectProc가 차를 인 게임에 생성한 후에 호출된다.
	/// </summary>
	public void Initialize(BoVisualEntity pVisualEntityPtr, CAR_TYPE eSetCarType)
	{
		// BindCar must run first: SetCarType destroys the CarCamera for AI, net and show cars, and
		// only player cars bind it afterwards.
		BindCar(pVisualEntityPtr, eSetCarType);

		if (eSetCarType == CAR_TYPE.CT_PLAYERCAR)
		{
			BindCarCamera();
		}
	}

	/// <summary>
	/// 시뮬레이션이 시작될 때 초기 설정을 해주는 함수.
	/// </summary>
	protected virtual void Start()
	{
		// Turning this off skips Unity's OnGUI layout pass for this behaviour.
		useGUILayout = false;

		boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
		if (boxCollider == null)
		{
            
		}
        
		// 표준 세팅 사운드 관련 리소스들.
        soundObject = new GameObject("SoundObject");
		// All car AudioSources sit on this one child, which PauseCarSound collects them from.
		soundObject.transform.parent = transform;

		soundObject.transform.localRotation = Quaternion.identity;
		soundObject.transform.localPosition = Vector3.zero;

		AddSoundObject(soundObject);

		if (tireSmokePrefab == null)
		{
		}

		if (brakeLight == null)
		{
			// Only the first child named "brake_light" is used, and it starts hidden until
			// StartFullBrake.
			foreach (Component c in GetComponentsInChildren(typeof(Transform)))
			{
				if (c.name == "brake_light")
				{
					brakeLight = c.transform;
					break;
				}
			}
			Util.SetActive(brakeLight, false);
		}
		else
		{

		}

		// 자동차 엔진 소리 구동만.		
		Invoke("PlayEngineSound", 0.2f);

		// 카메라 바인딩.
		// 네트워크 뷰가 없는 차량일 경우.
		if (networkView == null)
		{
			// Without a network view, the camera is bound here even if Initialize never ran.
			if (scriptCar == null)
			{
				scriptCar = GetComponent(typeof(Car)) as Car;
			}
			BindCarCamera();
		}
	}
	
	/// <summary>
	/// 폭발과 파편 이펙트를 미리 생성해 캐싱하는 함수.
	/// </summary>
	public virtual void PreCache(Vector3 pos)
	{
		// The instances are not kept. TimedObjectDestructor is added so they remove themselves.
		Transform effect = null;

		if (explosionPrefab != null)
		{
			effect = Instantiate(explosionPrefab, pos, Quaternion.identity) as Transform;
			effect.gameObject.AddComponent(typeof(TimedObjectDestructor));
		}

		if (scrapPrefab != null)
		{
			effect = Instantiate(scrapPrefab, pos, Quaternion.identity) as Transform;
			effect.gameObject.AddComponent(typeof(TimedObjectDestructor));
		}
	}

	/// <summary>
	/// 차의 속성값을 바인딩하는 함수. Unity Editor 상에서 Car가 생성되는 부분(태그, 차의 타입, 컬라이더 판단 요소)
	/// 시점의 연출자가 뷰어인 경우(CarCamera View_Type) Car는 생성된 Dummy_Car의 CarCamera를 붙여준다.
	/// </summary>
	private void BindCar(BoVisualEntity pVisualEntityPtr, CAR_TYPE eSetCarType)
	{
		scriptCar = GetComponent(typeof(Car)) as Car;
		if (scriptCar == null)
		{
            
		}
		else
		{
			scriptCar.CarType = eSetCarType;
			SetCarType(pVisualEntityPtr, eSetCarType);
		}
	}

	/// <summary>
	/// 차의 엔진, 스키드, 파편에 대한 소리 정보를 차의 소리 객체에 바인딩한다.
	/// </summary>
	protected virtual void AddSoundObject(GameObject go)
	{
		if (engineClip != null)
		{
			engineSound = go.AddComponent(typeof(AudioSource)) as AudioSource;
			engineSound.clip = engineClip;
			engineSound.loop = true;
			// The pitch starts at 0, so the engine stays silent until SetEnginePitch raises it. In
			// Unity, priority 0 is the highest.
			engineSound.pitch = 0;
			engineSound.playOnAwake = false;
			engineSound.rolloffMode = AudioRolloffMode.Linear;
			engineSound.maxDistance = 60.0f;
			engineSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
			engineSound.priority = 0;
		}
		else
		{
		}

		if (skidClip != null)
		{
			skidSound = go.AddComponent(typeof(AudioSource)) as AudioSource;
			skidSound.clip = skidClip;
			skidSound.loop = true;
			skidSound.playOnAwake = false;
			skidSound.rolloffMode = AudioRolloffMode.Linear;
			skidSound.maxDistance = 60.0f;
			skidSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		else
		{
		}

		if (scrapClip != null)
		{
			scrapSound = go.AddComponent(typeof(AudioSource)) as AudioSource;
			scrapSound.clip = scrapClip;
			// The scrap sound loops and keeps playing until EndScrap stops it.
			scrapSound.loop = true;
			scrapSound.playOnAwake = false;
			scrapSound.rolloffMode = AudioRolloffMode.Linear;
			scrapSound.maxDistance = 60.0f;
			scrapSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}
		else
		{
		}
	}

	/// <summary>
	/// 멈춰 두었던 차의 소리를 다시 재생하는 함수.
	/// </summary>
	public void PlayCarSound()
	{
		// Only the sources paused by PauseCarSound resume. Clearing the list makes a second call
		// do nothing.
		if (pauseSound != null)
		{
			foreach (AudioSource a in pauseSound)
			{
				a.Play();
			}
			pauseSound = null;
		}
	}

	/// <summary>
	/// 재생 중인 차의 소리를 멈추는 함수.
	/// </summary>
	public void PauseCarSound()
	{
		// A second pause would find every source already paused and overwrite the saved list with
		// an empty one.
		if (pauseSound != null)

			return;

		if (soundObject != null)
		{
			pauseSound = new List<AudioSource>();
			Component[] comps = soundObject.GetComponents(typeof(AudioSource));

			foreach (AudioSource a in comps)
			{
				// Only sources that were playing are recorded, so stopped sounds stay stopped on
				// resume.
				if (a.isPlaying)
				{
					a.Pause();
					pauseSound.Add(a);
				}
			}
		}
	}

	/// <summary>
	/// 시점 데이터(CarCamera)의 뷰어 정보를 캐싱(바인딩)하는 함수.
	/// 이것을 통해 Dummy_Car는 시점에 대한 데이터를 가지고 있다.
	/// </summary>
	private void BindCarCamera()
	{
		carCamera = GetComponent (typeof(CarCamera)) as CarCamera;
	}

	/// <summary>
	/// 시점 데이터를 초기화하는 함수.
	/// </summary>
	public void InitCamera()
	{
		if (carCamera != null)
		{
			carCamera.InitView();
		}
	}

	/// <summary>
	/// 시점 데이터를 시퀀스에 맞게 교체해 주는 함수.
	/// </summary>
	public void ChangeCameraType(VIEW_TYPE view)
	{
		if (carCamera != null)
		{
			carCamera.ChangeViewType(view);

			// 이 시점으로 바뀔 때 현재 부스터 상태에 맞춰 부스터를 다시 보여준다.
			if (view == VIEW_TYPE.THIRDPERSON_VIEW)
			{
				// Booster effects are rendered again to match the state the car is already in when
				// the view switches to third person.
				BoVisualEntity visualEntityPtr = BoVisualEntityManager.GetVisualEntity(this);
				BOOSTER_STATE state = visualEntityPtr.GetBOCarComponent().BoosterState;

				if (state == BOOSTER_STATE.BS_NORMAL_ON)
				{
					visualEntityPtr.RenderNomalBooster(true);
				}
				else if (state == BOOSTER_STATE.BS_HYPER_FIRE || state == BOOSTER_STATE.BS_HYPER_ON || visualEntityPtr.GetBOCarComponent().HyperBoosterState == HyperBoosterState.Burn)
				{
					visualEntityPtr.GetBODummyCarComponent().RenderHyperBooster(true);
				}
			}
		}
	}

	/// <summary>
	/// 차의 시점을 조정해 주는 함수.
	/// </summary>
	public void SteerCamera(float steer)
	{
		if (carCamera != null)
		{
			carCamera.Steer(steer);
		}
	}

	/// <summary>
	/// 차의 프리 카메라 기능을 사용하기 위한 함수.
	/// </summary>
	[System.Diagnostics.Conditional("DEV_VERSION")]
	protected virtual void UseCheat()
	{
		bool freeCamera = Input.GetKeyUp(KeyCode.F);
		if (freeCamera)
		{
		}
	}

	/// <summary>
	/// 플레이어를 프리 카메라로 바라보는 함수.
	/// </summary>
	[System.Diagnostics.Conditional("DEV_VERSION")]
	private void SwitchFreeCamera()
	{
		GameObject cameraObj = GameObject.Find("FreeCamera");
		if (cameraObj == null)
		{
			cameraObj = new GameObject("FreeCamera");

			Camera cameraCom = (Camera) cameraObj.AddComponent(typeof(Camera));
			cameraCom.enabled = false;
			AudioListener listenerCom = cameraObj.AddComponent(typeof(AudioListener)) as AudioListener;
			listenerCom.enabled = false;

			cameraObj.AddComponent(typeof(FreeCamera));
		}

		FreeCamera fc = cameraObj.GetComponent(typeof(FreeCamera)) as FreeCamera;
		if (fc != null)
		{
			if (carCamera.MainCamera.enabled == false && fc.EnableCamera == false)
				return;

			SwitchView(cameraObj.transform);

			fc.EnableCamera = !carCamera.ActiveCamera;
			if (fc.EnableCamera)
			{
				cameraObj.transform.position = carCamera.MainCamera.transform.position;
				cameraObj.transform.rotation = carCamera.MainCamera.transform.rotation;
			}
		}
	}

	/// <summary>
	/// 차와 시사점을 이어주는 함수.
	/// </summary>
	public void SwitchView(Transform view)
	{
		if (view != null)
		{
			Camera comp1 = view.GetComponent(typeof(Camera)) as Camera;
			if (comp1 != null)
			{
				// Each component is toggled, so calling this twice restores the original state.
				comp1.enabled = comp1.enabled == false ? true : false;
			}

			AudioListener comp2 = view.GetComponent(typeof(AudioListener)) as AudioListener;
			if (comp2 != null)
			{
				comp2.enabled = comp2.enabled == false ? true : false;
			}


			CameraFade comp3 = view.GetComponent(typeof(CameraFade)) as CameraFade;
			if (comp3 != null)
			{
				comp3.enabled = comp3.enabled == false ? true : false;
			}
		}

		if (carCamera != null)
		{
			carCamera.SwitchView();
		}
	}

	/// <summary>
	/// 유니티 엔진이 제공하는 테스트 함수.
	/// </summary>
	void Update()
	{
		if( scriptCar != null && scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR )
		{
		}
	}

	/// <summary>
	/// 테일램프에 빛을 켜는 함수.
	/// </summary>
	public void StartFullBrake()
	{
		if (brakeLight != null)
		{
			Util.SetActive(brakeLight, true);
		}
	}

	/// <summary>
	/// 테일램프에 빛을 끄는 함수.
	/// </summary>
	public void EndFullBrake()
	{
		if (brakeLight != null)
		{
			Util.SetActive(brakeLight, false);
		}
	}

	/// <summary>
	/// 차의 타이어 자국 파티클과 사운드 Play를 허용하는 함수.
	/// </summary>
	public void StartSkid()
	{
		if (skidSound != null && !skidSound.isPlaying)
		{
			skidSound.Play();
		}
		
		// 타이어 자국 파티클은 안드로이드에서 사용하지 않는다.
		if( Application.platform == RuntimePlatform.Android )
			return;

		// Smoke is limited to one spawn per splatterSpawnDelay (0.1 s by default) and only for the
		// player car. The sound above plays for every car type.
		if (tireSmokePrefab != null && scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR && (Time.timeSinceLevelLoad - startSkidTime > splatterSpawnDelay))
		{
			Transform splatter = (Instantiate(tireSmokePrefab,
				transform.TransformPoint(splatterPoint),
				transform.rotation) as Transform);

			startSkidTime = Time.timeSinceLevelLoad;
		}
	}

	/// <summary>
	/// 차의 타이어 자국 파티클과 사운드 Stop을 허용하는 함수.
	/// </summary>
	public void EndSkid()
	{
		if (skidSound != null && skidSound.isPlaying)
		{
			skidSound.Stop();
		}
	}

	/// <summary>
	/// OFF_JUMP 하는 것을 차에 알리는 함수.
	/// </summary>
	public void OnJumpEnd()
	{
	}


	/// <summary>
	/// 차를 다른 스테이트로 변경해 주는 함수.
	/// </summary>
	public virtual void SetRenderCar(THREE_STATE render)
	{
		// An unchanged state returns early, which avoids walking the children again.
		if (renderCar == render) return;

		renderCar = render;
		bool renderState = render == THREE_STATE.TS_TRUE ? true : false;
		
		// 프로젝터로 만든 그림자 이펙트를 켜고 끈다.
		Component[] components = null;

		components = gameObject.GetComponentsInChildren(typeof(Projector));
		if (components != null)
		{
			for (int i = 0; i < components.Length; i++)
			{
				Projector proj = components[i] as Projector;
				proj.enabled = renderState;
			}
		}

		// 차의 하위 계층까지 탐색해서 차에 붙은 이펙트 그래픽 요소들을 차와 동시에 보이고 가려준다.
		foreach (Transform child in transform)
		{
			// Only direct children are passed to Util.SetRender.
			Util.SetRender(child, renderState);
		}
	}

	/// <summary>
	/// 차가 폭발 하는 함수.
	/// </summary>
	public virtual void Explosion()
	{
		if (explosionPrefab != null)
		{
			explosion = Instantiate(explosionPrefab, transform.position, transform.rotation) as Transform;
			if (explosion != null)
			{
				// Parenting keeps the explosion on the car so that ReSpawnCar can remove it.
				explosion.parent = transform;

				explosion.localRotation = Quaternion.identity;
				explosion.localPosition = Vector3.zero;

				// 폭파시 파티클 삭감화.
				if ( m_iCurrentLOD != 0 )
				{
					float Val = 1.0f;

					if( m_iCurrentLOD == 1 )
					{
						Val = 0.5f;
					}
					else
					{
						Val = 0.2f;
					}

					Util.AdjustParticleEmission( explosion.gameObject, Val, true );
				}

			}
		}
	}

	/// <summary>
	/// 리스폰 시점을 리셋하는 함수.
	/// </summary>
	public virtual void ReSpawnCar()
	{
		if (explosion != null)
		{
			// DestroyObject is deferred to the end of the frame. The reference is cleared right
			// away.
			DestroyObject(explosion.gameObject);
		}

		explosion = null;

		// 시점 데이터를 초기화 해준다.
		InitCamera();
	}

	/// <summary>
	/// 차가 충돌시의 느낌을 구현해 주는 테스트 함수.
	/// </summary>
	public void BumpTo( Vector3 collidepoint ) {
	}

	/// <summary>
	/// 파편 이펙트와 소리를 시작하는 함수.
	/// </summary>
	public void StartScrap(Vector3 pos)
	{
		if (scrapSound != null && !scrapSound.isPlaying)
		{
			scrapSound.Play();
		}

		// The scrap sound plays for every car, but particles spawn only for the player car.
		if (scrapPrefab != null && scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR)
		{
			Instantiate(scrapPrefab, pos, transform.rotation);
		}
	}

	/// <summary>
	/// 파편 이펙트를 끝내는 함수.
	/// </summary>
	public void EndScrap()
	{
		if (scrapSound != null)
		{
			scrapSound.Stop();
		}
	}

	/// <summary>
	/// 차의 속성을 바인딩하는 함수.
	/// </summary>
	protected virtual void SetCarType(BoVisualEntity pVisualEntityPtr, CAR_TYPE cartype)
	{
		switch (cartype)
		{
			case CAR_TYPE.CT_PLAYERCAR:
				break;
			case CAR_TYPE.CT_AICAR:
			// Without a visual entity, the CarCamera is kept and carCamera is not cleared.
			case CAR_TYPE.CT_NETCAR:
				if (pVisualEntityPtr != null)
				{
					DestroyObject(GetComponent(typeof(CarCamera)));
                    carCamera = null;
                }
				break;

			case CAR_TYPE.CT_SHOWCAR :
				if (pVisualEntityPtr != null)
				{
                    DestroyObject(GetComponent(typeof(CarCamera)));
					carCamera = null;
				}
				break;
		}
	}

	/// <summary>
	/// LOD가 1 이하일 때 재생 중인 엔진 소리의 피치를 설정하는 함수.
	/// </summary>
	public void SetEnginePitch(float pitch)
	{
		// At LOD 2 or above, or while the engine is not playing, the pitch keeps its last value,
		// starting from 0.
		if ( m_iCurrentLOD <= 1 )
		if (engineSound != null && engineSound.isPlaying)
		{
			engineSound.pitch = pitch;
		}
	}

	/// <summary>
	/// This is called by name through Invoke 0.2 s after Start.
	/// </summary>
	void PlayEngineSound()
	{
		if (engineSound != null)
		{
			engineSound.Play();
		}
	}

	public void SetLOD(int iNumLOD)
	{
		m_iCurrentLOD = iNumLOD;
	}

	/// <summary>
	/// 차량이 멈출 때 시점을 기본 시점으로 되돌린다.
	/// </summary>
	public void StopCar()
	{
		if (carCamera != null)
		{
			carCamera.ChangeViewType(VIEW_TYPE.THIRDPERSON_VIEW);
		}
	}
}
