// A plain stand-in for the Unity engine: renderers, cameras, lights and render settings hold what is set (no renderer).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public bool castShadows = true;
		public bool receiveShadows = true;
		// No mesh here: the bounds are a point at the object's position.
		public Bounds bounds { get { Bounds b = new Bounds(); b.center = transform.position; return b; } }
		bool m_OwnMaterial;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
		}
		// The renderer's own copy of its shared material, made on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					m_OwnMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_OwnMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public Rect pixelRect = new Rect(0f, 0f, 960f, 640f);

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Player.s_Objects)
					if (go.active && go.tag == "MainCamera")
						foreach (Component c in go.m_Components)
							if (c is Camera && ((Camera)c).enabled)
								return (Camera)c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		// Nothing is drawn here.
		public void Render() { }
		public void DoClear() { }

		// A perspective of fieldOfView (vertical, degrees) looking down the camera's forward axis.
		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		float Aspect { get { return pixelRect.width / pixelRect.height; } }

		// x, y from 0 to 1 across the view (from the bottom left), z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(0.5f + 0.5f * v.x / (v.z * TanHalfFov * Aspect), 0.5f + 0.5f * v.y / (v.z * TanHalfFov), v.z);
		}
		// In pixels from the bottom left of the screen.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(pixelRect.x + v.x * pixelRect.width, pixelRect.y + v.y * pixelRect.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = (position.x - pixelRect.x) / pixelRect.width * 2f - 1f;
			float y = (position.y - pixelRect.y) / pixelRect.height * 2f - 1f;
			Vector3 dir = new Vector3(x * TanHalfFov * Aspect, y * TanHalfFov, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}
	}

	public class Light : Behaviour
	{
	}

	public class Projector : Behaviour
	{
		public float orthoGraphicSize = 10f;
	}

	public class LensFlare : Behaviour
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ConstantForce : Behaviour
	{
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
		public static Color ambientLight;
		public static Material skybox;
		public static float haloStrength;
		public static float flareStrength;
	}
}
