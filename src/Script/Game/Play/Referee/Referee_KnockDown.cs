/*
 * Turns the race into an elimination: once the local player has started, each 55-second window
 * ends by knocking out whoever is last among the players still in. UpdateRacing runs the base
 * racing step first, then this check until it reports a finish, which IsFinished returns.
 */
using UnityEngine;

public class Referee_KnockDown : Referee
{
    public const float knockDownTimePeriod = 55;

    private bool m_bStart = false;
    private bool m_bFinish = false;
    private float CheckTime = 0.0f;

    public Referee_KnockDown()
    {
    }

    /// <summary>
    /// Time left in the current window, counted from CheckTime, which is 0 before the start. Values
    /// above the period clamp to it and zero or less wrap back to 55: CheckTime 10 at time 30 gives
    /// 35.
    /// </summary>
    public override float GetRemainTime()
    {
        float fRemainTime = knockDownTimePeriod - (Time.timeSinceLevelLoad - CheckTime);
        if ( fRemainTime >= knockDownTimePeriod )
            fRemainTime = knockDownTimePeriod;
		
		if( fRemainTime <= 0.0f)
			fRemainTime = knockDownTimePeriod;
		
        return fRemainTime;
    }

    public override bool IsFinished()
    {
        return m_bFinish;
    }

    protected override void UpdateRacing()
    {
        base.UpdateRacing();

        if ( !m_bFinish )
            m_bFinish = UpdateCheckFinish();
    }

    private bool UpdateCheckFinish()
    {
        if ( myPlayer.m_bStarted && !m_bStart )
        {
            ClientMain.DebugMsg(" UpdateCheckFinish  : -----------------------------------------");
            m_bStart = true;
            CheckTime = Time.timeSinceLevelLoad;
        }

        bool bFinish = false;
        if ( m_bStart )
        {
            float fCurFinish = Time.timeSinceLevelLoad - CheckTime;
            if ( fCurFinish >= knockDownTimePeriod )
            {
                CheckTime = Time.timeSinceLevelLoad;
                // The end check runs before the knockout, on the players still in: with three left
                // and the local player at CurRank 2 it is last and loses.
                bFinish = IsIamWinFinish() || IsIamLoseFinish();
                EndUserNockDown();
            }
        }
        return bFinish;
    }

    private int GetEndOrder() //참가 인원
    {
        int iEndOrder = playerList.Count;
        foreach ( GamePlayer player in playerList )
        {
            if ( player.m_eUserState == USER_STATE.STATE_QUIT  ||  player.m_eUserState == USER_STATE.STATE_KNOCKDOWN_OUT )
                iEndOrder--;
        }
        return iEndOrder;
    }
    private bool IsIamWinFinish()
    {
        int iEndOrder = GetEndOrder();
        // With two left and the local player leading, this knockout leaves it alone.
        return iEndOrder == 2 && myPlayer.CurRank == 0;
    }

    private bool IsIamLoseFinish()
    {
        int iEndOrder = GetEndOrder();
        return myPlayer.CurRank + 1 >= iEndOrder;
    }

    /// <summary>
    /// Last place is the player whose CurRank + 1 equals the count still in; only the local
    /// player's car is kept, other knocked-out cars are deleted.
    /// </summary>
    private void EndUserNockDown()
    {
        int iEndOrder = GetEndOrder();
        foreach ( GamePlayer player in playerList )
        {
            if ( player.CurRank + 1 == iEndOrder )
            {
                player.m_eUserState = USER_STATE.STATE_KNOCKDOWN_OUT;
                player.StopCar();

                if ( !player.m_bMySelfPlayer )
                    player.DeleteCar();
            }
        }
    }
}
