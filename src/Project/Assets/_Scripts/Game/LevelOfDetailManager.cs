/*
 * Switches renderers and particle emitters between full and reduced detail.
 * LevelOfDetailGameObject copies a renderer's shared materials at Initialize and builds a
 * VertexLit copy of each; SetLOD then swaps between the two sets and turns shadows on or off.
 * Objects whose shader or name is excluded keep null arrays, so SetLOD does nothing for them.
 * LevelOfDetailParticleEmitter uses its linked LevelOfDetailGameObject's visibility to choose,
 * when the emitter lies outside the given planes, between emitting one particle and deactivating
 * it. LevelOfDetailResourceGameObjectArray is a fixed-size array of GameObject slots filled by
 * index.
 */
using UnityEngine;

public class LevelOfDetailGameObject
{
	
	private			GameObject		m_pGameObjectPointer;
	
	/// <summary>
	/// Distance threshold: rDist plus the largest world-bounds side, e.g. rDist 50 with bounds
	/// 2x6x3 gives 56; stays 0 when Initialize returns early.
	/// </summary>
	public			float			m_rCompareValueLevel;
	
	private			bool			m_bUseShadow;
	/// <summary>
	/// Starts at 0, which matches the original materials, so SetLOD(0) right after Initialize
	/// changes nothing.
	/// </summary>
	private			int				m_iCurrentLOD;
	private			Material[]			m_pOriginalMaterialArray;
	private			Material[]			m_pLevelOfDetailMaterialArray;
	
	public void Initialize( ref GameObject pGoRef, float rDist )
	{
		m_pGameObjectPointer = pGoRef;
		// Only the first material slot is checked; an early return here leaves both material
		// arrays null.
		if( m_pGameObjectPointer.renderer.sharedMaterials[0] == null )
		{
			return ;
		}
		
		// These shader and object names are left out of LOD; returning before the arrays are built
		// makes SetLOD a no-op for them.
		if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.Contains( "TexUVAni" ) == true )
			return ;
		if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.Contains( "Diffuse" ) == true )
			return ;
		if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.Contains( "VertexLit" ) == true )
			return ;
		if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.Contains( "Particle" ) == true )
			return ;
		if( m_pGameObjectPointer.name.Contains( "water" ) == true )
			return ;
		if( m_pGameObjectPointer.name.Contains( "spark" ) == true )
			return ;
			
			
		
		float	fMaxLength;
		
		// Largest of the three axes of the renderer's world bounds.
		fMaxLength = pGoRef.renderer.bounds.size.x;
		if (fMaxLength < pGoRef.renderer.bounds.size.y)
		{
			fMaxLength = pGoRef.renderer.bounds.size.y;
		}
		if (fMaxLength < pGoRef.renderer.bounds.size.z)
		{
			fMaxLength = pGoRef.renderer.bounds.size.z;
		}
				
			
		m_rCompareValueLevel = rDist + fMaxLength;
		
		int		iLength;
		
		iLength = m_pGameObjectPointer.renderer.sharedMaterials.Length;
		
		m_pOriginalMaterialArray = new Material[iLength];
		m_pLevelOfDetailMaterialArray = new Material[iLength];
		
		
		// The replacement shader is picked once from the first material's shader name and then
		// applied to every slot; transparent shaders get a transparent VertexLit variant.
		Shader			pShader = null;
		if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.IndexOf( "Transparent" ) >= 0 )
		{
			if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.IndexOf( "TexUVAni" ) >= 0 )
			{
				pShader = Shader.Find( "TexUVAni/Transparent/VertexLit" );
			}
			else
			{
				pShader = Shader.Find( "Transparent/VertexLit" );
			}
		}
		else
		{
			if( m_pGameObjectPointer.renderer.sharedMaterial.shader.name.IndexOf( "TexUVAni" ) >= 0 )
			{
				pShader = Shader.Find( "TexUAni/VertexLit" );
			}
			else
			{
				pShader = Shader.Find( "VertexLit" );
			}
		}
		
		
		
		for( int i = 0 ; i < iLength ; ++i )
		{
			m_pOriginalMaterialArray[i] = m_pGameObjectPointer.renderer.sharedMaterials[i];
			// Each slot gets its own new Material, so setting its shader leaves the shared
			// original untouched.
			m_pLevelOfDetailMaterialArray[i] = new Material( m_pGameObjectPointer.renderer.sharedMaterials[i] );
			m_pLevelOfDetailMaterialArray[i].shader = pShader;
		}
		

		// Recorded so LOD 0 can turn shadows back on; objects that used neither flag never get
		// shadows from SetLOD.
		if( m_pGameObjectPointer.renderer.castShadows == true || m_pGameObjectPointer.renderer.receiveShadows == true )
		{
			m_bUseShadow = true;
		}

	}

	public bool IsVisible()
	{
		return	m_pGameObjectPointer.renderer.enabled;
	}
	
	public void	SetVisible( bool bVisible )
	{
		if( m_pGameObjectPointer.renderer.enabled != bVisible )
		{
			m_pGameObjectPointer.renderer.enabled = bVisible;
		}
	}
	
	public GameObject GetGameObject()
	{
		return	m_pGameObjectPointer;
	}
	
	public int GetCurrentLOD()
	{
		return	m_iCurrentLOD;
	}
	
	
	/// <summary>
	/// 0 restores the original materials; any other value selects the reduced set.
	/// </summary>
	public void SetLOD( int iNumLOD )
	{
		if( m_pOriginalMaterialArray == null )
		{
			return ;
		}
		
		
		if( m_iCurrentLOD == iNumLOD )
		{
			return ;
		}
		
		if( iNumLOD == 0 )
		{
			m_pGameObjectPointer.renderer.sharedMaterials = m_pOriginalMaterialArray;
			
			if( m_bUseShadow == true )
			{
				// Both flags are set to true, even when the object first used only one of them.
				m_pGameObjectPointer.renderer.receiveShadows = m_bUseShadow;
				m_pGameObjectPointer.renderer.castShadows = m_bUseShadow;
			}
		}
		else
		{
			
			m_pGameObjectPointer.renderer.sharedMaterials = m_pLevelOfDetailMaterialArray;
			m_pGameObjectPointer.renderer.receiveShadows = false;
			m_pGameObjectPointer.renderer.castShadows = false;
		}
		
		
		m_iCurrentLOD = iNumLOD;
	}
}


public class LevelOfDetailParticleEmitter
{
	
	private			ParticleEmitter		m_pParticleEmitterPointer;
	private			LevelOfDetailGameObject	m_pLinkedLevelOfDetailGameObjectPointer;
	
	
	private			int					m_iCurrentLOD;
	private			float				m_rOriginalMinParticleCount;
	private			float				m_rOriginalMaxParticleCount;
	
	public void Initialize( ref GameObject pGoRef, ref LevelOfDetailGameObject pLinkedGameObjectRef )
	{
		// Looks up the ParticleEmitter component on the object and hands it to the overload below.
		ParticleEmitter	pParticleEmitterPtr = pGoRef.GetComponent( typeof(ParticleEmitter) ) as ParticleEmitter;
		
		Initialize( ref pParticleEmitterPtr, ref pLinkedGameObjectRef );
	}
	
	public void Initialize( ref ParticleEmitter pParticleEmitterRef, ref LevelOfDetailGameObject pLinkedGameObjectRef )
	{
		m_pParticleEmitterPointer = pParticleEmitterRef;
		
		// The original emission range is saved so LOD 0 can restore it after LOD 1 lowers it to 1.
		m_rOriginalMinParticleCount = m_pParticleEmitterPointer.minEmission;
		m_rOriginalMaxParticleCount = m_pParticleEmitterPointer.maxEmission;
		
		m_pLinkedLevelOfDetailGameObjectPointer = pLinkedGameObjectRef;
  	}
	
	
	
	
	public void	SetVisible( bool bVisible )
	{
		if( m_pParticleEmitterPointer.gameObject.active != bVisible )
		{
			m_pParticleEmitterPointer.gameObject.active = bVisible;
		}
	}

	/// <summary>
	/// Outside the planes, the emitter drops to one particle while the linked object's renderer is
	/// enabled and is deactivated otherwise; inside, it returns to full emission.
	/// </summary>
	public void CalculateLOD( Plane[] pCheckPlaneArrayPtr )
	{
		bool	bVisible = GeometryUtility.TestPlanesAABB( pCheckPlaneArrayPtr, m_pParticleEmitterPointer.gameObject.renderer.bounds );
		
		if( bVisible == false )
		{
			if( m_pLinkedLevelOfDetailGameObjectPointer.IsVisible() == true )
			{
				SetLOD( 1 );
			}
			else
			{
				// Hiding here leaves m_iCurrentLOD unchanged, so the next SetLOD call with the
				// same level reactivates the object through the early branch.
				SetVisible( false );
			}
		}
		else
		{
			SetLOD( 0 );
		}
	}
	
	public void SetLOD( int iNumLOD )
	{
		if( m_iCurrentLOD == iNumLOD )
		{
			// Even when the level is unchanged, the object is reactivated, undoing a hide done by
			// CalculateLOD.
			SetVisible( true );
			return ;
		}
		
		
		if( iNumLOD == 0 )
		{
			SetVisible( true );
			m_pParticleEmitterPointer.minEmission = m_rOriginalMinParticleCount;
			m_pParticleEmitterPointer.maxEmission = m_rOriginalMaxParticleCount;
		}
		else if( iNumLOD == 1 )
		{
			SetVisible( true );
			m_pParticleEmitterPointer.minEmission = 1.0f;
			m_pParticleEmitterPointer.maxEmission = 1.0f;
		}
		else if( iNumLOD == 2 )
		{
			// Level 2 only deactivates the object and keeps whatever emission range the previous
			// level set.
			SetVisible( false );
		}
		
		
		m_iCurrentLOD = iNumLOD;
	}
}

public class  LevelOfDetailResourceGameObjectArray
{

	private			GameObject[]		m_pGameObjectPointerArray;
	
	
	/// <summary>
	/// Must run before any other call; each slot starts as null.
	/// </summary>
	public void Create( int iLevelOfDetailCount )
	{
		m_pGameObjectPointerArray = new GameObject[iLevelOfDetailCount];
		
		for( int i = 0 ; i < iLevelOfDetailCount ; ++i )
		{
			m_pGameObjectPointerArray[i] = null;
		}
	}
	
	
	public GameObject[] GetResourceGameObjectArray()
	{
		// Returns the internal array itself, so writes through it change the stored slots.
		return	m_pGameObjectPointerArray;
	}
	
	public int GetResourceGameObjectCount()
	{
		return	m_pGameObjectPointerArray.Length;
	}	
	
	public GameObject GetResourceGameObject( int iArrayIndex )
	{
		return m_pGameObjectPointerArray[iArrayIndex];
	}
	
	public void SetResourceGameObject( int iArrayIndex, GameObject pGoPtr )
	{
		m_pGameObjectPointerArray[iArrayIndex] = pGoPtr;
	}
	

}	// LevelOfDetailResourceGameObjectArray
