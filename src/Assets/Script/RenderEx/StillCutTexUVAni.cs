/*
 * Scrolls a strip of equal cells on the renderer's main texture one cell at a time. It writes a
 * scale-and-offset matrix into the shared material's _TextureTransformMatrix. FixedUpdate runs a
 * sleep/scroll cycle: it waits SleepTime seconds, then sets the dirty flag on each fixed step
 * until the current start UV reaches the next cell's start. Update's ComputeTexCoord consumes that
 * flag to move one small step. ComputeNextSlide picks the target cell, and only a single row or a
 * single column of cells is handled.
 */
using UnityEngine;

[AddComponentMenu("Bakery/TexUVAni/StillCut")]
[ExecuteInEditMode()]
public class StillCutTexUVAni : MonoBehaviour
{
	public int PieceCountX = 1;
	public int PieceCountY = 1;
	public float SleepTime = 1;
	public float MoveSpeed = 1;

	private bool m_bDirty = true;

	/// <summary>
	/// Starts at -1 so the first ComputeNextSlide in Start advances to cell 0, with cell 1 as its
	/// target.
	/// </summary>
	private int m_iStartIndex = -1;

	private Vector2 m_vecCurrentStartUV = new Vector2(0, 0);
	private Vector2 m_vecNextStartUV = new Vector2(1, 1);
	private Vector2 m_vecScaleFactor = new Vector2(1, 1);

	private int m_iSizeX;
	private int m_iSizeY;

	private float m_rCellSizeX;
	private float m_rCellSizeY;

	private float m_rAccSleepTime;

	private bool m_bSleep;

	private int m_iNextIndex;

	Matrix4x4 m_matTextureTransform = new Matrix4x4();

	// Use this for initialization
	void Start()
	{
		this.useGUILayout = false;

		if (PieceCountX == 0 || PieceCountY == 0)
		{
			Debug.LogError("PieceCount Error!!!");
			return;
		}

		m_matTextureTransform = Matrix4x4.identity;

		Texture texturePtr = this.GetComponent("Renderer").renderer.sharedMaterial.mainTexture;
		if (texturePtr == null)
			Debug.LogError("error");
		else
		{
			m_iSizeX = texturePtr.width;
			m_iSizeY = texturePtr.height;
		}
		m_rCellSizeX = (float)m_iSizeX / (float)PieceCountX;
		m_rCellSizeY = (float)m_iSizeY / (float)PieceCountY;

		// Works out to 1/PieceCount on each axis; e.g. a 256-pixel-tall texture with PieceCountY 4
		// gives 64-pixel cells and a scale of 0.25.
		m_vecScaleFactor.x = m_rCellSizeX / m_iSizeX;
		m_vecScaleFactor.y = m_rCellSizeY / m_iSizeY;

		ComputeNextSlide();
		ComputeTexCoord();
	}

	void Update()
	{
		ComputeTexCoord();
		
		Material mat = this.gameObject.renderer.sharedMaterial;
		if (mat != null)
		{
			mat.SetMatrix("_TextureTransformMatrix", m_matTextureTransform);		
		}

	}

	void FixedUpdate()
	{
		if (m_bSleep)
		{
			if (SleepTime <= m_rAccSleepTime)
			{
				m_bSleep = false;
				m_rAccSleepTime = 0.0f;
			}
			else
				m_rAccSleepTime += Time.fixedDeltaTime;
		}
		else
		{
			// A target of (0,0) means the wrap from the last cell back to the first; scrolling
			// goes on until ComputeTexCoord resets an offset past 1 back to 0.
			if (m_vecNextStartUV.x == 0 && m_vecNextStartUV.y == 0)
			{
				if (m_vecCurrentStartUV.x == 0 && m_vecCurrentStartUV.y == 0)
				{
					m_rAccSleepTime = 0.0f;
					m_bSleep = true;
					ComputeNextSlide();
				}
				else
					m_bDirty = true;
			}
			else
			{
				if (m_vecCurrentStartUV.x >= m_vecNextStartUV.x && m_vecCurrentStartUV.y >= m_vecNextStartUV.y)
				{
					m_rAccSleepTime = 0.0f;
					m_bSleep = true;
					ComputeNextSlide();
				}
				else
					m_bDirty = true;
			}

		}
	}

	protected void ComputeNextSlide()
	{
		++m_iStartIndex;
		m_iNextIndex = m_iStartIndex + 1;

		int tallCount = PieceCountX * PieceCountY;

		// With four cells, start index 3 targets cell 0, and a start index of 4 restarts the
		// sequence at cell 0 targeting cell 1.
		if (m_iStartIndex == tallCount - 1)
		{
			m_iNextIndex = 0;
		}
		else if (m_iStartIndex == tallCount)
		{
			m_iStartIndex = 0;
			m_iNextIndex = 1;
		}

		if (PieceCountX == 1)
		{
			m_vecNextStartUV.x = 0;
			m_vecNextStartUV.y = (m_rCellSizeY * m_iNextIndex) / m_iSizeY;

			if (m_vecNextStartUV.y > 1.0f)
				m_vecNextStartUV.y = 0;
		}
		else if(PieceCountY==1)
		{
			m_vecNextStartUV.x = (m_rCellSizeX * m_iNextIndex) / m_iSizeX;
			m_vecNextStartUV.y = 0;

			if (m_vecNextStartUV.x > 1.0f)
				m_vecNextStartUV.x = 0;
		}
		else
		{
			Debug.LogError("Not implement!!! calling Rowan");
			return;
		}
	}

	protected void ComputeTexCoord()
	{
		if (!m_bDirty)
			return;

		// Each dirty call moves MoveSpeed × 0.001 in UV, so MoveSpeed 1 takes 250 steps to cross a
		// 0.25-high cell.
		if (PieceCountY == 1)
			m_vecCurrentStartUV.x += MoveSpeed * 0.001f;
		else if (PieceCountX == 1)
			m_vecCurrentStartUV.y += MoveSpeed * 0.001f;
		else
		{
			Debug.LogError("Not implement!! calling Rowan");
			return;
		}

		if (m_vecCurrentStartUV.x > 1)
			m_vecCurrentStartUV.x = 0;

		if (m_vecCurrentStartUV.y > 1)
			m_vecCurrentStartUV.y = 0;

		m_matTextureTransform.m00 = m_vecScaleFactor.x;
		m_matTextureTransform.m11 = m_vecScaleFactor.y;
		m_matTextureTransform.m03 = m_vecCurrentStartUV.x;
		m_matTextureTransform.m13 = m_vecCurrentStartUV.y;

		m_bDirty = false;
	}


}
