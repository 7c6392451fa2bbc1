/*
 * An ordered list of waypoint transforms that forms one driving route, plus the links that tie a
 * branch route to the main route. Waypoints are appended with Add in route order, and the rest of
 * the class reads them by index or by nearest straight-line distance to a world position. The
 * manager fills the interchange list and the leave and rejoin fields; this class only stores them.
 */
using UnityEngine;
using System.Collections;

public class AI_Path
{
	/// <summary>
	/// Defaults to a branch route; the manager switches the first built route to PATHTYPE_MAIN.
	/// </summary>
	public PathType		m_PathType = PathType.PATHTYPE_EXTRA;
	/// <summary>
	/// Filled only for the main route, with one InterChange per waypoint at the same index.
	/// </summary>
	public ArrayList	m_InterChangeList = new ArrayList();

	/// <summary>
	/// Main-route waypoint where this branch is entered; its index in the main route is stored
	/// beside it.
	/// </summary>
	public Transform	m_ExtraStartToMainPath;
	public int			m_ExtraStartToMainPathIndex;
	/// <summary>
	/// Main-route waypoint where a car rejoins after the last waypoint of this branch.
	/// </summary>
	public Transform	m_ExtraEndToMainPath;
	public int			m_ExtraEndToMainPathIndex;

	ArrayList			WayPoints = new ArrayList();

	const float			OFFSET_VALUE_Y = 3.5f;
	
	public void		Add( Transform Trans )
	{
		WayPoints.Add(Trans);	
	}

	public Vector3	GetStartPos()
	{
		return GetPos(0);
	}

	public Vector3	GetEndPos()
	{
		return GetPos(WayPoints.Count-1);
	}		

	public Transform[]	GetPathArray()
	{
		return (Transform[])WayPoints.ToArray(typeof(Transform));
	}

	public Transform	GetWayPointByIndex(int Index)
	{
		return WayPoints[Index] as Transform;
	}

	public int		GetCount()
	{
		return WayPoints.Count;
	}

	/// <summary>
	/// An out-of-range index yields the origin instead of failing, so GetEndPos on an empty route
	/// returns zero.
	/// </summary>
	public Vector3	GetPos( int Index )
	{
		if( Index >= 0 && Index < WayPoints.Count )
		{
			Transform FindChild = WayPoints[Index] as Transform;

			return FindChild.position;
		}

		return new Vector3(0,0,0);
	}

	/// <summary>
	/// Only waypoints that pass AI_MapObject.IsRightTarget from Pos with trace type 514 are
	/// candidates. If none pass, it returns null, MinDistance stays 1e10 and WayPointIndex is left
	/// as the caller passed it. The strict comparison keeps the earlier index on ties.
	/// </summary>
	public Transform	GetCloselyWayPointInfo(Vector3 Pos,ref float MinDistance,ref int WayPointIndex)
	{
		const int	TraceType = 514;
		float Minimum_Distance = 1e+10f;
		MinDistance = Minimum_Distance;
		Transform	resultWayPoint = null;
		
		for(int i = 0;i < WayPoints.Count;i++)
		{
			Transform	wayPoint = WayPoints[i] as Transform;
			Vector3		dist = wayPoint.position - Pos;
			if( dist.magnitude < Minimum_Distance && 
				AI_MapObject.IsRightTarget(Pos, wayPoint.position, TraceType))
			{
				resultWayPoint = wayPoint;
				MinDistance = Minimum_Distance = dist.magnitude;
				WayPointIndex = i;
			}
		}	
		
		return resultWayPoint;
	}
	
	public Transform	GetCloselyWayPoint(Vector3 Pos)
	{
		float	Minimum_Distance = 1e+10f;
		Transform	resultWayPoint = null;

		for(int i = 0;i < WayPoints.Count;i++)
		{
			Transform	wayPoint = WayPoints[i] as Transform;
			Vector3		dist = wayPoint.position - Pos;
			if(dist.magnitude < Minimum_Distance)
			{
				resultWayPoint = wayPoint;
				Minimum_Distance = dist.magnitude;
			}
		}	
		
		return resultWayPoint;
	}

	/// <summary>
	/// Returns 1e10 for an empty route.
	/// </summary>
	public float	GetCloselyDistance(Vector3 Pos)
	{
		float	Minimum_Distance =  1e+10f;

		for(int i = 0;i < WayPoints.Count;i++)
		{
			Transform	wayPoint = WayPoints[i] as Transform;
			Vector3		dist = wayPoint.position - Pos;
			if(dist.magnitude < Minimum_Distance)
			{
				Minimum_Distance = dist.magnitude;
			}
		}
		
		return Minimum_Distance;
	}

	/// <summary>
	/// Returns 0 for an empty route, which is also a valid index, and skips any visibility test.
	/// </summary>
	public int	GetCloselyIndex(Vector3 Pos)
	{
		float	Minimum_Distance =  1e+10f;
		int		resultIndex = 0;
		
		for(int i = 0;i < WayPoints.Count;i++)
		{
			Transform	wayPoint = WayPoints[i] as Transform;
			Vector3		dist = wayPoint.position - Pos;
			if(dist.magnitude < Minimum_Distance)
			{
				Minimum_Distance = dist.magnitude;
				resultIndex = i;
			}
		}
		
		return resultIndex;
	}
}
