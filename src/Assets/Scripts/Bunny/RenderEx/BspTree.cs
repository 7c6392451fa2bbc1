/*
 * Scene-level component that each frame calls Update on every non-null visual entity that
 * BoVisualEntityManager reports, up to its maximum user count. After StartSepiaTone, OnGUI
 * stretches the TestFade1 texture over the whole screen at half alpha until EndSepiaTone clears
 * the state. The fade methods forward to a CameraFade found on the same GameObject in Start and do
 * nothing when there is none. Two private helpers test particle emitters and projectors against an
 * array of planes.
 */
using UnityEngine;
using System.Collections;

public class BspTree : MonoBehaviour
{
	private enum EnumScreenGUIState
	{
		SCREEN_GUI_STATE_NONE,
		SCREEN_GUI_STATE_SEPIA,
	}

	public float DistanceLOD = 100.0f;
	public float VertexLitTime = 0.3f;
	public float ShieldAnimationSpeed = 0.3f;
	public int MaxMagneticFieldFlickeringCount = 3;
	private ArrayList m_pLevelOfDetailParticleEmitterArrayList = new ArrayList();
	private EnumScreenGUIState m_eGUIState = EnumScreenGUIState.SCREEN_GUI_STATE_NONE;
	private ArrayList m_pProjectorArrayList;
	private CameraFade m_pCameraFadePointer;

	private Texture2D m_pSepiaToneTexture;
	void Start()
	{
		m_pSepiaToneTexture = Resources.Load("TestFade1", typeof(Texture2D)) as Texture2D;
		if (m_pSepiaToneTexture == null)
		{
			Debug.LogError(@"Not found SepiaTone Texture...calling Rowan!!!");
		}
		m_pCameraFadePointer = gameObject.GetComponent(typeof(CameraFade)) as CameraFade;
	}

	void OnGUI()
	{
		if (m_eGUIState == EnumScreenGUIState.SCREEN_GUI_STATE_SEPIA)	//세피아톤 보여주기
		{
			// The GUI color is restored afterwards so later GUI drawing in the frame is not tinted
			// by the half alpha.
			Color saveColor = GUI.color;
			Color drawColor = Color.white;
			drawColor.a = 0.5f;
			GUI.color = drawColor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_pSepiaToneTexture, ScaleMode.StretchToFill, true);
			GUI.color = saveColor;
		}
	}
	
	void Update()
	{
		//->visual entity들 animation, rotation등등.....

		for (int i = 0; i < BoVisualEntityManager.GetMaxUserCount(); ++i)
		{
			BoVisualEntity visualEntityPtr = BoVisualEntityManager.GetVisualEntity(i);
			if (visualEntityPtr == null)
				continue;
			visualEntityPtr.Update();
		}
	}

	private void ComputeParticleEmitter(Plane[] pPlaneArrayPtr)		//LOD부분 각각 Particle Emit 호출
	{
		for (int i = 0; i < m_pLevelOfDetailParticleEmitterArrayList.Count; ++i)
		{
			LevelOfDetailParticleEmitter a = m_pLevelOfDetailParticleEmitterArrayList[i] as LevelOfDetailParticleEmitter;
			a.CalculateLOD(pPlaneArrayPtr);
		}
	}

	private void ComputeProjector(Plane[] pPlaneArrayPtr)		//Projector Shadow만 계산
	{
		if (m_pProjectorArrayList == null)
			return;

		Vector3 projectPos = Vector3.zero;
		bool result = false;

		for (int j = 0; j < m_pProjectorArrayList.Count; ++j)
		{
			int countIn = 0;

			Projector pro = m_pProjectorArrayList[j] as Projector;
			projectPos = pro.transform.position;

			Vector3 vecMin = Vector3.zero;
			Vector3 vecMax = Vector3.zero;

			// The projector is treated as an axis-aligned cube of half-size orthoGraphicSize
			// around its position, and only its min and max corners are tested.
			vecMin.x = projectPos.x - pro.orthoGraphicSize;
			vecMin.y = projectPos.y - pro.orthoGraphicSize;
			vecMin.z = projectPos.z - pro.orthoGraphicSize;

			vecMax.x = projectPos.x + pro.orthoGraphicSize;
			vecMax.y = projectPos.y + pro.orthoGraphicSize;
			vecMax.z = projectPos.z + pro.orthoGraphicSize;

			for (int i = 0; i < pPlaneArrayPtr.Length; ++i)
			{
				Plane a = pPlaneArrayPtr[i];
				// A plane counts when either corner lies on its positive side; the first plane
				// with both corners behind it ends the loop, so countIn falls short and the
				// projector is deactivated.
				result = a.GetSide(vecMin);
				if (!result)
				{
					result = a.GetSide(vecMax);
					if (!result)
						break;
					else
						++countIn;
				}
				else
				{
					++countIn;
				}
			}

			if (countIn == pPlaneArrayPtr.Length)
			{
				// The active flag is only written when it actually changes.
				if (pro.gameObject.active != true)
				{
					pro.gameObject.active = true;
				}
			}
			else
			{
				if (pro.gameObject.active == true)
				{
					pro.gameObject.active = false;
				}
			}
		}
	}

	public void StartCameraFadeIn()
	{
		if (m_pCameraFadePointer == null)
			return;

		m_pCameraFadePointer.FadeIn();
	}

	public void StartCameraFadeOut()
	{
		if (m_pCameraFadePointer == null)
			return;

		m_pCameraFadePointer.FadeOut();
	}

	public void StartSepiaTone()
	{
		m_eGUIState = EnumScreenGUIState.SCREEN_GUI_STATE_SEPIA;
	}

	public void EndSepiaTone()
	{
		m_eGUIState = EnumScreenGUIState.SCREEN_GUI_STATE_NONE;
	}
}
