/*
 * Referees one race from setup to end. Create copies the players out of a ResMng, picks the local
 * player and finds the optional Counter and the PlayGUI. SetGoalLaps must follow, because Update
 * returns at once while goalLaps is 0. StartGame readies the cars and StartCount runs the
 * countdown into RACING; each Update then refreshes every player, sorts playerList by score into
 * ranks, checks laps and updates the lap HUD. FinishCount or FinishCareer stops the cars and
 * enters FINISH, which turns into END two seconds later; subclasses override Create, IsFinished,
 * UpdateRacing and GetRemainTime to change the rules.
 */
using UnityEngine;
using System;
using System.Collections;

public class Referee
{

	protected PlayGUI	m_PGUI;

    /// <summary>
    /// Race phases, set in this order by Create, StartCount, StartRace, FinishCount or
    /// FinishCareer, and UpdateFinish; NONE is never assigned here.
    /// </summary>
    protected enum Stats
    {
        NONE = 0,
        WAITING,
        STARTCOUNTING,
        RACING,
        FINISH,
        END,
    }
    protected Stats stats;
	private int goalLaps = 0;
	
	protected GamePlayer myPlayer;
    protected Counter scriptCounter = null;

    /// <summary>
    /// UpdateRank sorts this list in place, so after a racing update its index order is rank order.
    /// Create hands this same list object to PlayGUI.SetRankingList.
    /// </summary>
    protected System.Collections.ArrayList	playerList = new ArrayList();			
	protected ScoreComparer	scoreComparer	= new ScoreComparer();
			
    protected float finishStart = 0.0f;
    private int m_CurLaps = 0;	
	
	public Referee()
    {
    }

    /// <summary>
    /// Precondition: at least one player has m_bMySelfPlayer set, because myPlayer is dereferenced
    /// right after the loop; if several do, the last one wins. A PlayGUI must also be found, since
    /// SetRankingList is called on it directly.
    /// </summary>
    public virtual void Create( ResMng playerlist ,_GameType_ eGameType , _MatchType_ eMatchType)
    {
        stats = Stats.WAITING;
        goalLaps = 0;
        finishStart = 0.0f;

        int nCount = playerlist.GetCount();
        for ( uint i = 0 ; i < nCount ; i++ )
        {
            GamePlayer pPlayer = (GamePlayer)playerlist.GetDataByOrderIndex(i);
            playerList.Add( pPlayer ); 
            
            if ( pPlayer.m_bMySelfPlayer )
                myPlayer = pPlayer;
        }

        m_CurLaps = myPlayer.GetCurLap();

        GameObject objCounter = GameObject.Find("Counter");
        if ( objCounter != null )
            scriptCounter =  objCounter.GetComponent( typeof(Counter) ) as Counter;

		m_PGUI = Util.FindComponent( "PlayGUI" , typeof( PlayGUI ) ) as PlayGUI;
		m_PGUI.SetRankingList( playerList );
    }
	
	public virtual void SetGoalLaps( int goallaps )
	{
		goalLaps = goallaps;
		foreach ( GamePlayer player in playerList )
		{
			player.SetGoalLaps( goalLaps );
		}
		
		
		if ( myPlayer != null )
		    m_PGUI.SetMaxLap( goallaps );
	}

    /// <summary>
    /// Outside multiplayer and team matches the race also counts as finished once every AI car has
    /// reached the goal; otherwise only FINISH counts, and END does not.
    /// </summary>
    public virtual bool IsFinished()
    {
        if ( PlayMng.GetGameType() != _GameType_.GAMETYPE_MULTI )
        {
            if ( PlayMng.GetMatchType() != _MatchType_.MATCHTYPE_TEAM)
            {
                if ( IsGoalInAllAICar() )
                    return true;
            }
        }
        return ( stats == Stats.FINISH );
    }

    /// <summary>
    /// Ranks are zero-based, so this is 0 unless the local player leads. Then it takes second place
    /// (CurRank 1): their final record if they reached the goal, else their running record, minus
    /// the local final record. Example: second finished at 95.0 and local at 90.0 gives 5.0.
    /// </summary>
    public float GetDiffTime()
    {
        if ( myPlayer.CurRank != 0 )
            return 0.0f;

        foreach ( GamePlayer player in playerList )
        {
            if ( player.CurRank == 1 )
                return ( player.IsGoal_IN() ? player.GetFinalRecord() : player.GetCurRecord() ) - myPlayer.GetFinalRecord();
        }
        return 0.0f;
    }

    /// <summary>
    /// Multiplayer gives no prize. Win means a team win in team matches, else the local goal-in;
    /// items are taken cubes in TakeCube mode and black cubes otherwise; order is the team order or
    /// the local rank. The career manager turns these into the prize through its out parameter.
    /// </summary>
    public eCareerPrizeType GetCareerPrize()
    {
        eCareerPrizeType eType = eCareerPrizeType.Prize_None;

        if ( PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI )
            return eCareerPrizeType.Prize_None;

        bool bIsWin = false;

        if ( PlayMng.GetMatchType() == _MatchType_.MATCHTYPE_TEAM )
        {
            bIsWin = Util.IsMyTeamWin( playerList , myPlayer , true );
        }
        else 
        {
            if ( myPlayer.IsGoal_IN() )
                bIsWin = true;
        }

        int iTakeItemCount = 0;
        if ( PlayMng.GetGameMode() == _GameMode_.MODE_TAKECUBE )
            iTakeItemCount = myPlayer.NumTakeCube;
        else
            iTakeItemCount = myPlayer.NumBlackCube;

        int iCurOrder = -1;
        if ( PlayMng.GetMatchType() == _MatchType_.MATCHTYPE_TEAM )
            iCurOrder = Util.GetTeamOrder( playerList , myPlayer );
        else
            iCurOrder = myPlayer.CurRank;

        //1. Rank
        //2. 살아남은 현재 "목숨"
        //3. TakeCube일때만 해당 
        //4. 랩타임 합산 시간
        //5. 승리여부 
        DataMng.GetCareerMng().GetSinglePlayResult( iCurOrder  , GetDiffTime() , myPlayer.NumLife , iTakeItemCount , myPlayer.GetFinalRecord() , bIsWin , out eType );
        ClientMain.DebugMsg("Single Play Medal : " + eType.ToString() + " IsWin : " + bIsWin.ToString());

        return eType;
    }

    /// <summary>
    /// Runs only in pro race mode. bBlackCube is true only with exactly 3 lives left, and rank 0 is
    /// first place.
    /// </summary>
    public void SetAchiveMentInfo()
    {
        if ( ClientMain.PLAYMODE != _PlayMode_.PLAY_PRORACE )
            return;

        bool bBlackCube = myPlayer.NumLife == 3;
        bool bGoalIn = myPlayer.m_eUserState == USER_STATE.STATE_GOAL;
        bool bRankFirst = myPlayer.CurRank == 0;
        
        DataMng.GetAchiveMng().SetCheckData( myPlayer.CurRank
            , bBlackCube , IsAllRetireWin() , IsDiffTimeWin() , false , false , bGoalIn , bRankFirst );
    }

    /// <summary>
    /// True only when the local player is in the goal state at rank 0 and no other player is in the
    /// goal state.
    /// </summary>
    public bool IsAllRetireWin()
    {
        if( myPlayer.m_eUserState != USER_STATE.STATE_GOAL )
            return false;

        if ( myPlayer.CurRank != 0)
            return false;

        bool bResult = true;
        
        foreach ( GamePlayer player in playerList )
        {
            if ( player.m_bMySelfPlayer ) 
                continue;

            if ( player.m_eUserState == USER_STATE.STATE_GOAL )
            {
                bResult = false;
                break;
            }
        }
        return bResult;
    }

    /// <summary>
    /// A win when nobody else finished or the lead is at least 10: second at 102.5 and local at
    /// 92.0 gives 10.5, true.
    /// </summary>
    public bool IsDiffTimeWin()
    {
        if ( IsAllRetireWin() )
            return true;

        float fDiffTime = GetDiffTime();
        if ( fDiffTime >= 10.0f )
            return true;

        return false;
    }

    /// <summary>
    /// Players are updated every frame before the state dispatch; STARTCOUNTING shares the racing
    /// branch, so ranks and the HUD already run during the countdown.
    /// </summary>
    public void Update()
	{
        if(goalLaps == 0)
        {
            return;
        }

        foreach ( GamePlayer player in playerList )
		{
			player.Update();	
		}
		
		switch(stats)
		{
		case Stats.WAITING:
			{
				UpdateWaiting();
			} break;
		case Stats.RACING:
        case Stats.STARTCOUNTING:
			{
				UpdateRacing();
			} break;
        case Stats.FINISH:
            {
                UpdateFinish();
            } break;
        case Stats.END:
            break;

		}
	}
	
	private void UpdateWaiting()
	{
	}

	/// <summary>
	/// Ranks are refreshed before lap checks. Laps are checked only for the local player and, while
	/// the AI manager is active, for AI players.
	/// </summary>
	protected virtual void UpdateRacing()
	{
		UpdateRank();
		
		foreach( GamePlayer player in playerList )
		{
			if ( player.m_bMySelfPlayer || ( player.m_bAIPlayer && AI_Mng.IsActive() == true  ) )
				player.CheckLaps( goalLaps );
		}

        UpdateHud();
	}
	
	private void UpdateRank()
	{
		// score starts at 1 and is passed by ref, so any change one CalculateScore call makes is
		// seen by the next player's call.
		int score = 1;
		foreach( GamePlayer player in playerList )
		{
			player.CalculateScore( ref score );
		}
			
		playerList.Sort( scoreComparer );
		
		// With four players ranks run 0 to 3. FinalRank is overwritten too, so a value from
		// SetFinalRank lasts only until the next UpdateRank.
		int rank = 0;
		foreach ( GamePlayer player in playerList )
		{
            player.CurRank = player.FinalRank = rank;
			
			rank ++;
		}
	}

    private void UpdateHud()
    {
        // Acts only when the local lap count has risen. The lap time popup is skipped in one-lap
        // races, and the shown lap is the next one capped at goalLaps: goalLaps 3 and current lap
        // 3 show 3, not 4.
        if ( m_CurLaps != myPlayer.GetCurLap() && myPlayer.GetCurLap() > m_CurLaps  )
        {
            ClientMain.DebugMsg("m_CurLaps : " + m_CurLaps + " myPlayer.GetCurLap() : " + myPlayer.GetCurLap() );
            m_CurLaps = myPlayer.GetCurLap();
            if ( goalLaps != 1 )
                m_PGUI.SetCenterLapTime( myPlayer.GetLapTime() );

            m_PGUI.SetCurLap( ( myPlayer.GetCurLap() + 1 ) > goalLaps ? goalLaps : (myPlayer.GetCurLap() + 1) );
        }
    }

    private void UpdateFinish()
    {
        float fCurFinish = Time.timeSinceLevelLoad;
        if ( fCurFinish - finishStart > 2.0f )
        {
            stats = Stats.END;
        }
    }
    public void StartGame()
    {
        foreach ( GamePlayer player in playerList )
        {
            if ( player.m_eUserState != USER_STATE.STATE_QUIT &&  player.GetCarPtr() != null )
            {
                player.GetCarPtr().ReadyCar() ;

                //레이스 시작전 강제 스킬이펙트 
                if ( player.m_bMySelfPlayer )
                    player.GetCarPtr().UseSkill( SKILL_EVENT.Start );
            }
        }

        if ( m_PGUI != null )
        {
            m_PGUI.SetGameReady();
        }
    }

    /// <summary>
    /// A count of 4 and negative counts are ignored. Positive counts show the number and move
    /// WAITING to STARTCOUNTING; 0 shows the start sign and starts the race.
    /// </summary>
    public void StartCount( int count )
    {
        if ( count == 4 )
            return;

        if ( count > 0 )
        {
            if ( stats == Stats.WAITING )
                stats = Stats.STARTCOUNTING;

            if ( scriptCounter != null )
                scriptCounter.SetCount( count );
        }
        else if ( count == 0 )
        {
            if ( scriptCounter != null )
                scriptCounter.SetStart();

            StartRace();
        }
    }

    private void StartRace()
    {
        foreach ( GamePlayer player in playerList )
        {
            player.StartRace();
        }

        stats = Stats.RACING;
        m_PGUI.SetGameStart();
        AI_Mng.SetStartRacing( true );
    }

    /// <summary>
    /// Counts above 9 and negative ones are ignored. At 0 the counter shows retire when the local
    /// FinalRank is negative, else finish; then every car stops, AI racing stops and FINISH starts
    /// its two-second timer.
    /// </summary>
    public virtual void FinishCount( int count )
    {
        if ( count > 9 )
            return;

        if ( count > 0 )
        {
            if ( scriptCounter != null )
                scriptCounter.SetCount( count );
        }
        else if ( count == 0 )
        {
            if ( scriptCounter != null )
            {
                if ( myPlayer.FinalRank < 0 )
                    scriptCounter.SetRetire();
                else
                    scriptCounter.SetFinish();
            }

            foreach ( GamePlayer player in playerList )
            {
                player.StopCar( );
            }

            AI_Mng.SetStartRacing( false );

            stats = Stats.FINISH;
            finishStart = Time.timeSinceLevelLoad;
        }
    }

    public virtual void FinishCareer()
    {
        StopAllCar();
        AI_Mng.SetStartRacing( false );
        stats = Stats.FINISH;
        finishStart = Time.timeSinceLevelLoad;
    }

    public void SetFinalRank( GamePlayer player , int rank )
    {
        player.FinalRank = rank;
    }

    public void ShowResult()
    {
        UpdateRank();
    }

    protected void StopAllCar()
    {
        foreach ( GamePlayer player in playerList )
        {
            if ( player.GetCarPtr() != null )
              player.GetCarPtr().StopCar();
        }
    }

    /// <summary>
    /// Collects players ranked behind the local player, at most 1.0 lower in score (5.4 against 4.2
    /// is skipped), neither knocked out nor quit. RightOffSet is filled only while the local player
    /// has not quit and has a car. Returns an empty array when nobody qualifies.
    /// </summary>
    public BackWardCarInfo[] GetOffsetValueToBackWordCar()
    {
        if ( myPlayer.CurRank == playerList.Count )
            return null;

        ArrayList ArrList = new ArrayList();
        foreach ( GamePlayer player in playerList )
        {
            if ( player.CurRank <= myPlayer.CurRank )
                continue;

            if ( ( myPlayer.Score - player.Score ) > 1.0f )
                continue;

            if ( (player.m_eUserState == USER_STATE.STATE_KNOCKDOWN_OUT ||  player.m_eUserState == USER_STATE.STATE_QUIT ))
                continue;

            BackWardCarInfo TmpInfo = new BackWardCarInfo();
            TmpInfo.SlotIndex       = player.m_SlotIndex;
            TmpInfo.UID             = player.m_PlayerUID;
            TmpInfo.NickName        = player.m_strNickName;
            TmpInfo.eTeam           = player.m_eTeam;
            TmpInfo.OffSetDistacne  = myPlayer.Score - player.Score;

            if ( myPlayer.m_eUserState != USER_STATE.STATE_QUIT &&  myPlayer.GetCarPtr() != null )
                TmpInfo.RightOffSet = GetBackWordCarRightOffset( myPlayer.GetCarPtr().transform.position , myPlayer.GetCarPtr().transform.forward , player.GetCarPtr().transform.position );
            ArrList.Add( TmpInfo );
        }
        return (BackWardCarInfo[])ArrList.ToArray(typeof(BackWardCarInfo));
    }

    /// <summary>
    /// False when there are no AI players, so a race without AI never ends through this check.
    /// </summary>
    protected bool IsGoalInAllAICar()
    {
        int iAiCount = 0;
        foreach ( GamePlayer player in playerList )
        {
            if ( player.m_bAIPlayer == true )
            {
                iAiCount++;
                if ( !player.IsGoal_IN() )
                    return false;
            }
        }

        if ( iAiCount >0 )
            return true;

        return false;
    }

    /// <summary>
    /// Cross(forward, up) points to the car's left in Unity, so PFromPos lies 5 units right and
    /// PToPos 5 units left. The distance difference times -0.1 stays within -1 to 1 and is positive
    /// on the right: a car exactly at PFromPos gives (0 - 10) * -0.1 = 1.0.
    /// </summary>
    private float GetBackWordCarRightOffset( Vector3 BaseCarPos , Vector3 ForwardVec , Vector3 OtherCarPos )
    {

        Vector3 leftVec = Vector3.Cross( ForwardVec , new Vector3( 0.0f , 1.0f , 0.0f )  );

        Vector3 PFromPos  = BaseCarPos + ( leftVec.normalized  * -5.0f );
        Vector3 PToPos = BaseCarPos + ( leftVec.normalized * 5.0f );

        float fDisatnce = ( ( OtherCarPos - PFromPos ).magnitude - ( OtherCarPos - PToPos ).magnitude ) * -0.1f;
        return fDisatnce;
    }

    public virtual float GetRemainTime()
    {
        return 0.0f;
    }
}
