/*
 * Scrolls a PieceTexelWidth by PieceTexelHeight window across the renderer's main texture,
 * horizontally or, with UseVerticalAni, vertically. It writes the scale and offset into the shared
 * material's _TextureTransformMatrix each frame. Start sizes the window and places it at
 * StartPixel, and FixedUpdate advances it through NextSlide: on every fixed step when UseSmooth is
 * set, otherwise once per IntervalTime. ComputeTexCoord moves the pixel position by m_rOffsetScale
 * and, with UseReWind, turns back at either end.
 */
using UnityEngine;

[AddComponentMenu("Bakery/TexUVAni/Scrolling")]
[ExecuteInEditMode()]
public class ScrollingTexUVAni : MonoBehaviour {

	public bool ImmediatelyPlay = true;
	public bool UseLoop = true;
	public bool UseSmooth = true;
	public bool UseVerticalAni;
	public bool UseReWind;
	
	public float IntervalTime = 0.5f;	
	public Vector2 StartPixel = new Vector2(0,0);
	public int PieceTexelWidth;
	public int PieceTexelHeight;
	
	/// <summary>
	/// Direction of travel; only UseReWind flips it.
	/// </summary>
	private bool m_bIsForword = true;
	
	private Vector2 m_vecCurrentStartPixel = new Vector2(0,0);
	private Vector2 m_vecCurrentStartUV = new Vector2(0,0);
	private Vector2 m_vecScaleFactor = new Vector2(1,1);
	
	private bool m_bDirty = true;
	
	private int m_iSizeX;
	private int m_iSizeY;

	private float m_rTimeValue;
	private float m_rOffsetScale;
	
	Matrix4x4	m_matTextureTransform = new Matrix4x4();

	private bool m_bIsStop;

	
	public bool IsStop()
	{
		return m_bIsStop;
	}
	
	protected void ComputeTexCoord()
	{			
		if(!m_bDirty)
			return;
		
		if(UseVerticalAni == false)
		{		
			if(m_bIsForword)
				m_vecCurrentStartPixel.x += m_rOffsetScale ;
			else
				m_vecCurrentStartPixel.x -= m_rOffsetScale ;
			
			m_vecCurrentStartUV.x = (float) m_vecCurrentStartPixel.x / m_iSizeX;
			
			if(UseReWind)
			{
				if(m_bIsForword)
				{
					// Forward travel turns back once the window's start reaches the point where
					// its far edge meets the texture edge; e.g. a 256-wide texture with a 64-wide
					// piece reverses at UV 0.75.
					float _rTest = 1 - (float) PieceTexelWidth / m_iSizeX;
					if(m_vecCurrentStartUV.x >= _rTest)
						m_bIsForword = false;
				}
				else{
					if(m_vecCurrentStartUV.x <= 0)
						m_bIsForword = true;
				}
			}
		}
		else
		{
			if(m_bIsForword)
				m_vecCurrentStartPixel.y += m_rOffsetScale ;
			else
				m_vecCurrentStartPixel.y -= m_rOffsetScale ;
			
			m_vecCurrentStartUV.y = (float) m_vecCurrentStartPixel.y / m_iSizeY;
			
			if(UseReWind)
			{
				if(m_bIsForword)
				{
					float _rTest = 1 - (float) PieceTexelHeight / m_iSizeY;
					if(m_vecCurrentStartUV.y >= _rTest)
						m_bIsForword = false;
				}
				else{
					if(m_vecCurrentStartUV.y <= 0)
						m_bIsForword = true;
				}
			}
		}

		m_matTextureTransform.m00 = m_vecScaleFactor.x;
		m_matTextureTransform.m11 = m_vecScaleFactor.y;		
		m_matTextureTransform.m03 = m_vecCurrentStartUV.x;
		m_matTextureTransform.m13 = m_vecCurrentStartUV.y ;		

		m_bDirty = false;
	}
	
	protected void NextSlide()
	{	
		m_bDirty =true;
		ComputeTexCoord();
	}
	
	// Use this for initialization
	void Start ()
	{
		this.useGUILayout = false;
		
		if(PieceTexelWidth == 0  || PieceTexelHeight == 0)
		{
			Debug.LogError("PieceTexcel Error!!!");
			return;
		}
		
		m_matTextureTransform = Matrix4x4.identity;
		
		Material mat = this.GetComponent("MeshRenderer").renderer.sharedMaterial;
		if(mat != null)
		{
			Texture texturePtr = mat.mainTexture;
			
			if ( texturePtr == null )
				Debug.LogError("error");
			else
			{
				m_iSizeX = texturePtr.width;
				m_iSizeY = texturePtr.height;
			}
		}

		m_vecScaleFactor.x = (float) PieceTexelWidth / (float) m_iSizeX;
		m_vecScaleFactor.y = (float) PieceTexelHeight / (float) m_iSizeY;
		
		if(UseSmooth == false)
		{
			// In stepped mode each step moves 10/IntervalTime pixels, so 0.5 gives 20 pixels every
			// half second; in smooth mode IntervalTime itself is the pixel move per fixed step.
			m_rOffsetScale = 1.0f / IntervalTime * 10.0f;
		}
		else
		{
			m_rOffsetScale = IntervalTime;
		}
		
		m_rTimeValue = IntervalTime;
		
		m_vecCurrentStartPixel.x = StartPixel.x;
		// The vertical start is measured from the top: StartPixel.y 0 with height 512 and a
		// 64-high piece gives pixel 448, which is UV 0.875.
		m_vecCurrentStartPixel.y = m_iSizeY - StartPixel.y - PieceTexelHeight;
		
		m_vecCurrentStartUV.x = (float) StartPixel.x / m_iSizeX;
		m_vecCurrentStartUV.y = (m_iSizeY - StartPixel.y - PieceTexelHeight) / m_iSizeY;

		m_matTextureTransform.m00 = m_vecScaleFactor.x;
		m_matTextureTransform.m11 = m_vecScaleFactor.y;		
		m_matTextureTransform.m03 = m_vecCurrentStartUV.x;
		m_matTextureTransform.m13 = m_vecCurrentStartUV.y ;	
	}
	
	//Fixed Frame rate Check
	void FixedUpdate()
	{
		if(UseSmooth == true)
		{	
			NextSlide();
		}
		else
		{
			m_rTimeValue -= Time.fixedDeltaTime;		
			if(m_rTimeValue <0.0f)
			{
				if(m_bIsStop == false)
					NextSlide();
				
				m_rTimeValue = IntervalTime;
			}
		}
	}
	
	void Update()
	{
		// The matrix is written every frame, even between steps, so every renderer sharing this
		// material shows the same window.
		Material mat = this.gameObject.renderer.sharedMaterial;
		if(mat != null)
		{
			mat.SetMatrix("_TextureTransformMatrix",m_matTextureTransform);	
		}		
	 }
}
