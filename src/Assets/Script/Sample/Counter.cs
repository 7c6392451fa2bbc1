/*
 * Shows the race countdown digits 0 to 9 and the start, finish and retire images, each with a
 * sound, for a limited time. Each setter picks a texture and rect, plays a sound and restarts the
 * timer. Update ends the display after 1 second for a digit or 2 seconds for a text image, and
 * OnGUI draws the image until then. Start loads textures and clips from Resources and creates the
 * two AudioSources.
 */
using UnityEngine;

public class Counter : MonoBehaviour 
{
	#region Member Variables
		private int m_CurHorizontalRes;

		bool m_bDraw = true;

		public AudioClip countSoundClip;
		AudioSource countSound;
	
		public AudioClip startSoundClip;
		AudioSource startSound;

		Texture2D m_texView;
		Texture2D[] m_texNum;
		Texture2D m_texStart;
		Texture2D m_texFinish;
		Texture2D m_texRetire;

		Rect m_retView  = new Rect();
		/// <summary>
		/// Rect is a value type, so m_retView holds a copy taken when a setter runs. Later layout
		/// changes to m_retNum or m_retText do not move an image that is already showing.
		/// </summary>
		Rect m_retNum   = new Rect();
		Rect m_retText  = new Rect();

		bool m_bLoadDone = false;
		bool m_bDrawCount = false;
		/// <summary>
		/// True for the start, finish and retire images, which stay for m_fTextDelayTime instead of
		/// m_fDelayTime.
		/// </summary>
		bool m_bTexMode = false;

		float m_fTime = 0.0f;
		float m_fDelayTime = 1.0f;
		float m_fTextDelayTime = 2.0f;

		#endregion // MEMBER VARIABLES
	
	#region Functions
	private void Awake() 
	{
	}
	
	/// <summary>
	/// Runs on every OnGUI call with no width check. It centres the 128-wide number and the
	/// 512-wide text horizontally at a quarter of the screen height minus 32; on 1280x720 the
	/// number sits at (576,148) and the text at (384,148).
	/// </summary>
	void ReSetGUIPosition()
	{
		float tempWidth = Screen.width/2-64;
		float tempHeigth = Screen.height/2/2-32;

		m_retNum   	= new Rect(tempWidth,tempHeigth,128,64);

		tempWidth = Screen.width/2-256;
		m_retText   	= new Rect(tempWidth,tempHeigth,512,64);
	}
	
	void InitGUIPostion()
	{
		if(m_CurHorizontalRes != Screen.width)
		{
			m_CurHorizontalRes = Screen.width;

			m_retNum = new Rect(416, 128, 128, 64);
			m_retText = new Rect(254, 128, 512, 64);
		}
	}

	void Start () 
	{
		// Loads the clips before the AudioSources are created, so each source gets the value
		// loaded from Resources, not the one set in the inspector.
		GUIResourcesLoad();

		m_retNum   	= new Rect(0,0,128,64);
		m_retText   = new Rect(0,0,512,64);

		countSound = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		countSound.playOnAwake = false;
		countSound.clip = countSoundClip;
		
		startSound = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
		startSound.playOnAwake = false;
		startSound.clip = startSoundClip;

		m_bLoadDone = true;
	}


	void Update()
	{
		if(m_bDrawCount == true)
		{
			m_fTime += Time.deltaTime;
			
			if(m_bTexMode == true)
			{
				// When time runs out, only the counting flag is cleared. m_texView keeps its
				// texture, but DrawCount skips it.
				if( m_fTime > m_fTextDelayTime )
				{
					m_fTime = 0.0f;
					m_bDrawCount = false;
				}
			}else
			{
				if(m_fTime > m_fDelayTime)
				{
					m_fTime = 0.0f;
					m_bDrawCount = false;
				}
			}
		}
	}
	
	void OnGUI()
	{
		if(m_bLoadDone == false)
		{
			return;
		}
				
		if(m_bDraw == false)
		{
			return;
		}
		
		if(MngGUI.GUIRatio())
		{
			ReSetGUIPosition();
		}else
		{
			InitGUIPostion();
		}
		
		DrawCount();
	}

		void DrawCount()
		{
			if(m_bDrawCount == true)
			{
				if(m_texView != null)
				{
					GUI.DrawTexture(m_retView, m_texView);
				}
			}
		}

		void StartCount()
		{
			m_bDrawCount = true;
			m_fTime = 0.0f;
		}

		void StopCount()
		{
			// Unlike the timeout in Update, this clears m_bDraw, so OnGUI stops drawing anything.
			m_bDraw = false;
			m_fTime = 0.0f;
			m_texView = null;
		}

		void CountSound()
		{
			if(countSound != null)	{
				countSound.Play();
			}
		}

		void StartSound()
		{
			if(startSound != null)	{
				startSound.Play();
			}
		}

	public void SetCount(int iCount)
	{
		// Only 0 to 9 have textures; any other value is ignored and plays no sound.
		if(iCount >= 0 && iCount < 10)
		{
			StartCount();
			m_bTexMode = false;
			m_texView = m_texNum[iCount];
			m_retView = m_retNum;
			CountSound();
		}
	}
	
	public void SetStart()
	{
		StartCount();
		m_bTexMode = true;
		m_texView = m_texStart;
		m_retView = m_retText;
		StartSound();
	}
	
	public void SetFinish()
	{
		StartCount();
		m_bTexMode = true;
		m_texView = m_texFinish;
		m_retView = m_retText;
		StartSound();
	}

	public void SetRetire()
	{
		StartCount();
		m_bTexMode = true;
		m_texView = m_texRetire;
		m_retView = m_retText;
		StartSound();
	}

		void GUIResourcesLoad()
		{
			m_texNum = new Texture2D[10];

			// Index i is loaded from the path ending in i, so SetCount(i) shows the texture loaded
			// for that index.
			for(int i = 0; i < 10; ++i)
			{
				m_texNum[i] = Resources.Load("GUI/Count/hud_count_" + i.ToString(),typeof(Texture2D)) as Texture2D;
			}
		
			m_texStart  =   Resources.Load("GUI/Count/hud_count_start" ,typeof(Texture2D)) as Texture2D;
			m_texFinish =   Resources.Load("GUI/Count/hud_count_finish",typeof(Texture2D)) as Texture2D;
			m_texRetire =   Resources.Load("GUI/Count/hud_count_retire",typeof(Texture2D)) as Texture2D;

			countSoundClip = Resources.Load("GUI/Sound/Count/Count_Num") as AudioClip;
			startSoundClip = Resources.Load("GUI/Sound/Count/Count_Start") as AudioClip;
		}
	#endregion // FUNCTIONS



}
