using UnityEngine;
using System;

/// <summary>
/// Polyline built from the children of a WayPointHolder. It tracks which segment an object is
/// nearest and how many laps it has made.
/// </summary>
public class PathWay
{
	private bool cyclic = true; // By default waypoints are defined as a cyclic path.

	int pointCount;
	Vector3 chosen = new Vector3();
	Vector3[] points;
	float[] lengths;
	Vector3[] normals;
	float totalPathLength;

	int lapCount = 0;
	int goalLapCount = 1;
	int lastPointIndex = 0;
	public int curPointIndex = 1;
	public int LapCount
	{
		get { return lapCount; }
	}
	public int GoalLapCount
	{
		set { goalLapCount = value; }
	}
	public WayPointHolder parent = null;

	public void Create(WayPointHolder waypointholder)
	{
		this.parent = waypointholder;
		curPointIndex = 1;
		lapCount = 0;
				
		pointCount = parent.transform.GetChildCount();
		totalPathLength = 0.0f;
		// Entry i of normals and lengths describes the segment from point i-1 to point i. Index 0
		// stays unused, so segment indices run from 1 to pointCount-1.
		points = new Vector3[pointCount];
		normals = new Vector3[pointCount];
		lengths = new float[pointCount];
		for (int i = 0; i < pointCount; i++)
		{
			points[i] = parent.GetPoint(i);
			//	Relative to previous pt.
			if (i > 0)
			{
				normals[i] = points[i] - points[i - 1]; // segment to the pt.
				lengths[i] = normals[i].magnitude; // length of the said segment.
				normals[i].Normalize();

				totalPathLength += lengths[i];
			}
		}
	}

	public void Reset()
	{
		curPointIndex = 1;
		lapCount = 0;
	}

	public void mapPointToPath( Vector3 point, out Vector3 dir, float minDistance, out Vector3 onPath)
	{
		dir = new Vector3();
		onPath = new Vector3();

		// Only the current segment is tested. dir and onPath stay zero unless the point is closer
		// than minDistance.
		float dist = pointToSegmentDistance(curPointIndex, ref point);
		if (dist < minDistance)
		{
			minDistance = dist;
			onPath = chosen;
			// The segment direction is flattened onto the horizontal plane.
			dir = normals[curPointIndex];
			dir.y = 0;
			dir.Normalize();
		}
	}

	//	반환값:chosen - 최소거리를 갖은 벡터
	//	반환값:curPointIndex - 최소거리를 갖은 포인트의 인덱스
	//	반환값 반지름:이 사람이 현재 어느 구간까지 왔는지 반환합니다.
	float FindCurPathPointIndex(ref Vector3 point)
	{
		float currentDist;
		float minDist = float.MaxValue;
		float point2Way = 0.0f;
		lastPointIndex = curPointIndex;
					
		//	구간 선분~점 
		for ( int i = 1; i < pointCount; i++)
		{
			Vector3 v = points[i-1];
			Vector3 w = points[i];
			Vector3 vw;
			
			float l = lengths[i];
			Vector3 dhat = normals[i];

			Vector3 t = point - v;

			// tstar is the point's projection along the segment, clamped to the two end points.
			float tstar = Vector3.Dot(dhat, t);
			if (tstar < 0)
			{
				vw = v;
				tstar = 0;
				currentDist = (point - v).magnitude;
			}
			else if (tstar > l)
			{
				vw = w;
				tstar = l;
				currentDist = (point - w).magnitude;
			}
			else
			{
				vw = dhat * tstar;
				vw += v;

				currentDist = (point - vw).magnitude;
			}

			// A closer segment more than 30 indices from the previous one is skipped, so a path
			// crossing itself cannot make the object jump ahead. The first and last segments are
			// exempt so the lap wrap can still be seen.
			if (currentDist < minDist)
			{
				// 30개 구간을 넘어서는 두점 사이의 비교는 에레이로 처리한다.
				if (lastPointIndex != pointCount-1 && lastPointIndex != 1 && Mathf.Abs(i - lastPointIndex) > 30)
					continue;
			
				chosen = vw;
				minDist = currentDist;
				
				curPointIndex = i;
			}
		}


		// Sums the full lengths of all segments before the current one. With lengths 10 and 5,
		// segment 3 starts 15 units along the path.
		for (int i = 1; i < curPointIndex; i++)
		{
			point2Way += lengths[i];
		}
		return point2Way;
	}

	//
	//	point와 path의 떨어진 정도로 현재 몇바ㅜ에 위치한 것인지 확인한다.
	//	point : 현재 객체의 위치
	//	반환값 : 이 사람의 위치 float로 반환(float 소숫점 이전 값 : 현재 바퀴 수, float 소숫점 이후 값 : 다음 point까지의 진행률 )
	//
	public float DecideCurPathPointNum(Vector3 point)
	{
		float ret = 0.0f;

		float point2Way = FindCurPathPointIndex( ref point );	
		// Must follow FindCurPathPointIndex, which saves lastPointIndex before updating
		// curPointIndex.
		DecideLapCount();

		//  lastPoint와 cur 비교해서 lapCount 결정하기.
		Vector3 t = new Vector3();
		// Distance from the current segment's start point. Segments of 10 and 5 with the object 3
		// units into segment 2 gives 13.
		t = point - points[curPointIndex - 1];
		float tmpDist = t.magnitude ;

		ret = point2Way + tmpDist;

		// Each lap adds one totalPathLength. At goalLapCount the result is held at goalLapCount *
		// totalPathLength; negative laps subtract.
		if (lapCount > 0)
		{
			ret += (lapCount * this.totalPathLength);
			if (lapCount >= this.goalLapCount)
				ret = goalLapCount * this.totalPathLength;
		}
		else if (lapCount < 0)
			ret += (lapCount * this.totalPathLength);		

		return ret;
	}

	/**
	 *	lapCount를 결정해 줍니다.
	 * 
	 */
	int DecideLapCount()
	{
		if ( lastPointIndex != curPointIndex )
		{
			if (cyclic == true)
			{
				// On a cyclic path, moving from the last segment to the first counts a lap, capped
				// at goalLapCount.
				if (lastPointIndex == pointCount - 1 && curPointIndex == 1)
				{
					++lapCount;
					if (lapCount >= this.goalLapCount)
						lapCount = goalLapCount;
				}
			}
			else
			{

				if (lastPointIndex == pointCount - 2 && curPointIndex == pointCount - 1)
				{
					//	인덱스가 포인트의 끝에 도달한 경우 1바퀴 돈 것으로 간주하고, 현재 포인트 구간의 인덱스는 다시 거꾸로 조정한다(궤도가 일자이기 때문에).
					lapCount = 1;
					curPointIndex = pointCount - 1;
				}
			}

			// Moving back from the first segment to the last undoes a lap.
			if (cyclic == true)
			{
				if (lastPointIndex == 1 && curPointIndex == pointCount - 1)
				{
					--lapCount;
				}
			}
			else
			{
				// On an open path, any segment before the last one resets the lap count to 0.
				if ( curPointIndex < pointCount - 1 )
				{
					lapCount = 0;
				}
			}
		}
		return lapCount;
	}

	/**
	 * 선분 하나에 점하나가 떨어진 거리를 구해서 리턴해 줍니다.
	 */
	float pointToSegmentDistance( int index, ref Vector3 point)
	{
		Vector3 v = points[index - 1];
		Vector3 w = points[index];
		float l = lengths[index];
		Vector3 dhat = normals[index];

		Vector3 t = point - v;

		float tstar = Vector3.Dot(dhat, t);
		if (tstar < 0)
		{
			chosen = v;
			tstar = 0;
			return (point - v).magnitude;
		}
		else if (tstar > l)
		{
			chosen = w;
			tstar = l;
			return (point - w).magnitude;
		}
		else
		{
			chosen = dhat * tstar;
			chosen += v;

			return (point - chosen).magnitude;
		}
	}
}
