/*
 * Drives one AI car for a given slot. Each frame, NavigateTowardsWaypoint turns the car's
 * transform and the current waypoint into motor and steering inputs. Update, called separately,
 * ticks the action controller and slowly widens the sideways lane offset. The target is the next
 * waypoint from AI_Mng.m_PathMng, pushed sideways by a random offset, and it may be replaced by a
 * pickup, magnet or avoidance point from the owned AI_MapObject scan. Path progress lives in
 * current and previous path/waypoint indices: NavigateTowardsWaypoint advances them, and
 * SetPathInfo, ModifyPath and the collision handlers overwrite them. Once StopAICar is called,
 * navigation outputs zero, the booster key is 0 and Update does nothing.
 */
using System;
using UnityEngine;

public class AI_Car
{
    /// <summary>
    /// Contact lasting longer than this many seconds makes ProcessCollisionAI re-snap the car onto
    /// the path.
    /// </summary>
    private const float MAX_COLSTAYTIME = 0.3f;

    /// <summary>
    /// Starts at 1 while m_PreWayPointINdex starts at 0, so the first NavigateTowardsWaypoint takes
    /// the path direction from waypoint 0 to waypoint 1.
    /// </summary>
    private int m_CurWayPointIndex = 1;
    private float m_Sign = 1.0f;
    private float m_OffsetRatio = 1.0f;
    /// <summary>
    /// Waypoint advances left before the sign and offset ratio are re-rolled;
    /// UpdateSignAndOffsetRatio resets it to a random 5 to 10.
    /// </summary>
    private int m_UpdateCycle = 7;
    /// <summary>
    /// Upper bound for the random sideways offset. It grows by 1 per second, halves after a
    /// collision second and is zeroed by Reset.
    /// </summary>
    private float m_CurOffsetLength = 5.0f;

    private AI_MapObject m_AI_MapObject = new AI_MapObject();

    /// <summary>
    /// Set on the first NavigateTowardsWaypoint, which then loads m_NextWayPoinPos straight from
    /// the path manager, replacing any position set earlier by SetPathInfo or ModifyPath.
    /// </summary>
    private bool m_InitFlag = false;
    Vector3 m_NextWayPoinPos;

    private int m_PrePathIndex = 0;
    private int m_PreWayPointINdex = 0;

    private int m_CurPathIndex = 0;
    /// <summary>
    /// Sideways distance applied to the target; GetOffsetVec scales it by m_Sign and m_OffsetRatio.
    /// </summary>
    private float m_RightVecOffset = 0.0f;
    /// <summary>
    /// Set when a long collision forces a path fix; the next one-second tick in UpdateOffsetLength
    /// consumes it to halve the offset bound.
    /// </summary>
    private bool m_bIsBeingCollion = false;
    private int m_SlotIndex = 0;
    private AI_ActionControl m_AI_ActionControl;
    //TEST
    private bool m_bAI_Target = false;
    private GameObject  m_TestTargetCube = null;
    private bool m_bStop = false;

    /// <summary>
    /// Time.timeSinceLevelLoad when contact began, or when the last path fix during that contact
    /// happened.
    /// </summary>
    private float m_ColStartTime;
    private float m_ColStayTime;

    public AI_Car( int SlotIndex )
    {
        m_SlotIndex = SlotIndex;
        m_AI_ActionControl = new AI_ActionControl(SlotIndex);
        MakeSign();
        MakeOffsetRatio();

        // Debug switch: when set, a trigger cube is made here, and NavigateTowardsWaypoint draws
        // rays and moves the cube to the target.
        if (m_bAI_Target)
        {
            m_TestTargetCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            m_TestTargetCube.collider.isTrigger = true;     
        }
    }

    public void SetLevelActive(bool bLevelActive)
    {
        m_AI_ActionControl.SetLevelActive(bLevelActive);
    }
    public bool GetLevelActive()
    {
        return m_AI_ActionControl.GetLevelActive();
    }

    public void StopAICar()
    {
        // Nothing in this class clears the flag, so a stopped car stays stopped.
        m_bStop = true;
    }

    public int GetBoosterKey()
    {
        if (m_bStop)
        {   
            return 0;
        }

        return m_AI_ActionControl.GetBoosterKey();
    }

    public void NavigateTowardsWaypoint( Transform CarPos, out float motorInput, out float steeringInput )
    {
		float CarActualForwardZ = 0.0f;
		float RightX            = 0.0f;
		
        if (m_bStop)
        {
            motorInput      = 0.0f;
            steeringInput   = 0.0f; 
            return;
        }

        if (!m_InitFlag)
        {
            m_InitFlag = true;
            m_NextWayPoinPos = AI_Mng.m_PathMng.GetWayPointByIndex(m_CurPathIndex, m_CurWayPointIndex).position;
        }
        //CUR TARGET
        Vector3 Target = GetNextPosAppliedOffset( CarPos.position );

        // GET MOVE DIR 
        Vector3 MoveDir;
        // FIRST PATH
        if (m_PreWayPointINdex != m_CurWayPointIndex)
        {
            // The indices differ at start and right after an advance, so the direction is taken
            // along the segment between previous and current waypoint. Only waypoint indices are
            // compared, not path indices.
            MoveDir = AI_Mng.m_PathMng.GetPathForward(m_PrePathIndex, m_PreWayPointINdex, m_CurPathIndex, m_CurWayPointIndex);
        }
        else
        {
            // SetPathInfo leaves both pairs equal, so in that case the direction comes from the
            // current waypoint onward.
            MoveDir = AI_Mng.m_PathMng.GetNextPathForward(m_CurPathIndex, m_CurWayPointIndex);
        }

        // A car facing 90 degrees or more away from the path is respawned and its offsets are
        // cleared. Its transform is then turned to the path direction before the target is
        // recomputed with no sideways offset.
        if( !IsEqualForwardDir( CarPos.forward.normalized, MoveDir.normalized) )
        {
            AI_Mng.GetBOCar(m_SlotIndex).ReSpawn(5.0f);
            Reset();
            CarPos.forward = MoveDir.normalized;
            m_RightVecOffset = 0.0f;
            Target = GetNextPosAppliedOffset(CarPos.position);
        }

        // Rescans nearby map objects at most every 0.1 s; the key 53001 plus slot keeps each car's
        // timer separate.
        if (WaitTime.WaitTimeForSecond((uint)(53001 + m_SlotIndex), 0.1f))
        {
            m_AI_MapObject.CheckMapItem(CarPos.position, CarPos.forward.normalized);
        }

        //DEBUG
        if (m_bAI_Target)
        {
            Vector3 AdjPos = CarPos.position + new Vector3(0.0f, 1.0f, 0.0f );

            Debug.DrawRay(AdjPos, CarPos.forward.normalized * 30.0f, Color.red);
            Debug.DrawRay(AdjPos, (Target - CarPos.position).normalized * 30.0f, Color.green);
            Debug.DrawRay(AdjPos, MoveDir.normalized * 30.0f, Color.blue);
        }

        Vector3 AdjustedTarget = new Vector3();
        AdjustedTarget.x = 0;
        AdjustedTarget.y = 0;
        AdjustedTarget.z = 0;

        // ADD TREAT
        if (m_AI_MapObject.GetTargetPos(CarPos.position, CarPos.forward.normalized, ref AdjustedTarget))
        {
            AdjustedTarget.y = CarPos.position.y;
            
            float fDotValue = Vector3.Dot(CarPos.forward.normalized, (AdjustedTarget - CarPos.position).normalized);

            // A found point replaces the waypoint target only if it lies within about 78 degrees
            // of the heading (dot above 0.2).
            if( fDotValue > 0.2f )
            {
                Target = AdjustedTarget;
            }

            // If the chosen target is still more than 60 degrees off the heading, the scan is
            // redone at once rather than waiting for the timer; ((Component)CarPos).transform is
            // CarPos itself.
            if( Vector3.Dot(((Component)CarPos).transform.forward.normalized, (Target - CarPos.position).normalized) < 0.5f )
            {
                m_AI_MapObject.CheckMapItem(CarPos.position, CarPos.forward.normalized);
            }                    
        }

        //DEBUG
        if (m_bAI_Target)
        {
            m_TestTargetCube.transform.localScale = new Vector3(1.0f, 5.0f, 1.0f);
            m_TestTargetCube.transform.position = Target + new Vector3(0.0f, 2.5f, 0.0f);
        }

        // The target is flattened to the car's height so that the local direction below is level
        // with the car.
        Vector3 TargetPosLocal;
        TargetPosLocal.x = Target.x;
        TargetPosLocal.y = CarPos.position.y;
        TargetPosLocal.z = Target.z;

        Vector3 LocalTargetPos = CarPos.InverseTransformPoint( TargetPosLocal );
        // RightX is the sideways share of the unit direction to the target, from -1 on one side to
        // 1 on the other.
        RightX = (LocalTargetPos.x / LocalTargetPos.magnitude);
        
		// Drive is the forward share minus the sideways share. Straight ahead gives 1 - 0 = 1, a
		// target 45 degrees off gives 0.707 - 0.707 = 0, and 90 degrees off gives -1, so motor
		// input falls to zero or below for sharp turns.
		CarActualForwardZ = (LocalTargetPos.z / LocalTargetPos.magnitude) - Mathf.Abs( RightX );
		
        
        // Recomputed from the waypoint alone, ignoring any map-object target, so waypoint progress
        // is judged against the path itself.
        Target = GetNextPosAppliedOffset( CarPos.position );
        TargetPosLocal.x = Target.x;
        TargetPosLocal.y = CarPos.position.y;
        TargetPosLocal.z = Target.z;

        LocalTargetPos = CarPos.InverseTransformPoint( TargetPosLocal );
       
        Vector3 VCarTarget = Target - CarPos.position;
        
        // Advance once the offset waypoint is within 8 units, or when it lies more than 60 degrees
        // from the path direction (dot below 0.5), as with a waypoint already behind the car.
        if( Vector3.Dot( VCarTarget.normalized, MoveDir.normalized ) < 0.5 || VCarTarget.magnitude < 8.0f )
        {
            //ZIGZAG
            int CurPathIndex = 0;
            int CurWayPointIndex = 0;

            
            // The path manager picks the next waypoint from the car's position and current
            // indices, and returns the new indices through the ref arguments.
            m_NextWayPoinPos = AI_Mng.m_PathMng.GetNextWayPoint(CarPos.position, m_CurPathIndex, m_CurWayPointIndex, ref CurPathIndex, ref CurWayPointIndex);

            //ZIGZAG
            m_PrePathIndex = m_CurPathIndex;
            // Keeping the old indices lets the next call take the direction of the segment just
            // entered.
            m_PreWayPointINdex = m_CurWayPointIndex;

            // UPDATE
            m_CurPathIndex = CurPathIndex;
            m_CurWayPointIndex = CurWayPointIndex;

            // ADJUST
            UpdateSignAndOffsetRatio();
        }
        //SPEED CONTROL
        if (!m_AI_ActionControl.IsMovingBackWard)
        {
            // The torque value from the action controller scales the drive. Only the upper side is
            // clamped, at 1.2; negative values pass through.
            motorInput = CarActualForwardZ * m_AI_ActionControl.GetToraueValue();
            if (motorInput > 1.2f)
                motorInput = 1.2f;

            steeringInput = RightX * m_AI_ActionControl.GetSteerValue();
        }
        else
        {
            // While the action controller reports reversing, the car drives full backward with
            // straight wheels and drops its sideways offset.
            m_RightVecOffset = 0.0f;

            motorInput = -1.0f;
            steeringInput = 0.0f;
        }
    }

    public void SetAILevel(int ToqueLevel, int SteerLevel, int HBLevel, int NBLevel, float MaxLoadLength)
    {
        m_AI_ActionControl.SetAILevel(ToqueLevel, SteerLevel, HBLevel, NBLevel, MaxLoadLength);
    }

    /// <summary>
    /// Zeroes the offset bound, so offsets drawn at later waypoint advances are 0 until
    /// UpdateOffsetLength grows the bound again; m_RightVecOffset itself is left unchanged.
    /// </summary>
    public void Reset()
    {
        m_bIsBeingCollion = false;
        m_CurOffsetLength = 0.0f;
        m_AI_ActionControl.Reset();
    }

    /// <summary>
    /// Nothing changes when the car is already on the gate's path. Switching to any path other than
    /// 0 restarts at waypoint 0, while path 0 keeps the current waypoint index.
    /// </summary>
    public void ModifyPath(Transform CarPos, int GatePassPathIndex)
    {
        // UPDATE
        if (GatePassPathIndex != m_CurPathIndex)
        {
            if (GatePassPathIndex != 0)
            {
                m_CurWayPointIndex = 0;
            }

            m_CurPathIndex = GatePassPathIndex;
            int CurPathIndex = 0;
            int CurWayPointIndex = 0;
            // Only the returned position is kept; the out indices are discarded.
            m_NextWayPoinPos = AI_Mng.m_PathMng.GetNextWayPoint(CarPos.position, m_CurPathIndex, m_CurWayPointIndex, ref CurPathIndex, ref CurWayPointIndex);
        }   
    }

    /// <summary>
    /// Previous and current indices are set equal, so the next NavigateTowardsWaypoint takes its
    /// direction from GetNextPathForward.
    /// </summary>
    public void SetPathInfo(Transform CarPos, int PathIndex, int WayPointIndex)
    {
        m_PrePathIndex = m_CurPathIndex = PathIndex;
        m_PreWayPointINdex = m_CurWayPointIndex = WayPointIndex;
        
        int CurPathIndex = 0;
        int CurWayPointIndex = 0;
        m_NextWayPoinPos = AI_Mng.m_PathMng.GetNextWayPoint(CarPos.position, m_CurPathIndex, m_CurWayPointIndex, ref CurPathIndex, ref CurWayPointIndex);
    }

    /// <summary>
    /// Skips all work when stopped or when this slot's player has reached the goal. Otherwise it
    /// ticks the action controller with the current waypoint index, then the offset growth timer.
    /// </summary>
    public void Update()
    {
        if (m_bStop)
        {
            return;
        }
        
        // OTHERS
        if (AI_Mng.GetBOCar(m_SlotIndex).GamePlayer != null && AI_Mng.GetBOCar(m_SlotIndex).GamePlayer.IsGoal_IN())
        {
            return;
        }

        // ACTION CONTROL
        if (m_AI_ActionControl != null)
        {
            m_AI_ActionControl.Update(m_CurWayPointIndex);  
        }

        UpdateOffsetLength();
    }

    public void EnterCollinsionAI(uint SlotIndex)
    {
        m_ColStartTime = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// Called while contact lasts. Each time more than 0.3 s has passed since contact began or
    /// since the last fix, the car is re-snapped via AI_Mng.FixPath, flagged for an offset cut, and
    /// its map targets are dropped.
    /// </summary>
    public void ProcessCollisionAI(Transform pCarPos, uint SlotIndex)
    {
        m_ColStayTime = Time.timeSinceLevelLoad - m_ColStartTime;
        if (m_ColStayTime > MAX_COLSTAYTIME)
        {
            AI_Mng.FixPath(pCarPos, SlotIndex);
            m_ColStartTime = Time.timeSinceLevelLoad;
            m_bIsBeingCollion = true;

            m_AI_MapObject.Clear();
        }
    }

    /// <summary>
    /// Only the stay time is cleared; m_ColStartTime is set again by the next EnterCollinsionAI.
    /// </summary>
    public void EndCollinsionAI(uint SlotIndex)
    {
        m_ColStayTime = 0.0f;
    }

    // ADJUST OFFSET
    private void UpdateOffsetLength()
    {         
        // ADJUST OFFSET
        // Collision Check If also DEC Else INC
        if (WaitTime.WaitTimeForSecond((uint)(50001 + m_SlotIndex), 1.0f))
        {
            if (m_bIsBeingCollion)
            {
                DecreaseOffsetLength();
                m_bIsBeingCollion = false;
            }
            else
            {
                IncreaseOffsetLength();
            }
        }
    }

    // ADJUST OFFSET
    private void IncreaseOffsetLength()
    {
        m_CurOffsetLength++;        
        if (m_CurOffsetLength > m_AI_ActionControl.GetMAX_OFFSET_LENGTH())
        {
            m_CurOffsetLength = m_AI_ActionControl.GetMAX_OFFSET_LENGTH();
        }
    }

    // ADJUST OFFSET
    private void DecreaseOffsetLength()
    {
        m_CurOffsetLength *= 0.5f;
    }
    
    /// <summary>
    /// Zero vectors count as matching, so a missing direction never forces a respawn. Height is
    /// ignored, and a dot of 0 or less logs both vectors and the angle and returns false.
    /// </summary>
    private bool IsEqualForwardDir(Vector3 CarForward, Vector3 PathForward)
    {
        if (CarForward == Vector3.zero)
        {
            return true;
        }

        if (PathForward == Vector3.zero)
        {
            return true;
        }
             
        CarForward.y = 0.0f;
        PathForward.y = 0.0f;

        float DotValue = Vector3.Dot(CarForward.normalized, PathForward.normalized);
        if (DotValue <= 0.0f)
        {
            ClientMain.DebugMsg("CarForward.normalized " + CarForward.normalized.x + " " + CarForward.normalized.y + " " + CarForward.normalized.z);
            ClientMain.DebugMsg("PathForward.normalized " + PathForward.normalized.x + " " + PathForward.normalized.y + " " + PathForward.normalized.z);
            ClientMain.DebugMsg("IsEqualForwardDir Slot --->" + m_SlotIndex + " DotValue--->" + DotValue + " Angle--->" + Vector3.Angle(CarForward, PathForward) );
            return false;
       }

        return true;
    }
    
    /// <summary>
    /// Runs on each waypoint advance. When the countdown hits 0, sign and ratio are re-rolled and
    /// the integer Range(5, 11) gives a new countdown of 5 to 10. A fresh offset is then drawn
    /// between 0 and the current bound.
    /// </summary>
    private void UpdateSignAndOffsetRatio()
    {
        m_UpdateCycle--;
        if (m_UpdateCycle == 0)
        {
            MakeSign();
            MakeOffsetRatio();
            m_UpdateCycle = UnityEngine.Random.Range(5, 11);
        }

        m_RightVecOffset = UnityEngine.Random.Range(0.0f, m_CurOffsetLength); 
    }

    private Vector3 GetNextPosAppliedOffset( Vector3 CurCarPos )
    {
        return m_NextWayPoinPos + GetOffsetVec( CurCarPos ); 
    }

    /// <summary>
    /// The side vector is perpendicular to the car-to-waypoint line and world up, with length 1
    /// only when both points are level. For example, offset 4, ratio 1.2 and sign -1 shift the
    /// target 4.8 units to the opposite side.
    /// </summary>
    private Vector3 GetOffsetVec( Vector3 CurCarPos )
    {
        // RightVector of Next Way Point
        Vector3 RightVec = GetRightVec(CurCarPos, m_NextWayPoinPos);

        // Calculating with Offset
        RightVec = RightVec * m_RightVecOffset * m_Sign * m_OffsetRatio;

        return RightVec;
    }

    private Vector3 GetRightVec( Vector3 CurCarPos, Vector3 Target )
    {
        Vector3 TargetForward = (Target - CurCarPos);
        Vector3 Up = new Vector3(0, 1.0f, 0);
        Vector3 Right = Vector3.Cross(TargetForward.normalized, Up.normalized);

        return Right;
    }

    private void MakeSign()
    {
        m_Sign = 1.0f;

        // Integer Range(0, 2) returns 0 or 1, so each side has even odds.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            m_Sign = -1.0f;
        }
    }

    private void MakeOffsetRatio()
    {
        // A ratio from 0.1 to 1.5 further scales the drawn offset, so two cars with equal offsets
        // still spread apart.
        m_OffsetRatio = UnityEngine.Random.Range(0.1f, 1.5f);
    }
}
