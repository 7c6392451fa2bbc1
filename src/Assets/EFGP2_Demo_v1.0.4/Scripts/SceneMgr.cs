/*
 * Holds the registered scenes by ID and forwards update, GUI, packet and disconnect calls to the
 * current scene. PushTransitScene queues a target scene and pauses networking. Update then applies
 * at most one queued transit per frame and clears the loading flag. While that flag is false,
 * Update waits for Unity to finish loading the level, and SetLoadingComplete then resumes
 * networking and notifies the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneMgr
{
	private bool m_bSceneLoadingComplete = false;
		
	private Dictionary< ESceneID, SceneRoot > m_dirSceneList = new Dictionary< ESceneID, SceneRoot>();	
	
	private Queue m_TransitQueue = new Queue();
	/// <summary>
	/// EScene_Max means no current scene. GetCurrentScene, ReceiveProcess and OnDisconnectNetwork
	/// look this key up directly, so they need a completed transit first.
	/// </summary>
	private ESceneID m_eCurrentScene = ESceneID.EScene_Max;

	public SceneMgr()
	{
		
	}
	
	~SceneMgr()
	{
		Destroy();
	}
	
	public void OnDisconnectNetwork()
	{
		m_dirSceneList[m_eCurrentScene].OnDisconnectNetwork();
	}
	
	public SceneRoot GetCurrentScene()
	{
		return m_dirSceneList[m_eCurrentScene];
	}
	
	public SceneRoot GetSceneByID( ESceneID eSceneID )
	{
		// The ID's integer value is compared to the number of registered scenes. An ID that passes
		// the check but was never registered still makes the lookup below throw
		// KeyNotFoundException.
		if( (int)eSceneID >= m_dirSceneList.Count )
			 return null;
		
		return m_dirSceneList[eSceneID];
	}
	
	public ESceneID GetCurSceneID()
	{
		return m_eCurrentScene;
	}
	
	public bool ReceiveProcess( byte btType, byte[] bData, EPacketOrder PacketOrder  )
	{
		return m_dirSceneList[m_eCurrentScene].ReceiveProcess( btType, bData, PacketOrder );
	}
	
	public void PushTransitScene( ESceneID eSceneName )
	{
		// Only the current scene is compared here, not the queue, so the same new scene can be
		// queued more than once.
		if( m_eCurrentScene != eSceneName )
		{
			m_TransitQueue.Enqueue( eSceneName );
			NetMng.Pause();
		}
	}
	
	public bool IsSceneLoadingComplete()
	{
		return m_bSceneLoadingComplete;
	}
	
	public void SetLoadingComplete()
	{
		m_bSceneLoadingComplete = true;
		NetMng.UnPause();
		m_dirSceneList[m_eCurrentScene].OnLoadingComplete();
	}

	public void OnGUI()
	{
		if( m_bSceneLoadingComplete == true )
		{
			if( m_eCurrentScene != ESceneID.EScene_Max )
			{
				if( ClientMain.DISPLAY_LOG == true )
					GUI.Label( new Rect( 0, 300, 480, 50) ,ClientMain.m_LastDebugStr );
				
				m_dirSceneList[m_eCurrentScene].OnGUI();				
			}
		}		
	}
	
	public void Update()
	{
		if( m_bSceneLoadingComplete == true )
		{
			if( m_eCurrentScene != ESceneID.EScene_Max )
			{
				m_dirSceneList[m_eCurrentScene].OnUpdate();
				m_dirSceneList[m_eCurrentScene].OnRender();
			}		
		}
		else
		{
			// After a transit the flag is false. Once the level started in OnTransitIn finishes
			// loading, this branch triggers SetLoadingComplete, which runs the scene's
			// OnLoadingComplete.
			if( !Application.isLoadingLevel && m_eCurrentScene != ESceneID.EScene_Max )
			{
				SetLoadingComplete();
			}
		}

		// Transits run after the scene's update, so the new scene gets no OnUpdate until its
		// loading completes.
		ProcessTransit();
	}
	
	private void Destroy()
	{
		Dictionary<ESceneID, SceneRoot>.ValueCollection Valuse = m_dirSceneList.Values;
		
		foreach( SceneRoot SceneObj in Valuse )
		{
			SceneObj.OnDestroy();
		}	
	}
	
	public bool RegisterScene( SceneRoot Scene )
	{		
		// A duplicate ID returns false and OnInit is not called; for a new scene, OnInit runs
		// before the scene is added.
		if( m_dirSceneList.ContainsKey( Scene.GetSceneID() ) == false )
		{
			Scene.OnInit();
			m_dirSceneList.Add( Scene.GetSceneID(), Scene );
		}
		else
		{
			return false;
		}
		return true;
	}
	
	private bool ProcessTransit()
	{
		if( m_TransitQueue.Count > 0 )
		{
			ESceneID eNextScene = (ESceneID)m_TransitQueue.Dequeue();
			TransitScene( eNextScene );
			return true;
		}
		
		return false;
	}
	
	private bool TransitScene( ESceneID eSceneName )
	{		
		if( m_eCurrentScene != eSceneName  )
		{
			if( m_eCurrentScene != ESceneID.EScene_Max )
			{
				m_dirSceneList[m_eCurrentScene].OnTransitOut();
				m_dirSceneList[m_eCurrentScene].RunTransitFunc( SceneRoot.ERunFuncTime.ETransit_OUT );
				ClientMain.DebugMsg( "OnTransitOut : " + m_eCurrentScene );
			}
			
			// OnTransitIn receives the previous ID, which is EScene_Max on the first transit. The
			// current ID changes only after the in-callbacks, so GetCurSceneID still returns the
			// old scene while they run.
			m_dirSceneList[eSceneName].OnTransitIn(m_eCurrentScene);
			m_dirSceneList[eSceneName].RunTransitFunc( SceneRoot.ERunFuncTime.ETransit_IN );
			System.GC.Collect();
			m_eCurrentScene = eSceneName;
			m_bSceneLoadingComplete = false;

			ClientMain.DebugMsg( "OnTransitIn : " + eSceneName );
			return true;
		}	
		return false;
	}
}
