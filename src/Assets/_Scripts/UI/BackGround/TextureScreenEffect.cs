/*
 * Plays a looping full-screen flipbook. Start loads four blur textures from Resources, FixedUpdate
 * advances a frame index on a timer, and OnGUI stretches the current frame over the whole screen
 * with alpha blending.
 */
using UnityEngine;

[AddComponentMenu("Image Effects/TextureScreenEffect")]
public class TextureScreenEffect : MonoBehaviour {

#region ::   Public Variable   ::

	public const string strBaseScreenBlurEffectTextureDirectory = "ScreenBlurEffect/";

#endregion




#region ::   Private Variable   ::

	Texture2D[] m_pTextureArray		= null;

	/// <summary>
	/// Seconds each frame stays on screen, so a larger value gives a slower animation.
	/// </summary>
	public float ChangeSpeed		= 0.2f;

	/// <summary>
	/// Index into m_pTextureArray, kept below its length by FixedUpdate.
	/// </summary>
	uint m_iCurrentFrameNum			= 0;		// 0 base
	float m_rAccuTime						= 0f;

	GUISprite m_pSprite = new GUISprite();

#endregion


#region ::   Start   ::
	
	void Start()
	{
// Texture Effect Load------------------------------------------------
		string[] szBlurEffectArray = new string[4];

		// Builds the names blur1 to blur4, one-based, into the zero-based array.
		for (int i = 1; i <= szBlurEffectArray.Length; ++i)
			szBlurEffectArray[i-1] = "blur" + i.ToString();

		m_pTextureArray = new Texture2D[szBlurEffectArray.Length];

		for (int i = 0; i < m_pTextureArray.Length; ++i)
		{
			string szFullDirectory = strBaseScreenBlurEffectTextureDirectory + szBlurEffectArray[i];
			m_pTextureArray[i] = Resources.Load(szFullDirectory, typeof(Texture2D)) as Texture2D;
		}
// Texture Effect Load------------------------------------------------
	}

#endregion




#region ::   OnGUI / Update   ::

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, (int)Screen.width, (int)Screen.height), m_pTextureArray[m_iCurrentFrameNum], ScaleMode.StretchToFill, true);
	}

	void Update()
	{}

#endregion




#region ::   FixedUpdate   ::

	void FixedUpdate()
	{
		m_rAccuTime += Time.fixedDeltaTime;

		if (m_rAccuTime > ChangeSpeed)
		{
			// Resetting to zero rather than subtracting drops any overshoot, so each frame lasts
			// at least ChangeSpeed, rounded up to whole fixed steps.
			m_rAccuTime = 0f;
			++m_iCurrentFrameNum;

			if (m_iCurrentFrameNum >= m_pTextureArray.Length)
				m_iCurrentFrameNum = 0;
		}
	}

#endregion
}
