/*
 * Flip-book animation over a PieceCountX by PieceCountY grid of cells on the renderer's main
 * texture. Update counts IntervalTime down and, unless stopped, calls NextSlide, which steps the
 * cell index row by row. ComputeTexCoord turns that index into a scale-and-offset matrix, which is
 * set on the shared material every frame. With UseLoop off, the sequence stops after one pass and
 * IsStop reports it.
 */
using UnityEngine;

[AddComponentMenu("Bakery/TexUVAni/Photo")]
[ExecuteInEditMode()]
public class PhotoTexUVAni : MonoBehaviour {

	public bool	ImmediatelyPlay = true;
	public bool	UseLoop = true;
	public int PieceCountX = 1;
	public int PieceCountY = 1;
	public float IntervalTime = 0.5f;
	
	private Vector2 m_vecCurrentStartUV = new Vector2(0,0);
	private Vector2 m_vecScaleFactor = new Vector2(1,1);
	
	private bool m_bDirty = true;
	
	private int m_iSizeX;
	private int m_iSizeY;
	
	private int m_iCellSizeX;
	private int m_iCellSizeY;
	
	private float m_rTimeValue;
	
	private int m_iCurrentCellIndexX;
	private int m_iCurrentCellIndexY;
	
	Matrix4x4	m_matTextureTransform = new Matrix4x4();

	private bool m_bIsStop;
	private int m_iCheckCount;
	
	public bool IsStop()
	{
		return m_bIsStop;
	}

	protected void ComputeTexCoord ()
	{			
		if(!m_bDirty)
			return;
		
		float rCellStartPosX = m_iCurrentCellIndexX * m_iCellSizeX;
		float rCellStartPosY = m_iCurrentCellIndexY * m_iCellSizeY;
		
		m_vecCurrentStartUV.x = (float)rCellStartPosX / (float)m_iSizeX;
		m_vecCurrentStartUV.y = (float)rCellStartPosY / (float)m_iSizeY;
			
		
		if ( this.m_bDirty == true)
		{
			m_matTextureTransform.m00 = m_vecScaleFactor.x;
			m_matTextureTransform.m11 = m_vecScaleFactor.y;
			
			m_matTextureTransform.m03 = m_vecCurrentStartUV.x;
			// The vertical offset is stored as 1 minus the start UV, so increasing row indices
			// move the window in the opposite direction to the texture's v axis.
			m_matTextureTransform.m13 = 1.0f - m_vecCurrentStartUV.y;
					
			m_bDirty = false;
		}
	}
	
	protected void NextSlide()
	{	
		if(UseLoop)
		{
			++m_iCurrentCellIndexX;
			
			if(PieceCountX == m_iCurrentCellIndexX)
			{
				m_iCurrentCellIndexX = 0;
				++m_iCurrentCellIndexY;
				
				if(PieceCountY==m_iCurrentCellIndexY)
				{
					m_iCurrentCellIndexY = 0;
				}
			}
		}
		else
		{	
			// m_iCheckCount counts advances; with a 2×2 grid the first three calls move to the
			// next cell and the fourth sets the stop flag without moving.
			if(++m_iCheckCount ==PieceCountX*PieceCountY)
			{
				m_bIsStop= true;
				return;
			}
			

			++m_iCurrentCellIndexX;
			
			if(PieceCountX == m_iCurrentCellIndexX)
			{
				m_iCurrentCellIndexX = 0;
				++m_iCurrentCellIndexY;
				
				if(PieceCountY==m_iCurrentCellIndexY)
				{
					m_iCurrentCellIndexX = PieceCountX-1;
					m_iCurrentCellIndexY = PieceCountY-1;
					
					m_bDirty=false;
					m_bIsStop = true;
					return;
				}
			}
		}
		
		m_bDirty = true;
		this.ComputeTexCoord();
	}
	
	// Use this for initialization
	void Start ()
	{
		this.useGUILayout = false;
		
		if(PieceCountX == 0  || PieceCountY == 0)
		{
			Debug.LogError("PieceCount Error!!!");
			return;
		}
		
		m_matTextureTransform = Matrix4x4.identity;
		
		Texture texturePtr =  this.GetComponent("Renderer").renderer.sharedMaterial.mainTexture;
		if ( texturePtr == null )
			Debug.LogError("error");
		else
		{
			m_iSizeX = texturePtr.width;
			m_iSizeY = texturePtr.height;
		}
		
		// Cell sizes are whole pixels from integer division; e.g. a 100-pixel width with 3 cells
		// gives 33, so the scale factor is 0.33 rather than exactly one third.
		m_iCellSizeX = (int) (m_iSizeX / PieceCountX);
		m_iCellSizeY = (int) (m_iSizeY / PieceCountY);
		
		
		if ( m_iCellSizeX == 0 || m_iCellSizeY == 0)
		{
			Debug.LogError("error");
		}
		
		m_vecScaleFactor.x = (float) m_iCellSizeX / (float) m_iSizeX;
		m_vecScaleFactor.y = (float) m_iCellSizeY / (float) m_iSizeY;
		
		m_iCurrentCellIndexY = PieceCountY+1;
		m_rTimeValue = IntervalTime;
		ComputeTexCoord();
	}
	
	void Update()
	{
		// At most one cell advance happens per frame, however far the timer overshoots, because it
		// is reset to IntervalTime rather than carried over.
		m_rTimeValue -= Time.deltaTime;		
		if(m_rTimeValue <0.0f)
		{
			if(m_bIsStop == false)
				NextSlide();
			
			m_rTimeValue = IntervalTime;
		}
		
		Material mat = this.gameObject.renderer.sharedMaterial;
		mat.SetMatrix("_TextureTransformMatrix",m_matTextureTransform);	
	 }
}
