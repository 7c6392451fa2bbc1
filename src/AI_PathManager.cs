/*
 * Builds the AI routes from scene objects named waypoint_00 up to waypoint_09 and answers where an
 * AI car should drive next. Route 0 is the looping main road, and every later route is a branch
 * that leaves it and later rejoins it. Create must run first. It builds the main road before any
 * branch, because each branch looks up main-road indices while it is being built. It then records
 * on each main waypoint which branches start there. The navigation methods step through waypoints
 * by index: the main road wraps to 0 at its end, and a branch ends by jumping to its rejoin index
 * on the main road.
 */
using System;
using System.Text;
using System.Collections;
using UnityEngine;

public class AI_PathManager
{
	const bool RENDER_WAYPOINT = false;

	ArrayList		m_PathList = new ArrayList();

	public AI_PathManager()
	{
	}

	public void Create()
	{
		// The scan stops at the first missing holder, so if waypoint_03 is absent, waypoint_04 and
		// later are ignored even if they exist.
		for(int PathIndex = 0;PathIndex < 10;PathIndex++)
		{
			string			strHolderObjName = string.Format("waypoint_{0:00}", PathIndex);
			GameObject		pHolderObj = GameObject.Find(strHolderObjName);
			if(pHolderObj == null)
				break;

			WayPointHolder	holder = pHolderObj.GetComponent(typeof(WayPointHolder)) as WayPointHolder;
			if(holder == null)
				holder = pHolderObj.AddComponent(typeof(WayPointHolder)) as WayPointHolder;

			if(pHolderObj.name == "waypoint_00")
			{
				holder.cyclic = true;
			}
			else
			{
				holder.cyclic = false;
			}
			
			// Children are looked up as prefix plus a two-digit number. With prefix "wp" the names
			// are wp00, wp01, and so on, up to the child count minus one.
			holder.prefix = GetPrefix(holder.transform);

			int				numPaths = pHolderObj.transform.GetChildCount();
			AI_Path			aiPath = new AI_Path();

			if(PathIndex == 0)
				aiPath.m_PathType = PathType.PATHTYPE_MAIN;

			for(int WayPointIndex = 0;WayPointIndex < numPaths;WayPointIndex++)
			{
				string			childName = string.Format ("{0}{1:00}", holder.prefix, WayPointIndex);
				Transform		childTrans = pHolderObj.transform.FindChild(childName);
				aiPath.Add(childTrans);

				// For the first branch waypoint, the entry point is set up to 7 main waypoints
				// before the nearest one, but never below index 1. Nearest index 10 gives 3.
				// Nearest 4 gives 1. Nearest 0 lets the loop fall through to offset -1, which also
				// gives 1.
				if(aiPath.m_PathType == PathType.PATHTYPE_EXTRA && WayPointIndex == 0)
				{
					int Index = GetIndexCloselyMainRoad(childTrans) ;
					int OffSetValue = 7;
					
					for(;OffSetValue >= 0; --OffSetValue)
					{
						if( Index - OffSetValue >= 1 )
						{
							break;
						}
					}
					
					aiPath.m_ExtraStartToMainPathIndex = Index-OffSetValue;
					aiPath.m_ExtraStartToMainPath = GetMainWayPointByIndex(aiPath.m_ExtraStartToMainPathIndex);
				}

				// The rejoin point is one past the main waypoint nearest the branch end, wrapped
				// by the main count. With 50 main waypoints and nearest index 49, it becomes 0.
				if(aiPath.m_PathType == PathType.PATHTYPE_EXTRA && WayPointIndex == numPaths-1 )
				{
					aiPath.m_ExtraEndToMainPathIndex = (GetIndexCloselyMainRoad(childTrans) + 1) % (m_PathList[0] as AI_Path).GetCount();
					aiPath.m_ExtraEndToMainPath = GetMainWayPointByIndex(aiPath.m_ExtraEndToMainPathIndex);
				}

				// A missing child has already been added as null; here it is only logged.
				if(childTrans != null)
				{
					childTrans.renderer.enabled = RENDER_WAYPOINT;
				}
				else
				{
					Debug.LogError(string.Format("{0} is missing", childName));
				}
			}
			
			m_PathList.Add(aiPath);
		}


		// Must follow building every route, since interchanges compare main waypoints with each
		// branch's entry transform.
		if(m_PathList.Count > 0)
			MakeMainPathInfo();
	}
	
	/// <summary>
	/// Needs the interchange list built by Create. On the main road, a waypoint with branches has a
	/// one-in-two chance, since the integer Random.Range(0,2) is 0 or 1, of jumping to the start of
	/// a randomly chosen branch. The jump is taken only if that branch start lies within 20 units
	/// of Pos in height. Otherwise the car advances one waypoint. At a route's last waypoint, the
	/// main road wraps to 0 and a branch hands over to its rejoin index.
	/// </summary>
	public Vector3	GetNextWayPoint(Vector3 Pos,int CurPathIndex,int CurWayPointIndex,ref int NextPathIndex,ref int NextWayPointIndex)
	{
		Transform wayPoint = null;
		AI_Path	path = m_PathList[CurPathIndex] as AI_Path;
		if(CurWayPointIndex < path.GetCount() - 1)
		{
			//	분기인 웨이포인트 에서의 처리
			if(CurPathIndex == 0)	//Mainroad에서만 분기가 있음
			{
				InterChange IC = path.m_InterChangeList[CurWayPointIndex] as InterChange;
				
				if(IC.m_InterChangePathIndexList.Count > 0 && UnityEngine.Random.Range(0,2) > 0)
				{
					int		PathIndex = (int)IC.m_InterChangePathIndexList[UnityEngine.Random.Range(0,IC.m_InterChangePathIndexList.Count)];
					Transform	nextWayPoint = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(0);
					if(Math.Abs(nextWayPoint.position.y - Pos.y) < 20.0f)
					{
						NextPathIndex = PathIndex;
						NextWayPointIndex = 0;	//분기형에는 무조건 시작위치로 간다	
						wayPoint = nextWayPoint;
						return wayPoint.position;
					}
				}
			}
			
			NextPathIndex = CurPathIndex;
			NextWayPointIndex = CurWayPointIndex + 1;
			wayPoint = path.GetWayPointByIndex(NextWayPointIndex);
		}
		else
		{
			//	딴데로 샜다가 돌아오기
			if(CurPathIndex == 0)
			{
				NextPathIndex = CurPathIndex;
				NextWayPointIndex = 0;
			}
			else
			{		
				NextPathIndex = 0;
				NextWayPointIndex = path.m_ExtraEndToMainPathIndex;
			}	

			wayPoint = (m_PathList[NextPathIndex] as AI_Path).GetWayPointByIndex(NextWayPointIndex);
		}		
		
		return wayPoint.position;
	}
	
	/// <summary>
	/// A state machine walks the main road and records one waypoint per loop pass. ADD_MAINPATH
	/// adds the current main waypoint and moves to SELECT_PATH where an interchange exists.
	/// SELECT_PATH picks a branch at random. ADD_EXTRAPATH adds that branch's waypoints from 0 to
	/// the last one, then resumes the main road at the branch's rejoin index. The loop ends once
	/// the main index reaches the main count.
	/// </summary>
	public Transform[]	MakeDrivePath()
	{
		ArrayList	PathList = new ArrayList();

		AI_Path		currentPath  = (m_PathList[0] as AI_Path);

		int			NextPathIndex = 0;	
		int			NextCurIndex = 0;
		int			Prev = 0;

		Transform		nextWayPoint = null;

		AI_Path		pathCalculate = currentPath;
		CREATE_PATH_STEP pathStep = CREATE_PATH_STEP.PATHSTEP_ADD_MAINPATH;
		while(NextCurIndex < currentPath.GetCount() )
		{
			switch(pathStep)
			{
			case CREATE_PATH_STEP.PATHSTEP_SELECT_PATH:
				// Integer Random.Range(1,2) returns 1, so this branch runs every time.
				if(UnityEngine.Random.Range(1,2) > 0 )
				{
					InterChange IC = currentPath.m_InterChangeList[NextCurIndex] as InterChange;
					NextPathIndex = (int)IC.m_InterChangePathIndexList[UnityEngine.Random.Range(0,IC.m_InterChangePathIndexList.Count)];
					
					pathCalculate = m_PathList[NextPathIndex] as AI_Path;
					Prev = 0;
					
					pathStep = CREATE_PATH_STEP.PATHSTEP_ADD_EXTRAPATH;
					Debug.Log(pathStep.ToString() + " " + NextCurIndex);
				}
				else
				{
					pathStep = CREATE_PATH_STEP.PATHSTEP_ADD_MAINPATH;
					NextCurIndex++;
				}
				break;
				
			case CREATE_PATH_STEP.PATHSTEP_ADD_MAINPATH:		
				nextWayPoint = pathCalculate.GetWayPointByIndex(NextCurIndex);
				
				InterChange MainIC = currentPath.m_InterChangeList[NextCurIndex] as InterChange;
				if(MainIC.m_InterChangePathIndexList.Count == 0)
				{
					NextCurIndex++;
				}
				else
				{
					Debug.Log(pathStep.ToString() + " " + NextCurIndex);
					pathStep = CREATE_PATH_STEP.PATHSTEP_SELECT_PATH;
				}
				break;
				
			case CREATE_PATH_STEP.PATHSTEP_ADD_EXTRAPATH:
				nextWayPoint = pathCalculate.GetWayPointByIndex(Prev);
				if(Prev == pathCalculate.GetCount()-1)
				{
					NextCurIndex = pathCalculate.m_ExtraEndToMainPathIndex;
					Debug.Log(pathStep.ToString() + " " + Prev + " " + NextCurIndex);
					pathStep = CREATE_PATH_STEP.PATHSTEP_ADD_MAINPATH;
					pathCalculate = currentPath;
				}
				else
				{
					Prev++;
				}
				break;
			}
		
			PathList.Add(nextWayPoint);
		}	
		
		return (Transform[])PathList.ToArray(typeof(Transform));	
	}		
	
	/// <summary>
	/// An out-of-range request is logged, and the lookup still goes ahead afterwards.
	/// </summary>
	public Transform	GetWayPointByIndex(int PathIndex,int WayPointIndex)
	{
		AI_Path	path = m_PathList[PathIndex] as AI_Path;
		if(WayPointIndex < 0 || WayPointIndex >= path.GetCount())
		{
			Debug.Log("Create AI_Path ERROR >>>>> PathIndex : " + PathIndex + " WayPointIndex : " + WayPointIndex);
		}
		
		return path.GetWayPointByIndex(WayPointIndex);
	}

	public Transform	GetMainWayPointByIndex(int Index)
	{
		return GetWayPointByIndex(0,Index);
	}
	
	/// <summary>
	/// If the next waypoint is within 3 units, it aims at the one after it, so that near-duplicate
	/// points do not produce an unstable direction.
	/// </summary>
	public Vector3		GetNextPathForward(int PathIndex,int WayPointIndex)
	{
		Vector3		pos = GetWayPointByIndex(PathIndex,WayPointIndex).position;
		Vector3		dir = GetNextPos(PathIndex,WayPointIndex) - pos;
		
		if(dir.magnitude < 3.0f)
		{
			dir = GetNextPos(PathIndex,WayPointIndex+1) - pos;
		}
		
		return dir.normalized;
	}

	/// <summary>
	/// If the previous and current waypoints lie within 3 units of each other, it instead aims from
	/// the current waypoint to the next. Past the end of the current route, it wraps to that
	/// route's index 0, even for a branch.
	/// </summary>
	public Vector3		GetPathForward(int PrePathIndex,int PreWayPointIndex,int CurPathIndex,int CurWayPointIndex)
	{
		Vector3		prepos = GetWayPointByIndex(PrePathIndex,PreWayPointIndex).position;
		Vector3		curpos = GetWayPointByIndex(CurPathIndex,CurWayPointIndex).position;

		Vector3		dir = curpos - prepos;
		if(dir.magnitude < 3.0f)
		{
			int Num = 0;

			if(CurWayPointIndex + 1 >= (m_PathList[CurPathIndex] as AI_Path).GetCount())
			{
				Num = 0;
			}
			else
			{
				Num = (CurWayPointIndex + 1);
			}
			dir = GetWayPointByIndex(CurPathIndex,Num).position - curpos;
		}
		
		return dir.normalized;
	}

	/// <summary>
	/// Past a route's last waypoint, the main road yields its first waypoint and a branch yields
	/// its rejoin waypoint on the main road.
	/// </summary>
	public Vector3		GetNextPos(int PathIndex,int WayPointIndex)
	{
		Vector3		pos;
		
		if(WayPointIndex >= (m_PathList[PathIndex] as AI_Path).GetCount() - 1 )
		{
			if(PathIndex == 0)
			{
				pos = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(0).position;
			}
			else
			{
				pos = (m_PathList[PathIndex] as AI_Path).m_ExtraEndToMainPath.position;
			}
		}
		else
		{
			pos = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(WayPointIndex+1).position;
		}
		
		return pos;
	}

	/// <summary>
	/// Finds the nearest waypoint that passes the visibility test across all routes. A route with
	/// no visible waypoint reports 1e10 and never wins; if no route has one, the result is route 0,
	/// waypoint 0. It then works out the following waypoint using the same end-of-route rules as
	/// GetNextPos. If Pos makes an obtuse angle at the nearest waypoint with the direction to the
	/// following one, the following waypoint is returned instead.
	/// </summary>
	public Transform	GetFixedPathInfo(Vector3 Pos,out int PathIndex,out int WayPointIndex)
	{
		PathIndex = 0;
		WayPointIndex = 0;
		float MinDist =  1e+10f;
		float Distance = 0.0f;
		int nWayPointIndex = 0;
		
		for(int i = 0;i < m_PathList.Count;i++)
		{
			AI_Path	path = m_PathList[i] as AI_Path;
			path.GetCloselyWayPointInfo(Pos,ref Distance,ref nWayPointIndex);
			
			if(Distance < MinDist)
			{
				MinDist = Distance;
				
				PathIndex = i;
				WayPointIndex = nWayPointIndex;
			}
		}

		int	ChoicePathIndex = 0;
		int ChoiceWayPointIndex = 0;
		Vector3 CurPos = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(WayPointIndex).position;
		Vector3 NextWayPoint;

		if(WayPointIndex == (m_PathList[PathIndex] as AI_Path).GetCount() - 1)
		{
			if(PathIndex == 0)
			{
				ChoicePathIndex = PathIndex;
				ChoiceWayPointIndex = 0;
				NextWayPoint = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(ChoiceWayPointIndex).position;
			}
			else
			{
				NextWayPoint = (m_PathList[PathIndex] as AI_Path).m_ExtraEndToMainPath.position;
				ChoiceWayPointIndex = (m_PathList[PathIndex] as AI_Path).m_ExtraEndToMainPathIndex;
				ChoicePathIndex = 0;
			}
		}
		else
		{
			ChoicePathIndex = PathIndex;
			ChoiceWayPointIndex = WayPointIndex+1;
			NextWayPoint = (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(WayPointIndex+1).position;
		}

		Vector3 NowDir = (NextWayPoint - CurPos);
		Vector3 PosDir = (Pos - CurPos);

		float Dot = Vector3.Dot(NowDir.normalized,PosDir.normalized);

		if(Dot < 0.0f)
		{
			PathIndex = ChoicePathIndex;
			WayPointIndex = ChoiceWayPointIndex;
		}		
		return (m_PathList[PathIndex] as AI_Path).GetWayPointByIndex(WayPointIndex);
	}

	Transform		GetWayPointCloselyMainRoad(Transform WayPoint)
	{
		AI_Path			Road = m_PathList[0] as AI_Path;
		return Road.GetCloselyWayPoint(WayPoint.position);		
	}

	/// <summary>
	/// Uses straight distance only, with no visibility test, unlike GetCloselyWayPointInfo.
	/// </summary>
	int				GetIndexCloselyMainRoad(Transform WayPoint)
	{
		AI_Path			Road = m_PathList[0] as AI_Path;
		return Road.GetCloselyIndex(WayPoint.position);

	}

	/// <summary>
	/// Adds exactly one InterChange per main waypoint, so interchange index i matches waypoint
	/// index i. A branch is listed wherever its entry transform is the same object as the main
	/// waypoint.
	/// </summary>
	void			MakeMainPathInfo()
	{
		AI_Path			Road = (m_PathList[0] as AI_Path);
		Transform[]		WayPoints = Road.GetPathArray();

		foreach(var WayPoint in WayPoints )
		{
			InterChange	IC = new InterChange();

			for(int i = 1;i < m_PathList.Count; ++i)
			{
				AI_Path			Extra = m_PathList[i] as AI_Path;
				
				if(WayPoint == Extra.m_ExtraStartToMainPath)
				{
					IC.m_InterChangePathIndexList.Add(i);
				}			
			}	
			
			Road.m_InterChangeList.Add(IC);
		}
	}	
	
	/// <summary>
	/// Takes the leading non-digit characters of the first child's name, so "wp07" gives "wp". A
	/// holder with no children gives an empty prefix.
	/// </summary>
	string			GetPrefix(Transform t)
	{
		int childCount = t.GetChildCount();
		
		if (childCount > 0)
		{
			Transform c = t.GetChild(0);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < c.name.Length; ++i)
			{
				char ch = c.name[i];
				
				if (Char.IsDigit(ch)) break;
				sb.Append(ch);
			}
			
			return sb.ToString();
		}
		
		return String.Empty;
	}
}

/// <summary>
/// Route 0 is the main road and every other route is a branch.
/// </summary>
public enum PathType
{
	PATHTYPE_MAIN	= 0,
	PATHTYPE_EXTRA	,
};
