/*
 * Detects an AI car that has stopped making progress and recovers it by reversing or respawning.
 * UpdateSmartAction only acts when WaitTime.WaitTimeForSecond, keyed by this slot, passes with a
 * 2-second value. Each time it acts, it compares the dummy car's position with the one stored last
 * time. If the car moved less than 5 units, it sets the reverse flag and clears the booster keys.
 * The next pass releases reverse, and the passes after that judge forward progress. Separately,
 * staying on one waypoint index for too many idle checks triggers a respawn.
 */
using UnityEngine;

class AI_SmartAction 
{
	enum eSMARTACTION_STATE
	{
		SMARTACTION_IDLE,
		SMARTACTION_BACKWARD_FINISH,
		SMARTACTION_CHECK_MOVE_FORWARD,
	};

	private int m_SlotIndex;

	private Vector3 m_PrevPosition = new Vector3(0.0f, 0.0f, 0.0f);
	private int m_TickCount;
	/// <summary>
	/// Set by Reset so the first idle check afterwards skips the distance test, since the stored
	/// position predates the reset.
	/// </summary>
	private bool m_bReset;

	private int m_WayPointTickCount;
	private int m_WayPointIndex;

	private eSMARTACTION_STATE m_eStartActionState;

	public AI_SmartAction(int SlotIndex)
	{
		m_SlotIndex = SlotIndex;
	}

	public void Reset()
	{
		m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_IDLE;
		m_TickCount = 0;
		m_WayPointTickCount = 0;
		m_WayPointIndex = 0;
		m_bReset = true;
	}

	public void UpdateSmartAction(ref bool bBackWard, ref int BoosterKey, ref int PrevBoosterKey, int WayPointIndex)
	{
		if (WaitTime.WaitTimeForSecond((uint)(WaitTime.AI_SMARTACTION_ID + m_SlotIndex), 2.0f) == false)
			return;
		
		switch (m_eStartActionState)
		{
		case eSMARTACTION_STATE.SMARTACTION_IDLE:
			m_TickCount = 0;
			if (m_bReset == true)
			{
				m_bReset = false;
			}
			else
			{
				if (MovingDistance() < 5.0f)
				{
					bBackWard = true;
					BoosterKey = 0;
					PrevBoosterKey = 0;
					m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_BACKWARD_FINISH;
				}

				ChcekWayPoint(WayPointIndex);
			}
			break;
			
		case eSMARTACTION_STATE.SMARTACTION_BACKWARD_FINISH:
			bBackWard = false;
			m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_CHECK_MOVE_FORWARD;
			break;

		// A move under 5 units respawns the car and a move over 20 returns to idle. Anything in
		// between is retried, and on the third such check the car is respawned.
		case eSMARTACTION_STATE.SMARTACTION_CHECK_MOVE_FORWARD:
			if (MovingDistance() < 5.0f)
			{
				m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_IDLE;
				AI_Mng.GetBOCar(m_SlotIndex).ReSpawn(5.0f);
			}
			else if (MovingDistance() > 20.0f)
			{
				m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_IDLE;
			}
			else if (++m_TickCount > 2)
			{
				m_eStartActionState = eSMARTACTION_STATE.SMARTACTION_IDLE;
				AI_Mng.GetBOCar(m_SlotIndex).ReSpawn(5.0f);
			}
			break;
		}

		// Stored at the end of every gated pass, so MovingDistance always measures movement since
		// the previous pass.
		m_PrevPosition = AI_Mng.GetBODummyCar(m_SlotIndex).transform.position;
	}

	/// <summary>
	/// The counter restarts whenever the index changes. The first check on a new index sets it to
	/// 0, and five more checks on the same index reach 5 and respawn the car.
	/// </summary>
	private void ChcekWayPoint(int WayPointIndex)
	{
		if (m_WayPointIndex != WayPointIndex)
		{
			m_WayPointIndex = WayPointIndex;
			m_WayPointTickCount = 0;
		}
		else
		{
			++m_WayPointTickCount;
		}

		if (m_WayPointTickCount == 5)
		{
			m_WayPointIndex = 0;
			AI_Mng.GetBOCar(m_SlotIndex).ReSpawn(5.0f);
		}
	}

	private float MovingDistance()
	{
		return (AI_Mng.GetBODummyCar(m_SlotIndex).transform.position - m_PrevPosition).magnitude;
	}
}
