/*
 * Runs a single-player race on top of LocalGame without a real server. StartLocalServer builds
 * four slots from the room member list and enters Connecting. Loading then waits for the own car
 * and schedules the start countdown, and goal-ins assign ranks through curRank, which starts at
 * -1. The count field is both the on-screen countdown and a marker, where -1 means no countdown is
 * running. Results go to the server for career, time attack and pro race, or straight to the quick
 * race scene.
 */
using UnityEngine;

public class LocalSingleGame : LocalGame
{
    public LocalSingleGame()
        : base()
    {

    }

    //로딩씬 진행시 플레이어정보 셋팅자 NPC반영
    public override void MatchLocalPlayer(GamePlayer[] Player)
    {
        foreach (GamePlayer player in Player)
        {
            // Game players whose UID matches no slot are ignored.
            LocalPlayerInfo pPlayerInfo = FindPlayerInfo((int)player.m_PlayerUID);
            if (null != pPlayerInfo)
            {
                pPlayerInfo.gamePlayer = player;
            }
		}
	}

    protected override void CreatePlayerSlot()
    {
        // There are always four slots. A slot with no room member keeps uID -1, and myPlayerInfo
        // is set only if the own slot has a member.
        playerSlot = new LocalPlayerInfo[4];

        for (int i = 0; i < playerSlot.Length; i++)
        {
            playerSlot[i] = new LocalPlayerInfo();

            GS_ST.GC_RoomMemberList memberInfo;
            if (pSceneReady.GetRoomMemberMng().GetMemberBySlot(i, out memberInfo))
            {
                playerSlot[i].uID = memberInfo.iUID;

                //내정보 바로찾기 
                if (pSceneReady.GetMySelfSlot() == i)
                    myPlayerInfo = playerSlot[i];
            }
        }
    }

    //연결 완료후
    protected override void UpdateConnecting()
    {
        StartLoad();
    }

    //로딩 완료후
    protected override void UpdateLoading()
    {
        // Status values are compared as integers, so this passes for any status numbered above
        // PLAY_START.
        if ((int)pSceneGame.GetGameStateStatus() > (int)EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_START)
        {
            if (myPlayerInfo.gamePlayer.LoadDone)	//내 게임준비 완료
            {
                gameProcess = LocalGameProcess.BeginCounting;

                //3초카운터 + 1초레디 + 0.5초동안 로딩씬 가리기용
                Invoke("ProcessLoadAllDone_Single", 9f);
            }
        }
    }

    public override void SkipCutScene()
    {
        // Acts only while the delayed call is pending; cancelling it first keeps it from running a
        // second time after the direct call.
        if (IsInvoking("ProcessLoadAllDone_Single"))
        {
            CancelInvoke("ProcessLoadAllDone_Single");
            ProcessLoadAllDone_Single();
        }
    }

    void ProcessLoadAllDone_Single()
    {
        AllLoadDone();

        // Shows the start value now, and EndBeginCount then steps it down once per second; a start
        // of N reaches 0 after N seconds and count then becomes -1.
        count = (int)_COUNT_.C_COUNT;
        BeginCount(count);
        Invoke("EndBeginCount", 1f);
    }

    protected override void EndBeginCount()
    {
        count--;

        BeginCount(count);

        if (count == 0)
            count = -1;	//처음이라는 표시
        else
            Invoke("EndBeginCount", 1f);
    }

    public override void SendLoadDone()
    {
        if (ESceneID.EScene_Game != ClientMain.GetSceneMgr().GetCurSceneID())
        {
            return;
        }

        base.SendLoadDone();

        // After the base call, the local player is also marked as loaded here.
        LoadDone(myPlayerInfo.uID);
    }


    protected override void SendGameResult()
    {
        if (ESceneID.EScene_Game != ClientMain.GetSceneMgr().GetCurSceneID())
        {
            return;
        }

        gameProcess = LocalGameProcess.ShowResult;

        //커리어 모드일경우 지나간 트리에대한 체킹!
        pSceneGame.GetPlayMng().ProcessFinishCareer();


        // The result is an array of one entry, for the local player only.
        GS_ST.CG_GameResult[] packet = new GS_ST.CG_GameResult[1];
        packet[0] = new GS_ST.CG_GameResult();
        packet[0].uiUID = (uint)myPlayerInfo.uID;
        packet[0].btRank = (byte)myPlayerInfo.finalRank;
        packet[0].iRecord = WinUtil.ConvertFloatToServerTime(myPlayerInfo.gamePlayer.GetCurRecord());

        // Career sends the career update before the result. Quick race sends nothing and hands the
        // entry to the quick race scene. Any other play mode only switches to ShowResult.
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
        {
            GS_ST.CG_UpdateCareer updateCareer = new GS_ST.CG_UpdateCareer();
            updateCareer.btCareerIndex = (byte)(DataMng.GetCareerMng().GetCurrentTreeIndex() - 1);	//서버에서는 인덱스가 0부터
            updateCareer.btMedalKind = (byte)pSceneGame.GetCareerPrize();
            NetMng.Send(packetType.CG_UPDATE_CAREER, updateCareer);
            NetMng.Send(packetType.CG_GAMERESULT, packet);
        }
        else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK || ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
        {
            NetMng.Send(packetType.CG_GAMERESULT, packet);
        }
        //싱클레이스 모드에서 계산하이어라키가 없으므로 
        else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
        {
            SceneQuickRace pSceneQuick = (SceneQuickRace)ClientMain.GetScene(ESceneID.EScene_QuickRace);
            pSceneQuick.SetGameResult(packet[0]);
        }
    }


    //////////////////////////////////////////////////////////////////////////
    //	Called by GamePlayer, PlayMng
    //////////////////////////////////////////////////////////////////////////

    ////GamePlayer 에서 호출하는 함수
    public override void PlayerGoalIn(int uid)
    {
        //프로레이스 일경우
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
            GoalIn(uid);
        else if (_MatchType_.MATCH_TIMEATTACK == PlayMng.GetMatchType())
            GoalIn(uid);
        else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER &&
            DataMng.GetCareerMng().GetCurCSD().GetClearType() == eClearType.ClearType_OneVSOneWin)
            GoalIn(uid);
       //Normal 모드면 골인 판정
        else if (_MatchType_.MATCH_INDIVIDUAL == PlayMng.GetMatchType())
        {
            // In an individual match each finisher is ranked here without a countdown, and a
            // result is sent only for the local player.
            curRank++;

            SetFinalRank(uid, curRank, WinUtil.ConvertFloatToServerTime(FindPlayerInfo(uid).gamePlayer.GetCurRecord()));

            if (uid == myPlayerInfo.uID)
                SendGameResult();
        }
    }


    //////////////////////////////////////////////////////////////////////////
    //	Process
    //////////////////////////////////////////////////////////////////////////

    protected override void GoalIn(int uid)
    {

        // curRank starts at -1, so the first finisher gets rank 0.
        curRank++;
        LocalPlayerInfo p = FindPlayerInfo(uid);
        SetFinalRank(uid, curRank, WinUtil.ConvertFloatToServerTime(p.gamePlayer.GetCurRecord()));

        //1등(꼴지) 결승선 골인 시점으로 부터 9초 후에 게임 결과 UI를 보여줌
        if (curRank == 0 && count < 0)
        {
            count = (int)_COUNT_.C_RESULT;

            FinishCount(count);
            Invoke("EndFinishCount", 1f);
        }

        //모든 플레이어가 결승선 통과했을 때 바로 게임결과 보여줌
        if (curRank == pSceneReady.GetRoomMemberMng().GetRoomMemberList().Length - 1)
        {
            count = (int)_COUNT_.C_FAIL;
            CancelInvoke("EndFinishCount");

            EndFinishCount();
        }
    }

    void EndFinishCount()
    {
        count--;		//남은시간

        FinishCount(count);

        // At 0, count goes back to -1 and the result is sent once.
        if (count == 0)
        {
            count = -1;
            SendGameResult();
        }
        else
            Invoke("EndFinishCount", 1f);
    }


    protected override void UpdatePlaying()
    {
        SceneGame pSceneGame = (SceneGame)ClientMain.GetScene(ESceneID.EScene_Game);
        if (pSceneGame.IsFinishedGame())
        {
            if (_GameMode_.MODE_KNOCKDOWN == PlayMng.GetGameMode() || _GameMode_.MODE_TIMELIMIT == PlayMng.GetGameMode())
            {
                // These modes have no goal-in ranking, so the final rank is copied from the car's
                // current rank.
                myPlayerInfo.finalRank = myPlayerInfo.gamePlayer.CurRank;
            }

            SendGameResult();
        }
    }

    public override NetworkConnectionError StartLocalServer(string NickName, string RoomName)
    {
        // No network server is started; this only prepares the slots and the state and reports
        // NoError.
        CreatePlayerSlot();

        curRank = -1;
        gameProcess = LocalGameProcess.Connecting;
        return NetworkConnectionError.NoError;
    }
}
