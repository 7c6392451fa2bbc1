/*
 * Static entry point through which the rest of the game drives AI cars by slot index. It owns the
 * shared path manager and a ResMng of AI_Car instances, and each per-slot method looks its car up
 * with GetDataByIndex and forwards the call. Create must run before AddCar, since it replaces both
 * the path manager and the car list. Update ticks every car, but only after both SetActive(true)
 * and SetStartRacing(true), or EnableTestMode, which sets both at once. GetBOCar and GetBODummyCar
 * reach the game-side car through BoVisualEntityManager.
 */
using UnityEngine;



public class AI_Mng 
{
    public AI_Mng()
    {

    }

    /// <summary>
    /// AI_Car also reads this directly for waypoints and path directions.
    /// </summary>
    public static AI_PathManager m_PathMng = new AI_PathManager();
    /// <summary>
    /// Keyed by slot index; AddCar inserts into it, and Create replaces it with an empty list.
    /// </summary>
    public static ResMng m_AICarList = new ResMng();

    private static bool m_bActive = false;      // 처음 Player Create싸이에 Active가 됨
    private static bool m_bStartRace = false; 	// Read Count 3 2 1 GO 에 Race를 Start 하게 됨
									//The First Start를 하기전에 AI가 Update되면서 움직임을 방지

	// BOOSTER CONTROL
    public static AI_BOOSTER m_eAIBooster = AI_BOOSTER.AI_UNLIMITED_NONE;
	
    // Test Mode
    public static bool m_bAITestMode = false;

    public static void Create()
    {
        m_PathMng = new AI_PathManager();
        m_PathMng.Create();
        m_AICarList = new ResMng();
    }

    public static void Reset(uint SlotIndex)
    {
        // Does nothing for a slot without an AI car.
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        if (pAICar != null )
        {
            pAICar.Reset();
        }
    }

    public static void AddCar( int SlotIndex )
    {
        AI_Car pAICar = new AI_Car(SlotIndex);
        m_AICarList.Add((uint)SlotIndex, pAICar);
    }

    public static void StopAICar(uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        if (pAICar != null)
        {
            pAICar.StopAICar();
        }
    }

    /// <summary>
    /// Returns whether an AI car exists for the slot; if it does, that car switches to the gate's
    /// path index.
    /// </summary>
    public static bool ModifyPath(Transform pCarPos, uint SlotIndex, int GatePassPathIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        if (pAICar != null)
        {
            pAICar.ModifyPath(pCarPos, GatePassPathIndex);
            return true;
        }

        return false;
    }

    //  BOOSTER CONTROL 
    public static void SetBoosterMode(AI_BOOSTER BoosterMode)
    {
        m_eAIBooster = BoosterMode;
    }
    public static AI_BOOSTER GetBoosterMode()
    {
        return m_eAIBooster;
    }

    public static void SetStartRacing(bool bStart )
    {
        m_bStartRace = bStart;
    }

    public static void SetActive(bool bActive)
    {
        m_bActive = bActive;
    }
    public static bool IsActive()
    {
        return m_bActive;
    }
    public static bool IsStarted()
    {
        return m_bStartRace;
    }

	
    /// <summary>
    /// Asks the path manager for a path and waypoint matching the car's position and hands them to
    /// the car's SetPathInfo. AI_Car.ProcessCollisionAI calls this after sustained contact.
    /// </summary>
    public static void FixPath(Transform pCarPos, uint SlotIndex)
    {
        int TempPathIndex = 0;
        int TempWayPointIndex = 0;
        
        m_PathMng.GetFixedPathInfo(pCarPos.position, out TempPathIndex, out TempWayPointIndex);

        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        pAICar.SetPathInfo(pCarPos, TempPathIndex, TempWayPointIndex);
    }

    public static void EnterCollinsionAI(uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        pAICar.EnterCollinsionAI(SlotIndex);
    }

    public static void ProcessCollisionAI(Transform pCarPos, uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        pAICar.ProcessCollisionAI(pCarPos, SlotIndex);
    }

    public static void EndCollinsionAI(uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        pAICar.EndCollinsionAI(SlotIndex);
    }

    /// <summary>
    /// Returns false, with zero motor and steering, when the slot has no AI car, so callers always
    /// get defined outputs.
    /// </summary>
    public static bool NavigateTowardsWaypoint(Transform pCarPos, uint SlotIndex, out float motorInput, out float steeringInput)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        if (pAICar != null)
        {
            pAICar.NavigateTowardsWaypoint(pCarPos, out motorInput, out steeringInput);
            return true;
        }

        motorInput = 0.0f;
        steeringInput = 0.0f;
        return false;
    }

    public static void Update()
    {
        // AI IS INACTIVE
        if (!IsActive())
        {
            return;
        }

        // RACE NOT START
        if (!IsStarted())
        {
            return;            
        }

        //QUERY THE MODIFY LIST
        for (uint SlotIndex = 0; SlotIndex < m_AICarList.GetCount(); ++SlotIndex)
        {    
            // Iterates by order index from 0 up to GetCount(), while the per-slot methods look
            // cars up with GetDataByIndex by slot number.
            AI_Car pAICar = (AI_Car)m_AICarList.GetDataByOrderIndex(SlotIndex);
            pAICar.Update();
        }
    }

    /// <summary>
    /// Returns 0 once the car is stopped; otherwise returns the action controller's key.
    /// </summary>
    public static int GetBoosterKey(uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        int BoosterKey = pAICar.GetBoosterKey();

        return BoosterKey;
    }

    // TEST 
    public static BODummyCar GetBODummyCar( int SlotIndex )
    {
        BoVisualEntity pBoVisualEntity = BoVisualEntityManager.GetVisualEntity(SlotIndex);
        BODummyCar pBODummyCar =  pBoVisualEntity.GetUserCar().BODummyCar;

        return pBODummyCar;
    }

    public static BOCar GetBOCar(int SlotIndex)
    {
        BoVisualEntity pBoVisualEntity = BoVisualEntityManager.GetVisualEntity(SlotIndex);
        BOCar pBOCar = pBoVisualEntity.GetUserCar().BOCar;

        return pBOCar;
    }

    /// <summary>
    /// Sets both gating flags at once, so Update runs without the normal activation and start
    /// calls.
    /// </summary>
    public static void EnableTestMode()
    {
        m_bActive = true;
        m_bStartRace = true;
        m_bAITestMode = true;
    }

    public static void DisableTestMode()
    {
        m_bActive = false;
        m_bStartRace = false;
        m_bAITestMode = false;
    }

    public static void SetAILevel(uint SlotIndex, int ToqueLevel, int SteerLevel, int HBLevel, int NBLevel, float MaxLoadLength)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);
        pAICar.SetAILevel(ToqueLevel, SteerLevel, HBLevel, NBLevel, MaxLoadLength);
    }

    /// <summary>
    /// Applies to every AI car in the list, not a single slot.
    /// </summary>
    public static void SetLevelActive(bool bLevelActive)
    {
        for (uint SlotIndex = 0; SlotIndex < m_AICarList.GetCount(); ++SlotIndex)
        {            
            AI_Car pAICar = (AI_Car)m_AICarList.GetDataByOrderIndex(SlotIndex);
            pAICar.SetLevelActive(bLevelActive);
        }
    }

    public static bool GetLevelActive(uint SlotIndex)
    {
        AI_Car pAICar = (AI_Car)m_AICarList.GetDataByIndex(SlotIndex);

        return pAICar.GetLevelActive();
    }
}
