using UnityEngine;

/// <summary>
/// Draws a full-screen texture whose alpha fades in (toward 0) or out (toward 1) over a given
/// duration.
/// </summary>
[AddComponentMenu("Image Effects/CameraFade")]
public class CameraFade : MonoBehaviour
{
	public float StartAlpha = 1.0f;
	public float FadeDuration = 2.0f;
	public int GuiDepth = -1000;
	public bool AutoStartFadeInScene = true;
	public Texture2D FadeTexture;

	private bool m_bIsPlaying = false;

	private float m_rCurrentAlpha = 1.0f;
	private int m_iFadeDirection = -1;

	private float m_rTargetAlpha;

	private float m_rCurrentDuration;

	private float m_rAlphaDifference;
	private Color m_colAlpha = Color.black;

	private GUIStyle m_pBackgroundStyle;
	private Texture2D m_pDummyTexture;

	void Start()
	{
		Debug.Log("Starting FadeInOut...");

		if (FadeTexture == null)
		{
			FadeTexture = Resources.Load("TestFade") as Texture2D;
		}

		if (m_pDummyTexture == null)
		{
			m_pDummyTexture = new Texture2D(1,1);
		}

		if (m_pBackgroundStyle == null)
		{
			m_pBackgroundStyle = new GUIStyle();
		}

		m_pBackgroundStyle.normal.background = FadeTexture;

		m_rCurrentAlpha = StartAlpha;

		if (AutoStartFadeInScene)
		{
			m_bIsPlaying = true;
			FadeIn();
		}
	}

	public void OnGUI()
	{
		// With AutoStartFadeInScene set, the overlay keeps drawing even after m_bIsPlaying is
		// cleared.
		if (AutoStartFadeInScene || m_bIsPlaying)
		{
			// Alpha advances only on Repaint. OnGUI runs several times per frame, and stepping on
			// every event would speed up the fade.
			if (Event.current.type == EventType.Repaint && ((m_iFadeDirection == -1 && m_rCurrentAlpha > m_rTargetAlpha)
				|| (m_iFadeDirection == 1 && m_rCurrentAlpha < m_rTargetAlpha)))
			{
				// Linear step: the whole difference spread over the duration. 1 to 0 over 2 s at
				// 60 fps is about 0.0083 per frame.
				m_rCurrentAlpha += (m_iFadeDirection * m_rAlphaDifference) * (Time.deltaTime / m_rCurrentDuration);
				m_rCurrentAlpha = Mathf.Clamp01(m_rCurrentAlpha);
			}

			// At alpha 0 nothing is drawn and playback ends; a finished fade-out at 1 keeps
			// drawing.
			if (m_rCurrentAlpha > 0.0f)
			{
				m_colAlpha.a = m_rCurrentAlpha;
				GUI.color = m_colAlpha;
				GUI.depth = GuiDepth;
				// The rect starts 10 px off-screen so the top and left edges are fully covered.
				GUI.Label(new Rect(-10, -10, Screen.width + 10, Screen.height + 10), m_pDummyTexture, m_pBackgroundStyle);
			}
			else
			{
				m_bIsPlaying = false;

				if(m_iFadeDirection==1)
				{
					m_rCurrentAlpha = 1;
				}
			}
		}
	}
	/**
	*Fade In : FadeIn On GUI 함수 이용하여 rDuration동안 rTo 값으로 fade
	*@Param : rDuration - 연산 시간
	*@Param : rTo - 투명해 지는 마지막 알파값
	*/
	public void FadeIn(float rDuration, float rTo)
	{
		m_rCurrentDuration = rDuration;
		m_rTargetAlpha = rTo;
		// Clamp01 makes the difference 0 when alpha is already at or below the target, so alpha
		// does not move.
		m_rAlphaDifference = Mathf.Clamp01(m_rCurrentAlpha - m_rTargetAlpha);
		m_iFadeDirection = -1;
		m_bIsPlaying = true;
	}

	/**
	*Fade In : FadeIn On GUI 함수 이용하여 rDuration동안 rTo 값으로 fade
	*Client Code간결화를 위한 override 함수
	*@Param : rDuration - 연산 시간
	*/
	public void FadeIn(float rDuration)
	{
		FadeIn(rDuration, 0.0f);
	}

	/**
	*Fade In : FadeIn On GUI 함수 이용하여 FadeOut duration값과 target Value로 연산
	*Client Code 간결화를 위한 override
	*/
	public void FadeIn()
	{
		// The parameterless fade-in always starts from fully opaque.
		this.m_rCurrentAlpha = 1.0f;
		this.m_rTargetAlpha = 0.0f;
		FadeIn(FadeDuration, 0.0f); //The argument FadeDuration is defined on Inspector value.(Public value)
	}

	/**
	*Fade out : Fade out OnGUI 함수로 rDuration 동안 rTo 값으로 fade
	*@param : rDuration - 연산 시간
	*@param : rTo - 진해지는 마지막 알파값
	*/
	public void FadeOut(float rDuration, float rTo)
	{
		m_rCurrentDuration = rDuration;
		m_rTargetAlpha = rTo;
		// Clamp01 makes the difference 0 when alpha is already at or above the target, so alpha
		// does not move.
		m_rAlphaDifference = Mathf.Clamp01(m_rTargetAlpha - m_rCurrentAlpha);
		m_iFadeDirection = 1;
		m_bIsPlaying = true;
	}

	/**
	*Fade out : Fade out OnGUI 함수로 rDuration 동안 rTo 값으로 fade
	* Client code 간결화를 위한 override 함수
	*@param : rDuration - 연산 시간
	*/
	public void FadeOut(float rDuration)
	{
		FadeOut(rDuration, 1.0f);
	}

	/**
	*Fade out : Fade out OnGUI 함수로 rDuration 동안 rTo 값으로 fade
	* Client code 간결화를 위한 override 함수
	*/
	public void FadeOut()
	{
		FadeOut(FadeDuration, 1.0f);
	}

	public float GetCurrentDuration()
	{
		return m_rCurrentDuration;
	}

	public bool IsPlaying()
	{
		return m_bIsPlaying;
	}
}
