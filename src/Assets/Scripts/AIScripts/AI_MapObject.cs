/*
 * Finds, for one AI car, a nearby map object worth steering at or around and turns it into a
 * target point. CheckMapItem clears the three lists and scans in priority order: physics layer 13
 * within 130 units, then layer 12 within 80, then layer 11 within 70. It stops at the first layer
 * that yields an accepted object, so after a scan at most one list has entries. Each list is a
 * SortedList keyed by distance, so index 0 is the nearest. GetTargetPos passes a layer-13 object
 * or a black cube on one side, and drives directly at the higher of the two nearest layer-12
 * objects or at any other cube.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Kind and world position of one energy cube found by a scan.
/// </summary>
class CubeItem
{
    public ItemType type;
    public Vector3 Pos;
};

class AI_MapObject
{
    enum ColliderType
    {
        ColliderType_Item,
        ColliderType_Magnetic,
        ColliderType_MonoRail,
    }

    private const float COLLISION_OFFSET = 1.0f;

    private SortedList m_CubeItemPosList = new SortedList();
    private SortedList m_MagneticFieldPosList = new SortedList();
    private SortedList m_MonoRailList = new SortedList();  
    

    public AI_MapObject()
    {

    }

    public bool IsTarget()
    {
        // A single layer-12 hit is not enough; at least two are needed for a target.
        if (m_CubeItemPosList.Count == 0 &&  m_MagneticFieldPosList.Count < 2 && m_MonoRailList.Count == 0 )
            return false;
        
        return true;
    }

    public bool GetTargetPos( Vector3 CurCarPos, Vector3 CurForwardVec, ref Vector3 TargetPos)
    {
        if (!IsTarget())
        {
            return false;
        }

        // The lists are read in the same priority order as the scan.
        if (m_MonoRailList.Count > 0)
        {
            Vector3 MonoRailTarget = (Vector3)m_MonoRailList.GetValueList()[0];
            GetAvoidPos(MonoRailTarget, CurCarPos, CurForwardVec, ref TargetPos, AI_MapObject.ColliderType.ColliderType_MonoRail);
            return true;
        }

        if (m_MagneticFieldPosList.Count >= 2 )
        {
            Vector3 MagnaticTarget1 = (Vector3)m_MagneticFieldPosList.GetValueList()[0];
            Vector3 MagnaticTarget2 = (Vector3)m_MagneticFieldPosList.GetValueList()[1];

            // Of the two nearest entries, the one with the greater height wins.
            if ( MagnaticTarget1.y < MagnaticTarget2.y)
            {
                TargetPos = MagnaticTarget2;
            }
            else
            {
                TargetPos = MagnaticTarget1;
            }

            return true;
        }

        if (m_CubeItemPosList.Count > 0 )
        {
            CubeItem item = m_CubeItemPosList.GetValueList()[0] as CubeItem;

            // BlackCube items are steered around; any other cube type is driven at.
            if (item.type != ItemType.BlackCube)
            {
                TargetPos = item.Pos;
            }
            else
            {
                GetAvoidPos(item.Pos, CurCarPos, CurForwardVec, ref TargetPos, AI_MapObject.ColliderType.ColliderType_Item);
            }


            return true;
        }

        return false;
    }

    private void GetAvoidPos(Vector3 AvoidObjPos, Vector3 CurCarPos, Vector3 CurForwardVec, ref Vector3 TargetPos, AI_MapObject.ColliderType eType)
    {
        Vector3 Up = new Vector3(0, 1.0f, 0);
        // A level vector perpendicular to the heading. The two candidate points lie 6 units either
        // side of the object, or 9 for layer-13 objects.
        Vector3 Right = Vector3.Cross(CurForwardVec.normalized, Up.normalized);
        float DeltaSize = 6.0f;

        if (eType == AI_MapObject.ColliderType.ColliderType_MonoRail)
            DeltaSize = 9.0f;
  
        //DEC
        Vector3 LOffsetVec = AvoidObjPos + Right * -DeltaSize;
        //INC
        Vector3 ROffsetVec = AvoidObjPos + Right * DeltaSize;

        bool bLOffsetVec = false;

        // The candidate nearer the car is tried first.
        if ( (LOffsetVec - CurCarPos).magnitude < (ROffsetVec - CurCarPos).magnitude)
        {
            TargetPos = LOffsetVec;
            bLOffsetVec = true;
        }          
        else
        {
            TargetPos = ROffsetVec;
        }

        // CUBE ITEM
        if (eType == AI_MapObject.ColliderType.ColliderType_Item)
        {
            // For cubes, if the line to the chosen side is blocked on layers 1 or 9, the other
            // side is taken without a second check.
            int LayerMask = (1 << 1) | (1 << 9);
            if (!IsRightTarget(CurCarPos, TargetPos, LayerMask))
            {
                if (bLOffsetVec)
                    TargetPos = ROffsetVec;
                else
                    TargetPos = LOffsetVec;
            }
        }
    }

    public bool CheckMapItem(Vector3 CurCarPos, Vector3 MoveDir)
    {
        int ColliderLayerMask;

        // Clearing first means a scan that finds nothing leaves no target, so GetTargetPos returns
        // false until a later scan succeeds.
        Clear();
      
        // DOUBLE BOUNS OR NORMAL BOUNUS
        ColliderLayerMask = (1 << 13);

        Collider[] hitColliders = Physics.OverlapSphere(CurCarPos, 130.0f, ColliderLayerMask);
        // Later layers are scanned only when no earlier layer added anything.
        bool AddResult = AddItem(hitColliders, CurCarPos, MoveDir, ColliderType.ColliderType_MonoRail);
        if (!AddResult)
        {
            // MAGNETIC POSITION
            ColliderLayerMask = (1 << 12);

            hitColliders = Physics.OverlapSphere(CurCarPos, 80.0f, ColliderLayerMask);
            AddResult = AddItem(hitColliders, CurCarPos, MoveDir, ColliderType.ColliderType_Magnetic);
        }

        if (!AddResult)
        {
            ColliderLayerMask = (1 << 11);

            hitColliders = Physics.OverlapSphere(CurCarPos, 70.0f, ColliderLayerMask);
            AddResult = AddItem(hitColliders, CurCarPos, MoveDir, ColliderType.ColliderType_Item);
        }

        return AddResult;
    }

    public void Clear()
    {
        m_CubeItemPosList.Clear();
        m_MagneticFieldPosList.Clear();
        m_MonoRailList.Clear();
    }

    private void AddMonoRail(float fLength, Vector3 Pos)
    {
        m_MonoRailList.Add(UniqueKey(m_MonoRailList, fLength), Pos);
    }

    private void AddMagnetic(float fLength, Vector3 Pos)
    {
        m_MagneticFieldPosList.Add(UniqueKey(m_MagneticFieldPosList, fLength), Pos);
    }
   
    private void AddMapItem(float fLength, CubeItem item)
    {
        m_CubeItemPosList.Add(UniqueKey(m_CubeItemPosList, fLength), item);
    }

    /// <summary>
    /// Objects at equal distance would clash as SortedList keys, and Add throws on a duplicate.
    /// Adding 1 to the float's bit pattern moves a non-negative key to the next larger
    /// representable float, repeated until free, so the later object sorts just after the earlier
    /// one.
    /// </summary>
    private static float UniqueKey(SortedList list, float fKey)
    {
        while (list.ContainsKey(fKey))
        {
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(fKey), 0);
            fKey = BitConverter.ToSingle(BitConverter.GetBytes(bits + 1), 0);
        }
        return fKey;
    }

    private bool AddItem(Collider[] pCollider, Vector3 CurCarPos, Vector3 MoveDir, ColliderType eType)
    {
        bool IsCollider = false;

        if (pCollider.Length > 0)
        {
            // Every collider is tried; the result is true if at least one was added.
            for (int i = 0; i < pCollider.Length; i++)
            {
                if (AddItem(pCollider[i], CurCarPos, MoveDir, eType) == true)
                {
                    IsCollider = true;
                }
            }
        }

        return IsCollider;
    }

    private bool AddItem(Collider pCollider, Vector3 CurCarPos, Vector3 MoveDir, ColliderType eType)
    {
        // VECTOR FOR CAR TO OBJ
        Vector3 DirVec = pCollider.transform.position - CurCarPos;
       
        int LayerMask = (1 << 1) | (1 << 9);

        // RAILITEM
        if (eType == AI_MapObject.ColliderType.ColliderType_MonoRail)
        {
            // Layer-13 objects must lie within about 41 degrees of the heading (dot above 0.75)
            // and be in clear line of sight.
            if (IsAddAvailable(CurCarPos, pCollider.transform.position, DirVec, MoveDir, 0.75f, LayerMask))
            {
                AddMonoRail(DirVec.magnitude, pCollider.transform.position);
                return true;
            }
        }
        // MAGNETIC FIELD
        else if (eType == AI_MapObject.ColliderType.ColliderType_Magnetic)
        {
            // Layer-12 objects may be up to about 72 degrees off. Height is dropped only after the
            // direction check, so the key is the level distance, and objects closer than 10 units
            // on the level are skipped.
            if (IsAddAvailable(CurCarPos, pCollider.transform.position, DirVec, MoveDir, 0.3f, LayerMask))
            {
                DirVec.y = 0.0f;
                if (DirVec.magnitude >= 10.0f)
                {
                    AddMagnetic(DirVec.magnitude, pCollider.transform.position);
                    return true;
                }
            }
        }
        // CUBE ITEM 
        else if (eType == AI_MapObject.ColliderType.ColliderType_Item)
        {
            // Cubes qualify within about 46 degrees when in line of sight, except those under 5
            // units away. Colliders without an EnergyCube component are ignored.
            if (IsAddAvailable(CurCarPos, pCollider.transform.position, DirVec, MoveDir, 0.7f, LayerMask))
            {
                if (DirVec.magnitude < 5.0f)
                {
                    return false;
                }

                EnergyCube EnergyCubeItem = (pCollider.transform.GetComponent(typeof(EnergyCube)) as EnergyCube);
                if (EnergyCubeItem != null)
                {
                    CubeItem Item = new CubeItem();
                    Item.type = EnergyCubeItem.itemType;
                    Item.Pos = pCollider.transform.position;

                    AddMapItem(DirVec.magnitude, Item);

                    return true;
                }
            }
        }

        return false;
    }

    bool IsAddAvailable(Vector3 CurCarPos, Vector3 Target, Vector3 DirVec, Vector3 MoveDir, float fDotValue, int LayerMask)
    {
        if ((IsForward(DirVec, MoveDir, fDotValue))
             && (IsRightTarget(CurCarPos, Target, LayerMask)))
        {
            return true;
        }

        return false;
    }

    bool IsForward(Vector3 DirVec, Vector3 MoveDir, float fDotValue)
    {
        // Both vectors are normalized, so the threshold is the cosine of the largest allowed
        // angle.
        float DotResult = Vector3.Dot(MoveDir.normalized, DirVec.normalized);
        if (DotResult > fDotValue)
        {
            return true;
        }

        return false;
    }

    // LINE CAST
    public static bool IsRightTarget(Vector3 Origin, Vector3 Target, int LayerMask)
    {
        // Both ends are raised by 1 unit. Casting both ways also reports a collider that contains
        // one end, which a single cast starting inside it would miss. The target counts as visible
        // only if neither cast hits the mask's layers.
        Origin.y++;
        Target.y++;
        RaycastHit hitInfo;
        if ( ( Physics.Linecast(Origin, Target, out hitInfo, LayerMask) || Physics.Linecast(Target, Origin, out hitInfo, LayerMask)) == false)
        {        
            return true;
        }
       
        return false;
    }
}
