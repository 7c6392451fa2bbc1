/*
 * Keeps a list of parameterless callbacks and runs each of them once per Update call, in the order
 * they were added. Callbacks must not add or remove entries while Update is iterating.
 */
using System.Collections;

public class GlobalUpdateMng
{	
	ArrayList m_UpdateList = new ArrayList();
	
	public GlobalUpdateMng()
	{		
	}
	
	public void AddDelegateFunc( delUpdate Method )
	{		
		m_UpdateList.Add( new delUpdate(Method) );
	}
	
	public void DelDelegateFunc( delUpdate Method )
	{
		m_UpdateList.Remove( Method );	
	}
	
	public void Clear()
	{
		m_UpdateList.Clear();
	}
	
	public void Update()
	{		
		foreach( delUpdate Proc in m_UpdateList )
		{
			Proc();
		}
	}
}
