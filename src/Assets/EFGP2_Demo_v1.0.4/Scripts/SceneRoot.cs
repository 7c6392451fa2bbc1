/*
 * Abstract base for scenes driven by SceneMgr. Derived classes implement the lifecycle, update,
 * GUI and packet hooks, and the base keeps the scene ID and two one-shot callback lists. Callbacks
 * added for a transit time run in insertion order when RunTransitFunc is called for that time, and
 * then the list is cleared, so each registration fires at most once.
 */
using System.Collections;

public abstract class SceneRoot
{
	public	delegate void			delTransitFunc();

	protected ESceneID				m_eSceneID = ESceneID.EScene_Max;
	public enum	ERunFuncTime		{ ETransit_IN, ETransit_OUT };	

	private	ArrayList				m_TransitInFuncList = new ArrayList();
	private	ArrayList				m_TransitOutFuncList = new ArrayList();

	public	SceneRoot( ESceneID eSceneID)
	{
		m_eSceneID = eSceneID;
	}
	
	public abstract void OnInit();
		
	public abstract void OnTransitIn( ESceneID PreviousScene ); // PreviousScene is : ESceneID.EScene_Max if Starting
		
	public abstract void OnTransitOut();

	public abstract void OnUpdate();

	public abstract void OnRender();	

	public abstract void OnDestroy();
	
	public abstract void OnLoadingComplete();

	public abstract void OnGUI();

	public abstract	bool ReceiveProcess( byte btType, byte[] bData, EPacketOrder PacketOrder);
	
	public abstract bool OnDisconnectNetwork();


	/// <summary>
	/// An enum value outside the two named times falls back to the transit-in list.
	/// </summary>
	private ArrayList GetFuncArrayListPtr( ERunFuncTime eRunFuncTime )
	{
		ArrayList pArray;
		switch( eRunFuncTime )
		{
		case ERunFuncTime.ETransit_IN:
			{
				pArray = m_TransitInFuncList;
			}break;
		case ERunFuncTime.ETransit_OUT:
			{
				pArray = m_TransitOutFuncList;
			}break;			
		default:
			{
				pArray = m_TransitInFuncList;
			}break;
		}
		return pArray;
	}
	
	public ESceneID GetSceneID()
	{
		return m_eSceneID;
	}
		
	public void AddDelegateFunc( delTransitFunc Method, ERunFuncTime eRunFuncTime )
	{
		ArrayList pArray = GetFuncArrayListPtr( eRunFuncTime );		
		pArray.Add( new delTransitFunc(Method) );
	}

	public void RunTransitFunc( ERunFuncTime eRunFuncTime )
	{
		ArrayList pArray = GetFuncArrayListPtr( eRunFuncTime );
		for( int i = 0; i < pArray.Count; i++ )
		{
			delTransitFunc pTransitFunc = (delTransitFunc)pArray[i];
			pTransitFunc();
		}
		
		// Count is read again on each pass, so a callback that adds to the same list during the
		// run is executed in this pass and then cleared with the rest.
		pArray.Clear();
	}
}
