/*
 * Drives the look and sound of a car's two boost systems. The normal booster has start, loop and
 * off sounds, beep and warn alarms, and scene particle transforms. The hyper booster steps a model
 * Animation through idle, ready, boosteron, boostermode and boosteroff, with its own sounds and
 * spawned particles. Start casts the car script to BOCar, finds a TrafficMarkGUI and calls
 * InitBooster to read animation lengths and build the particles; AddSoundObject attaches one
 * AudioSource per assigned clip. The public turn, charge, start, burn and reset methods share
 * curAniName, the normalBoosterStart flag and those AudioSource fields. Explosion and ReSpawnCar
 * also switch a sepia camera tint and resolve the car's visual entity.
 */
using UnityEngine;
using System.Collections;

public class BODummyCar : DummyCar
{
	/// <summary>
	/// Set in Start by casting the base scriptCar; it is null if the car script is not a BOCar.
	/// WarnNormalBooster reads MaxNormalBoosterGage from it.
	/// </summary>
	private	 BOCar				scriptBOCar;

	// normal booster sound
	private	 bool				normalBoosterStart	 = false;
	public	 AudioClip			normalBoosterStartClip;
	/// <summary>
	/// Each AudioSource stays null until AddSoundObject creates it for a non-null clip, so every
	/// use checks for null first.
	/// </summary>
	private	 AudioSource		normalBoosterStartSound;
	public	 AudioClip			normalBoosterLoopClip;
	private	 AudioSource		normalBoosterLoopSound;
	public	 AudioClip			normalBoosterOffClip;
	private	 AudioSource		normalBoosterOffSound;
	public	 AudioClip			normalBoosterBeepClip;
	private	 AudioSource		normalBoosterBeepSound;
	public   AudioClip			normalBoosterWarnClip;
	private	 AudioSource		normalBoosterWarnSound;
	/// <summary>
	/// Transforms already in the scene that RenderNormalBooster switches on and off; unlike the
	/// hyper particles they are not instantiated here.
	/// </summary>
	public	 Transform[]		normalBoosterParticle;

	// hyper booster sound & particle
	private	 Animation			currentPlayHyperBoosterAni;
	public	 AudioClip			hyperBoosterOnClip;
	private	 AudioSource		hyperBoosterOnSound;
	public	 AudioClip			hyperBoosterChargeClip;
	private	 AudioSource		hyperBoosterChargeSound;
	public	 AudioClip			hyperBoosterStarterClip;
	private	 AudioSource		hyperBoosterStarterSound;
	public	 AudioClip			hyperBoosterFireClip;
	private	 AudioSource		hyperBoosterFireSound;
	public	 AudioClip			hyperBoosterOffClip;
	private	 AudioSource		hyperBoosterOffSound;
	public	 AudioClip			hyperBoosterTauntClip;
	private	 AudioSource		hyperBoosterTauntSound;
	/// <summary>
	/// Anchor points matched by index to hyperBoosterParticlePrefab. When the booster is shown,
	/// RenderHyperBooster moves the i-th particle onto the i-th anchor.
	/// </summary>
	public	 Transform[]		hyperBoosterPos;
	public	 Transform[]		hyperBoosterParticlePrefab;
	/// <summary>
	/// Instantiated hyper particle Transforms. The list stays null when the prefab and anchor
	/// arrays differ in length, and RenderHyperBooster allows for that.
	/// </summary>
	private	 ArrayList			hyperBoosterParticle;
	/// <summary>
	/// Charge anchors, matched by index to hyperChargeParticlePrefab in the same way as
	/// hyperBoosterPos.
	/// </summary>
	public	 Transform[]		hyperChargePos;
	public	 Transform[]		hyperChargeParticlePrefab;
	private	 ArrayList			hyperChargeParticle;
	/// <summary>
	/// Length in seconds of the boosteron clip. SetHyperAni reads it, QuickHyperAni shortens it,
	/// and callers read it through HyperBoosterOnTime.
	/// </summary>
	private	 float				hyperBoosterOnTime;
	private	 float				hyperBoosterOffTime;

	public	 Transform[]		WingItemArray;

	private  TrafficMarkGUI		trafficMarkGUI;

	/// <summary>
	/// The hyper animation most recently requested. StartHyperBooster compares against it so that
	/// boostermode is not restarted when it is already current.
	/// </summary>
	private  string				curAniName = string.Empty;
	
	public float HyperBoosterOnTime
	{
		get { return hyperBoosterOnTime; }
	}
	public float HyperBoosterOffTime
	{
		get { return hyperBoosterOffTime; }
	}

	
	protected override void Start()
    {
		// scriptCar is read only after base.Start has run.
		base.Start();

        scriptBOCar = scriptCar as BOCar;
		// Looked up by type name and null when the component is absent; every later use checks for
		// that.
		trafficMarkGUI = GetComponent("TrafficMarkGUI") as TrafficMarkGUI;
		InitBooster();
	}
		
	/// <summary>
	/// Instantiates each hyper charge and hyper booster prefab once at pos and adds a
	/// TimedObjectDestructor to the copy. No reference to these copies is kept.
	/// </summary>
	public override void PreCache(Vector3 pos)
	{
		base.PreCache(pos);
					
		if(hyperChargeParticlePrefab != null)
		{
			foreach(Transform tf in hyperChargeParticlePrefab)
			{
				Transform instcmp = (Transform)Object.Instantiate(tf, pos, Quaternion.identity);
				instcmp.gameObject.AddComponent(typeof(TimedObjectDestructor));
			}
		}
		
		if(hyperBoosterParticlePrefab != null)
		{
			foreach(Transform tf in hyperBoosterParticlePrefab)
			{
				Transform instcmp = (Transform)Object.Instantiate(tf, pos, Quaternion.identity);
				instcmp.gameObject.AddComponent(typeof(TimedObjectDestructor));
			}
		}
	}

	/// <summary>
	/// Runs its body only while no Animation is stored, so after the first success, or after
	/// SetCurrentPlayHyperBoosterAnimation, it returns at once. The on and off lengths are read,
	/// and idle is started, only when the Body/Model animation has a boosteron state.
	/// </summary>
	private void SetHyperAni()
	{
		if(currentPlayHyperBoosterAni != null)
		{
			return;
		}
			
		Transform model = transform.FindChild("Body").FindChild("Model");
		if(model != null)
		{
			currentPlayHyperBoosterAni = model.animation;
			AnimationState aniclip = currentPlayHyperBoosterAni["boosteron"];
			if(aniclip != null)
			{
				hyperBoosterOnTime = aniclip.length;
				aniclip = currentPlayHyperBoosterAni["boosteroff"];
				hyperBoosterOffTime = aniclip.length;
				curAniName = "idle";
				currentPlayHyperBoosterAni.Play(curAniName);
			}
		}
	}
    /// <summary>
    /// Speeds up both clips so each finishes reducetime seconds sooner, and updates the stored on
    /// and off times. Example: a 2 s boosteron with reducetime 0.5 gives ratio 0.25, speed 1/0.75 ≈
    /// 1.33 and an on time of 1.5 s. Each call works from the clip's own length, so reductions do
    /// not add up. It does nothing until an Animation is stored.
    /// </summary>
    public void QuickHyperAni(float reducetime)
    {
        if (currentPlayHyperBoosterAni != null)
        {
            float reduceratio = 1f;
            AnimationState aniclip = currentPlayHyperBoosterAni["boosteron"];
            reduceratio = reducetime / aniclip.length;
            aniclip.speed = 1f / (1f - reduceratio);
            hyperBoosterOnTime = aniclip.length * (1f - reduceratio);
            aniclip = currentPlayHyperBoosterAni["boosteroff"];
            reduceratio = reducetime / aniclip.length;
            aniclip.speed = 1f / (1f - reduceratio);
            hyperBoosterOffTime = aniclip.length * (1f - reduceratio);
        }
    }
	public Animation GetCurrentPlayHyperBoosterAnimation()
	{
		return currentPlayHyperBoosterAni;
	}
	
	/// <summary>
	/// Once a non-null Animation is stored, SetHyperAni returns early, so the on and off times are
	/// not re-read from the new Animation.
	/// </summary>
	public void SetCurrentPlayHyperBoosterAnimation(Animation pAniPtr)
	{
		currentPlayHyperBoosterAni = pAniPtr;
	}
	
	/// <summary>
	/// Public entry to SetHyperAni; it has no effect once an Animation is stored.
	/// </summary>
	public void InitializeHyperBoosterAnimation()
	{
		SetHyperAni();
	}
	
	/// <summary>
	/// Order matters. The animation lengths are read first. Then each particle set is instantiated
	/// and immediately hidden, so nothing shows until a charge or start call turns it on.
	/// </summary>
	private void InitBooster()
	{
		SetHyperAni();

		RenderNormalBooster(false);

		// Particles are placed by index into the anchor array, so the list is built only when the
		// two arrays have the same length.
		if(hyperChargeParticlePrefab.Length == hyperChargePos.Length)
		{
			hyperChargeParticle = new ArrayList();
			
			foreach(Transform tf in hyperChargeParticlePrefab)
			{
				Transform instcmp = (Transform)Object.Instantiate(tf);
				// Parenting each copy to the car makes it follow the car's transform.
				instcmp.parent = transform;
				hyperChargeParticle.Add(instcmp);
			}
		}
		
		RenderChargeBooster(false);
		
		if(hyperBoosterParticlePrefab.Length == hyperBoosterPos.Length)
		{
			hyperBoosterParticle = new ArrayList();
			
			foreach(Transform tf in hyperBoosterParticlePrefab)
			{
				Transform instcmp = (Transform)Object.Instantiate(tf);
				instcmp.parent = transform;
				hyperBoosterParticle.Add(instcmp);
			}
		}
		RenderHyperBooster(false);
    }

	public void RenderNormalBooster(bool on)
	{
		// A car whose renderCar is TS_FALSE never shows boost particles, whatever the argument
		// says.
		if (renderCar == THREE_STATE.TS_FALSE) on = false;

		foreach(Transform tf in normalBoosterParticle)
		{
			Util.SetActive(tf, on);
			Util.SetRender(tf, on);
		}
	}
	
	/// <summary>
	/// Acts only at LOD 0; at any other LOD the charge particles keep their current state. When
	/// turning on, each animated particle is moved to its charge anchor, matched to the car's
	/// rotation, and its animation is played.
	/// </summary>
	private void RenderChargeBooster(bool on)
	{
		if (renderCar == THREE_STATE.TS_FALSE) on = false;

		if (m_iCurrentLOD==0)
		{
			int count = 0;
			foreach(Transform tf in hyperChargeParticle)
			{
				Util.SetActive(tf, on);
				if(on && tf.animation != null)
				{
					tf.position = hyperChargePos[count].position;
					tf.rotation = transform.rotation;
					tf.animation.Play();
				}
				// count advances for every particle, animated or not, so the index stays aligned
				// with hyperChargePos.
				count++;
			}
		}
	}
	
	public void RenderHyperBooster(bool on)
	{
		if (renderCar == THREE_STATE.TS_FALSE) on = false;

		int count = 0;
		if(hyperBoosterParticle != null)
		{
			foreach(Transform tf in hyperBoosterParticle)
			{
				// Entries that compare equal to null, such as destroyed objects, are skipped.
				if(tf == null)
				{
					continue;
				}
				
				Util.SetActive(tf, on);
				if(on)
				{
					tf.position = hyperBoosterPos[count].position;
					tf.rotation = transform.rotation;
				}
				count++;
			}
		}
    }
		
	protected override void AddSoundObject(GameObject go)
	{
		// Adds one AudioSource to go for each non-null clip. Most get linear rolloff out to 60
		// units with dynamic velocity updates. The beep, warn and taunt sources keep the default
		// 3D settings. The normal loop, beep, warn and hyper fire sources loop; the rest play
		// once.
		base.AddSoundObject(go);
		
		if(normalBoosterStartClip != null)
		{
			normalBoosterStartSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			normalBoosterStartSound.clip		= normalBoosterStartClip;
			normalBoosterStartSound.loop		= false;
			normalBoosterStartSound.playOnAwake = false;
			normalBoosterStartSound.rolloffMode	= AudioRolloffMode.Linear;
			normalBoosterStartSound.maxDistance = 60f;
			normalBoosterStartSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(normalBoosterLoopClip != null)
		{
			normalBoosterLoopSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			normalBoosterLoopSound.clip			= normalBoosterLoopClip;
			normalBoosterLoopSound.loop			= true;
			normalBoosterLoopSound.playOnAwake	= false;
			normalBoosterLoopSound.rolloffMode	= AudioRolloffMode.Linear;
			normalBoosterLoopSound.maxDistance	= 60f;
			normalBoosterLoopSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(normalBoosterOffClip != null)
		{
			normalBoosterOffSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			normalBoosterOffSound.clip			= normalBoosterOffClip;
			normalBoosterOffSound.playOnAwake	= false;
			normalBoosterOffSound.rolloffMode	= AudioRolloffMode.Linear;
			normalBoosterOffSound.maxDistance	= 60f;
			normalBoosterOffSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(normalBoosterBeepClip != null)
		{
			normalBoosterBeepSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			normalBoosterBeepSound.clip			= normalBoosterBeepClip;
			normalBoosterBeepSound.loop			= true;
			normalBoosterBeepSound.playOnAwake	= false;
		}

		if(normalBoosterWarnClip != null)
		{
			normalBoosterWarnSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			normalBoosterWarnSound.clip			= normalBoosterWarnClip;
			normalBoosterWarnSound.loop			= true;
			normalBoosterWarnSound.playOnAwake	= false;
		}

		if(hyperBoosterOnClip != null)
		{
			hyperBoosterOnSound					= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterOnSound.clip			= hyperBoosterOnClip;
			hyperBoosterOnSound.playOnAwake		= false;
			hyperBoosterOnSound.rolloffMode		= AudioRolloffMode.Linear;
			hyperBoosterOnSound.maxDistance		= 60f;
			hyperBoosterOnSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(hyperBoosterChargeClip != null)
		{
			hyperBoosterChargeSound					= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterChargeSound.clip			= hyperBoosterChargeClip;
			hyperBoosterChargeSound.playOnAwake		= false;
			hyperBoosterChargeSound.rolloffMode		= AudioRolloffMode.Linear;
			hyperBoosterChargeSound.maxDistance		= 60f;
			hyperBoosterChargeSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(hyperBoosterStarterClip != null)
		{
			hyperBoosterStarterSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterStarterSound.clip			= hyperBoosterStarterClip;
			hyperBoosterStarterSound.playOnAwake	= false;
			hyperBoosterStarterSound.rolloffMode	= AudioRolloffMode.Linear;
			hyperBoosterStarterSound.maxDistance	= 60f;
			hyperBoosterStarterSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(hyperBoosterFireClip != null)
		{
			hyperBoosterFireSound					= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterFireSound.clip				= hyperBoosterFireClip;
			hyperBoosterFireSound.loop				= true;
			hyperBoosterFireSound.playOnAwake		= false;
			hyperBoosterFireSound.rolloffMode		= AudioRolloffMode.Linear;
			hyperBoosterFireSound.maxDistance		= 60f;
			hyperBoosterFireSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(hyperBoosterOffClip != null)
		{
			hyperBoosterOffSound					= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterOffSound.clip				= hyperBoosterOffClip;
			hyperBoosterOffSound.playOnAwake		= false;
			hyperBoosterOffSound.rolloffMode		= AudioRolloffMode.Linear;
			hyperBoosterOffSound.maxDistance		= 60f;
			hyperBoosterOffSound.velocityUpdateMode = AudioVelocityUpdateMode.Dynamic;
		}

		if(hyperBoosterTauntClip != null)
		{
			hyperBoosterTauntSound				= (AudioSource)go.AddComponent (typeof(AudioSource));
			hyperBoosterTauntSound.clip			= hyperBoosterTauntClip;
			hyperBoosterTauntSound.playOnAwake	= false;
		}
	}

	/// <summary>
	/// Hands over from the start sound to the loop. TurnOnNormalBooster sets normalBoosterStart;
	/// the first call made after the start clip has finished plays the loop and clears the flag, so
	/// the loop is started only once per turn-on.
	/// </summary>
	public void LoopNormalBoosterSound()
	{
		if(normalBoosterStartSound != null && normalBoosterStartSound.isPlaying == false 
			&& normalBoosterStart && normalBoosterLoopSound != null)
		{
			normalBoosterLoopSound.Play();
			normalBoosterStart = false;
		}
	}

	/// <summary>
	/// Three bands relative to the BOCar maximum M. A gauge at or above M plays the warn sound. A
	/// gauge above M−10 but below M plays the beep and sets the GUI warning. A gauge at or below
	/// M−10, or warn false, stops both sounds and clears the GUI warning. With M = 100: 95 beeps,
	/// 100 warns, 90 goes silent. It returns at once if either sound is missing.
	/// </summary>
	public void WarnNormalBooster(bool warn, float boostergage)
	{
		if(normalBoosterWarnSound == null || normalBoosterBeepSound == null)  
		{
			return;
		}

		if(warn)
		{
			if(boostergage > (scriptBOCar.MaxNormalBoosterGage - 10.0f))
			{
				if(boostergage >= scriptBOCar.MaxNormalBoosterGage)
				{
						if(normalBoosterWarnSound.isPlaying == false)
						{
							normalBoosterWarnSound.Play();
						}
				}
				else
				{
					// full charge warning effect

						if(normalBoosterBeepSound.isPlaying == false)
						{
							normalBoosterBeepSound.Play();
						}

						if(trafficMarkGUI != null)
						{
							trafficMarkGUI.SetWarnNormalBooster(true);
						}
				}
			}
			else
			{
				// Turn off for beep & Warning

					if(normalBoosterBeepSound.isPlaying == true)
					{
						normalBoosterBeepSound.Stop();
					}

					if(normalBoosterWarnSound.isPlaying == true)
					{
						normalBoosterWarnSound.Stop();
					}
						
					if(trafficMarkGUI != null)
					{
						trafficMarkGUI.SetWarnNormalBooster(false);
					}
			}
		}
		else
		{
			// Turn off for beep & Warning

				if(normalBoosterBeepSound.isPlaying == true)
				{
					normalBoosterBeepSound.Stop();
				}
				
				if(normalBoosterWarnSound.isPlaying == true)
				{
					normalBoosterWarnSound.Stop();
				}
					
				if(trafficMarkGUI != null)
				{
					trafficMarkGUI.SetWarnNormalBooster(false);
				}
		}
	}

    public override void Explosion()
    {
        base.Explosion();

        // Online, the tint is applied when this car's type is the player car. Offline, it is
        // applied when the visual entity's slot index is 0.
        if (NetMng.IsConnected())
        {
            if (scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR)
            {
                carCamera.PaintSepiaTone(true);
            }
        }
        else
        {
            BoVisualEntity pPtr = BoVisualEntityManager.GetVisualEntity(this);

            if (pPtr.GetSlotIndex() == 0)
            {
                carCamera.PaintSepiaTone(true);
            }
        }
    }
    public override void ReSpawnCar()
    {
        // Removes the tint and fades the camera in under the same player or offline slot-0 rule
        // used in Explosion. Every resolved entity is then set to the flickering state.
        base.ReSpawnCar();

        BoVisualEntity xPtr = this.GetVisualEntityPointer();
        if (xPtr != null)
        {
            if (xPtr.IsPlayer())
            {
                carCamera.PaintSepiaTone(false);
                carCamera.StartCameraFadeIn();
            }
            else
            {
                if (!NetMng.IsConnected() && xPtr.GetSlotIndex() == 0)
                {
                    carCamera.PaintSepiaTone(false);
                    carCamera.StartCameraFadeIn();
                }
            }
            xPtr.ChangeVisualState(EnumVisualEntityState.VISUAL_ENTITY_STATE_FLICKERING, false);
        }
    }

	/// <summary>
	/// Ignored while the start sound is missing or still playing, so repeated calls do not restart
	/// it. Otherwise it shows the particles, silences the loop and off sounds, plays the start
	/// sound and arms the flag for LoopNormalBoosterSound.
	/// </summary>
	public void TurnOnNormalBooster()
	{
		if(normalBoosterStartSound != null && normalBoosterStartSound.isPlaying == false)
		{
			RenderNormalBooster(true);
			
			// Turn Off Stop
				if(normalBoosterLoopSound != null)
				{
					normalBoosterLoopSound.Stop();
				}
				if(normalBoosterOffSound != null)
				{
					normalBoosterOffSound.Stop();
				}

			// Turn On
				normalBoosterStartSound.Play();
				normalBoosterStart = true;
		}
	}
	
	public void TurnOffNormalBooster()
	{
		RenderNormalBooster(false);

		// Turn Off Stop
		if(normalBoosterStartSound != null)
		{
			normalBoosterStartSound.Stop();
		}
		if(normalBoosterLoopSound != null)
		{
			normalBoosterLoopSound.Stop();
		}
		if(normalBoosterOffSound != null)
		{
			normalBoosterOffSound.Play();
		}
		
		// Clearing the flag stops a later LoopNormalBoosterSound call from starting the loop after
		// turn-off.
		normalBoosterStart = false;
	}

	public void ReadyHyperBooster()
	{
		// curAniName is updated even when no Animation is stored.
		curAniName = "ready";
		if (currentPlayHyperBoosterAni != null)
		{
			currentPlayHyperBoosterAni.Play(curAniName);
		}
	}
	
	public void NotReadyHyperBooster()
	{
		curAniName = "idle";
		if(currentPlayHyperBoosterAni != null && currentPlayHyperBoosterAni[curAniName] != null)
		{
			currentPlayHyperBoosterAni.Play(curAniName);
		}
	}
	
	public void TurnOnHyperBooster()
	{
		curAniName = "boosteron";
		if(currentPlayHyperBoosterAni != null)
		{
			currentPlayHyperBoosterAni.Play(curAniName);
		}

		if(hyperBoosterOnSound != null)
		{
			hyperBoosterOnSound.Play();
		}

		// The taunt plays only for the player car type.
		if(scriptCar.CarType == CAR_TYPE.CT_PLAYERCAR && hyperBoosterTauntSound != null)
		{
			hyperBoosterTauntSound.Play();
		}
	}

	public void TurnOffHyperBooster()
	{
		// stop all other
			if(hyperBoosterChargeSound != null)
			{
				hyperBoosterChargeSound.Stop();
			}
			if(hyperBoosterOnSound != null)
			{
				hyperBoosterOnSound.Stop();
			}
			if(hyperBoosterTauntSound != null)
			{
				hyperBoosterTauntSound.Stop();
			}
			if(hyperBoosterStarterSound != null)
			{
				hyperBoosterStarterSound.Stop();
			}
			if(hyperBoosterFireSound != null)
			{
				hyperBoosterFireSound.Stop();
			}
			RenderChargeBooster(false);
			RenderHyperBooster(false);

		curAniName = "boosteroff";
		if(currentPlayHyperBoosterAni != null)
		{
			currentPlayHyperBoosterAni.Play(curAniName);
		}

		if(hyperBoosterOffSound != null)
		{
			hyperBoosterOffSound.Play();
		}
	}

	public void ChargeHyperBooster()
	{
		// Turn off other one
			if(hyperBoosterOnSound != null)
			{
				hyperBoosterOnSound.Stop();
			}
			if(hyperBoosterTauntSound != null)
			{
				hyperBoosterTauntSound.Stop();
			}
		
		// Turn on
		if(hyperBoosterChargeSound != null)
		{
			hyperBoosterChargeSound.Play();
		}
		
		RenderChargeBooster(true);
	}

	public void StartHyperBooster()
	{
		// Turn off other one
			if(hyperBoosterChargeSound != null)
			{
				hyperBoosterChargeSound.Stop();
			}
			RenderChargeBooster(false);

            // GetClip returns an AnimationClip, and Unity objects convert to true when they are
            // non-null, so this checks that the clip exists.
            if (currentPlayHyperBoosterAni != null && currentPlayHyperBoosterAni.GetClip("boostermode"))
			{
				if(curAniName != "boostermode")
				{
					curAniName = "boostermode";
					currentPlayHyperBoosterAni.Play(curAniName);
				}
			}

			RenderHyperBooster(true);

		// Turn on
		if(hyperBoosterStarterSound != null)
		{
			hyperBoosterStarterSound.Play();
		}
	}

	public void BurnHyperBooster()
	{
		// Brings in the looping fire sound once the starter has finished; it does nothing if
		// either source is missing or fire is already playing.
		if(hyperBoosterStarterSound != null && hyperBoosterFireSound != null)
		{
			if(hyperBoosterStarterSound.isPlaying == false && hyperBoosterFireSound.isPlaying == false)
			{
				hyperBoosterFireSound.Play();
			}
		}
	}

	/// <summary>
	/// Like TurnOffNormalBooster, but it plays no off sound, so the booster goes silent at once.
	/// </summary>
	public void ResetNormalBooster()
	{
		// Turn Off Stop
		if(normalBoosterStartSound != null)
		{
			normalBoosterStartSound.Stop();
		}
		if(normalBoosterLoopSound != null)
		{
			normalBoosterLoopSound.Stop();
		}
		if(normalBoosterOffSound != null)
		{
			normalBoosterOffSound.Stop();
		}
		RenderNormalBooster(false);
		
		normalBoosterStart = false;
	}

	/// <summary>
	/// Goes straight back to idle and stops every hyper sound, including the off sound, with no
	/// boosteroff animation.
	/// </summary>
	public void ResetHyperBooster()
	{
		curAniName = "idle";
		if(currentPlayHyperBoosterAni != null)
		{
			currentPlayHyperBoosterAni.Play(curAniName);
		}
	
		if(hyperBoosterOffSound != null)
		{
			hyperBoosterOffSound.Stop();
		}
		if(hyperBoosterOnSound != null)
		{
			hyperBoosterOnSound.Stop();
		}
		if(hyperBoosterTauntSound != null)
		{
			hyperBoosterTauntSound.Stop();
		}
		if(hyperBoosterChargeSound != null)
		{
			hyperBoosterChargeSound.Stop();
		}
		if(hyperBoosterStarterSound != null)
		{
			hyperBoosterStarterSound.Stop();
		}
		if(hyperBoosterFireSound != null)
		{
			hyperBoosterFireSound.Stop();
		}
		if(hyperBoosterChargeSound != null)
		{
			hyperBoosterChargeSound.Stop();
		}
		RenderChargeBooster(false);
		RenderHyperBooster(false);
	}

	public void ResetBooster()
	{
		// Reset normal
		ResetNormalBooster();

		// Reset hyper
		ResetHyperBooster();
	}
		
	/// <summary>
	/// Resolution order: offline with exactly one entity, the player entity; with no car script,
	/// null; with no GamePlayer, the entity registered for this component; otherwise the entity at
	/// the player's slot index.
	/// </summary>
	public BoVisualEntity GetVisualEntityPointer()
	{
        if (!NetMng.IsConnected() && BoVisualEntityManager.GetCurrentEntityCount() == 1)
        {
            return BoVisualEntityManager.GetPlayerVisualEntity();
        }
        if (scriptCar == null) return null;
		if(scriptCar.GamePlayer == null) 
		{
			BoVisualEntity pPtr = BoVisualEntityManager.GetVisualEntity(this);
			return pPtr;
		}

		BoVisualEntity pVisualEntityPtr = null;
		pVisualEntityPtr = BoVisualEntityManager.GetVisualEntity(scriptCar.GamePlayer.m_SlotIndex);
		return pVisualEntityPtr;
	}

	public void SetVisualState(EnumVisualEntityState eState)
	{
		BoVisualEntity pVisualEntityPtr = GetVisualEntityPointer();
		// Nothing happens when no entity can be resolved.
		if(pVisualEntityPtr == null)
		{
			return;
		}

		pVisualEntityPtr.ChangeVisualState(eState, false);
	}
}
