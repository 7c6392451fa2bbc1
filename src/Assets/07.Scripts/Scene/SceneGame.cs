/*
 * Runs one race session. Entering the scene resets the per-race flags, mutes audio, loads a base
 * level and caches the ready scene. Once loading completes, UpdateStageState moves through a chain
 * of phases, one step per frame: track load, player creation, play, retry choice, prize, reward.
 * It then moves to a follow-up scene chosen by play mode. Server packets go to the ready scene
 * first and are handled here only if it declines them. Outside callers such as SelectRetry,
 * SetNextStage and SetCareerNextStage set flags that the waiting phases poll.
 */
using UnityEngine;
using System.Collections;
using GS_ST;

public class SceneGame : SceneRoot
{

    /// <summary>
    /// Recreated on every transit-in and filled with players by CreatePlayMng during LOADING_END.
    /// It is updated each frame only while the status is PLAY.
    /// </summary>
    private PlayMng m_PlayMng;
    /// <summary>
    /// Current phase of the race state machine. OnLoadingComplete sets it to LOADING_START and a
    /// G2C_ENDGAME packet sets it to PLAY_END. UpdateStageState moves it through the other phases
    /// and returns it to NONE when finished.
    /// </summary>
    private EGAME_STAGE_STATUS m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
    /// <summary>
    /// Final results keyed by player UID, filled from G2C_FINALRESULT packets and read back by
    /// GetFinalResult.
    /// </summary>
    private ResMng m_ResultList;
    /// <summary>
    /// Individual prize data handed out by GetPresonalPrize.
    /// </summary>
    private GC_IndividualResult m_PersonalPrize = new GC_IndividualResult();
    /// <summary>
    /// Replaced wholesale by each G2C_TEAMRESULT packet and also passed on to PlayMng.
    /// </summary>
    private GC_TeamResult m_TeamPrize = new GC_TeamResult();
    /// <summary>
    /// Technical points gained during this race: grade-up rewards plus career-update points. It is
    /// reset to 0 on each transit-in.
    /// </summary>
    private int m_AddTechPointInThisTime = 0;

    /// <summary>
    /// GamePlayer objects built by CreatePlayMng. It is recreated on transit-in so players from an
    /// earlier race are not carried over.
    /// </summary>
    private System.Collections.ArrayList m_PlayerList;

    /// <summary>
    /// Scene that was active before this one, recorded on transit-in.
    /// </summary>
    private ESceneID m_PreviousScene = ESceneID.EScene_None;

    /// <summary>
    /// Set by SelectRetry. In career mode, when the last stage is not cleared, RETRY_CHOICE waits
    /// for it before leaving.
    /// </summary>
    private bool m_bSelectRetry;
    /// <summary>
    /// Set by SetNextStage. The PRIZE phase waits on it in every mode except multi network and
    /// quick race.
    /// </summary>
    private bool m_bNextResult;
    /// <summary>
    /// Set by SetCareerNextStage. The REWORD phase waits on it in pro race, and in career mode once
    /// the last stage is cleared.
    /// </summary>
    private bool m_bCareerNextResult;
    /// <summary>
    /// Raised by SetReStart after retiring, read by IsRestart and lowered again by ReStart.
    /// </summary>
    bool m_bReStart;
    /// <summary>
    /// When true, MoveNextScene skips posting a time-attack record. It is reset to false on each
    /// transit-in.
    /// </summary>
    private bool m_bTestGoalIn;

    /// <summary>
    /// Ready scene cached on transit-in. It gets first chance at every packet, is updated every
    /// frame, and supplies the local game and the room member list.
    /// </summary>
    private SceneReady m_pSceneReady;

    /// <summary>
    /// Listener volume saved before muting for the load. It is restored when the loading GUI
    /// finishes and again on transit-out.
    /// </summary>
    private float volume;
    public SceneGame(ESceneID eSceneID) : base(eSceneID)
    {
    }

    /// <summary>
    /// Only puts the state machine back to idle; all other per-race state is set in OnTransitIn.
    /// </summary>
    public override void OnInit()
    {
        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
    }
    
    /// <summary>
    /// The reset steps below run on every entry, so a reused scene object starts each race with
    /// cleared flags, an empty result map and an empty player list.
    /// </summary>
    public override void OnTransitIn(ESceneID PreviousScene)
    {
        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
        m_ResultList = new ResMng();
        m_PlayerList = new ArrayList();
        m_bSelectRetry = false;
        m_bNextResult = false;
        m_bCareerNextResult = false;
        m_AddTechPointInThisTime = 0;
        m_bReStart = false;
        m_bTestGoalIn = false;
        // Loads build index 7 non-additively. The track itself is added on top later, by
        // LoadLevelAdditive in LOADING_START.
        Application.LoadLevel(7);
        m_PlayMng = new PlayMng();
        // The cast throws InvalidCastException if the scene registered under EScene_Ready is not a
        // SceneReady.
        m_pSceneReady = (SceneReady)ClientMain.GetScene(ESceneID.EScene_Ready);


        // AI control is switched on only on the client that is room master; OnTransitOut switches
        // it off for everyone.
        if (m_pSceneReady.IsIamRoomMaster()) {
            AI_Mng.SetActive(true);
        }
        // The volume must be saved before zeroing it, otherwise the restore in LOADING_END_WAIT
        // would restore 0.
        volume = AudioListener.volume;
        AudioListener.volume = 0;
        m_PreviousScene = PreviousScene;
    }

    /// <summary>
    /// Starts the state machine. The network stays paused from here until LOADING_END calls
    /// NetMng.UnPause, after the players exist.
    /// </summary>
    public override void OnLoadingComplete()
    {
        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_START;
        NetMng.Pause();
    }

    /// <summary>
    /// Undoes the global changes made during the race: room flag, timers, lap-count override, AI
    /// state, client pause, audio volume and cursor visibility. It then saves user data.
    /// </summary>
    public override void OnTransitOut()
    {
        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
        RoomMng.m_bAskingCreate = false;
        WaitTime.Clear();
        DataMng.GetTrackList().ClearConstantMapLapCount();
        AI_Mng.SetActive(false);
        AI_Mng.SetStartRacing(false);
        AI_Mng.SetBoosterMode(AI_BOOSTER.AI_UNLIMITED_NONE);
        // Clears any pause left by SetTutorialStep if the scene is left mid-tutorial.
        ClientMain.UnPauseClient();
        ((SceneProRace)(ClientMain.GetScene(ESceneID.EScene_ProRace))).SetRefresh();
        // Restores the saved volume even if the scene is left before loading finished and unmuted
        // it.
        AudioListener.volume = volume;
        
        ClientMain.DebugMsg("-----------------------------------------------------------------------------------");
        // Restarts car sounds that a tutorial step may have paused.
        ResumeCarSound();
        SoundGUI.PlayBGM("TITLE", SoundGUI.PlayBGMType.LOOP);
        Screen.showCursor = true;
        EFLocalServer.m_LocalDataMng.SaveUserData();
    }

    /// <summary>
    /// PlayMng is updated before the state machine, so it runs only on frames that begin in PLAY.
    /// When a G2C_ENDGAME packet sets PLAY_END, the next frame no longer updates it.
    /// </summary>
    public override void OnUpdate()
    {
        if (m_eStageStatus == EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY && m_PlayMng != null)
        {
            m_PlayMng.Update();
        }
        UpdateStageState();
        m_pSceneReady.OnUpdate();
    }

    public override void OnRender()
    {
    }

    public override void OnDestroy()
    {
    }

    /// <summary>
    /// Returns true to the caller on a network disconnect and does nothing else here.
    /// </summary>
    public override bool OnDisconnectNetwork()
    {
        return true;
    }

    public override void OnGUI()
    {
    }

    /// <summary>
    /// Returns true when the packet was consumed, either by the ready scene or by one of the cases
    /// below. Returns false only for types neither handles, and that path skips the debug log.
    /// </summary>
    public override bool ReceiveProcess(byte btType, byte[] bData, EPacketOrder PacketOrder)
    {
        if (m_pSceneReady.ReceiveProcess(btType, bData, PacketOrder))
        {
            return true;
        }
        switch ((G2C_PROTOCOL)btType)
        {
            case G2C_PROTOCOL.G2C_FINALRESULT:
                // A null payload is still passed on as a default-constructed result, but it is not
                // added to m_ResultList.
                if(bData == null)
                {
                    m_PlayMng.ProcessFinalResult(new GC_FinalResult(), PacketOrder);
                }
                else if(PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI || (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE))
                {
                    GC_FinalResult FinalResult = (GC_FinalResult)NetMng.GetByteToStruct(new GC_FinalResult(), bData);
                    m_PlayMng.ProcessFinalResult(FinalResult, PacketOrder);
                    // Keyed by the sender's UID, so GetFinalResult returns one entry per player
                    // received.
                    m_ResultList.Add((uint)FinalResult.uiUID, FinalResult);
                    if (FinalResult.uiUID == DataMng.m_UserInfo.uiUID)
                    {
                        // The player's own row adds to the local totals, for example iBM 1000 plus
                        // iAddGP 150 gives 1150. iAddExp is added to iBP in the same way.
                        DataMng.m_UserInfo.iBM = DataMng.m_UserInfo.iBM + FinalResult.iAddGP;
                        DataMng.m_UserInfo.iBP = DataMng.m_UserInfo.iBP + FinalResult.iAddExp;
                    }
                }
                break;
            case G2C_PROTOCOL.G2C_TEAMRESULT:
                m_TeamPrize = (GC_TeamResult)NetMng.GetByteToStruct(new GC_TeamResult(), bData);
                m_PlayMng.ProcessTeamResult(m_TeamPrize);
                break;
            // Ends the PLAY phase. On the next update PLAY_END moves straight to
            // RETRY_CHOICE_START.
            case G2C_PROTOCOL.G2C_ENDGAME:
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END;
                break;
            // NPC-car and quest packets are consumed without action, so they still count as
            // handled and are logged.
            case G2C_PROTOCOL.G2C_CREATENPCCAR:
                break;

            case G2C_PROTOCOL.G2C_CREATEQUEST:
                break;
			case G2C_PROTOCOL.G2C_TECHNICAL_POINT: {
				GC_TechnicalPoint stPoint = (GC_TechnicalPoint)NetMng.GetByteToStruct(new GC_TechnicalPoint(), bData);
				// Overwrites the local technical point total with the server's value instead of
				// adding to it.
				DataMng.m_UserInfo.uiTechnicalPoint = stPoint.uiTechnicalPoint;
			}
			break;
            case G2C_PROTOCOL.G2C_CHATMSG:
            {
                // Parses the chat header and text, then looks up the sender in the room member
                // list by UID.
                GC_ChatMsg chatmsg = NetMng.GetByteToChatMsg(bData);
                string chatstring = NetMng.GetByteToChatString(bData);
                GC_RoomMemberList pInfo;
                if (m_pSceneReady.GetRoomMemberMng().GetMemberByUID((int)chatmsg.uiUID, out pInfo))
                {
                    string nick = NetMng.GetByteToString(pInfo.btNickname);
                }
            }
            break;
			case G2C_PROTOCOL.G2C_GRADE_UP: {

				GC_GradeUp stGradeInfo = (GC_GradeUp)NetMng.GetByteToStruct(new GC_GradeUp(), bData);
				// Applies the level-up locally, then compares the new level: exactly 11 or exactly
				// 26 shows a message, and any other level shows nothing.
				DataMng.m_UserInfo.SetLevelUp();
                if (DataMng.m_UserInfo.GetLevel() == 11)
                {
                    ClientMain.ShowMessage("PRORAC_OPEN_EF3");
                }
                else if (DataMng.m_UserInfo.GetLevel() == 26)
                {
                    ClientMain.ShowMessage("PRORAC_OPEN_EF1");
                }
				
				// Read after SetLevelUp, so it reflects the level state that call leaves. The
				// reward is added both to the user's total and to this race's counter.
				LevelUpRewordData data = DataMng.GetLevelUpReword().GetCurLevelUpData();
				DataMng.m_UserInfo.uiTechnicalPoint += (ushort)data.TechPoint;
				m_AddTechPointInThisTime += (int)data.TechPoint;
				break;
			}
			
			
			case G2C_PROTOCOL.G2C_RACECARINFO:
			{
                // In no-tune mode car info packets are consumed but ignored.
                if (PlayMng.GetGameMode() == _GameMode_.MODE_NOTUNE)
                    break;

				GC_RaceCarInfo stRaceCarInfo = (GC_RaceCarInfo)NetMng.GetByteToStruct(new GC_RaceCarInfo(), bData);
				m_PlayMng.SetRaceCarInfo(stRaceCarInfo);
				break;
			}
			case G2C_PROTOCOL.G2C_RACEAIINFO:
			{
                if (PlayMng.GetGameMode() == _GameMode_.MODE_NOTUNE)
                    break;
                
                // AI info is applied only for packet orders other than EPACKET_ALL and
                // EPACKET_END.
                if (PacketOrder == EPacketOrder.EPACKET_ALL || PacketOrder == EPacketOrder.EPACKET_END)
                    break;

				GC_RaceAiInfo stRaceAiInfo = (GC_RaceAiInfo)NetMng.GetByteToStruct(new GC_RaceAiInfo(), bData);
				m_PlayMng.SetRaceCarInfo(stRaceAiInfo);
				break;
			}
            case G2C_PROTOCOL.G2C_UPDATE_CAREER:
                GC_UpdateCareer stCareerResult = (GC_UpdateCareer)NetMng.GetByteToStruct(new GC_UpdateCareer(), bData);
                // Career points go only into this race's counter; the user total is not changed
                // here.
                m_AddTechPointInThisTime += stCareerResult.uiTechnicalPoint;
                DataMng.GetCareerMng().SetCareerResult(stCareerResult);
                break;
            default:
                return false;
        }
        // Every handled packet is logged except G2C_MOVE.
        if ((G2C_PROTOCOL)btType != G2C_PROTOCOL.G2C_MOVE)
        {
            NetMng.DebugMsg(string.Concat(new string[]
			{
				"Processed PacketType : ",
				((G2C_PROTOCOL)btType).ToString(),
				" ",
				PacketOrder.ToString()
			}));
        }

        return true;
    }

    /// <summary>
    /// True from SetReStart until ReStart is called.
    /// </summary>
    public bool IsRestart()
    {
        return m_bReStart;
    }

    public void ReStart()
    {
        m_bReStart = false;
    }

    public EGAME_STAGE_STATUS GetGameStateStatus()
    {
        return m_eStageStatus;
    }

    public int GetAddTechPointInThisTime()
    {
        return m_AddTechPointInThisTime;
    }

    /// <summary>
    /// Copies the stored results into a typed array in the map's enumeration order. Returns an
    /// empty array if no results were received.
    /// </summary>
    public GC_FinalResult[] GetFinalResult()
    {
        ArrayList arrResult = new ArrayList();

        System.Collections.Generic.Dictionary<uint, object>.ValueCollection valueColl = m_ResultList.GetValueCollection();
        foreach (GC_FinalResult result in valueColl)
        {
            arrResult.Add(result);
        }
        return (GC_FinalResult[])arrResult.ToArray(typeof(GC_FinalResult));
    }

    /// <summary>
    /// Returns null whenever the active scene is not the game scene, even though m_PlayMng may
    /// still exist.
    /// </summary>
    public PlayMng GetPlayMng()
    {
        if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
        {
            return null;
        }
        return m_PlayMng;
    }

    public GC_IndividualResult GetPresonalPrize()
    {
        return m_PersonalPrize;
    }

    public GC_TeamResult GetTeamPrize()
    {
        return m_TeamPrize;
    }

    public int GetPlayingPlayerCount()
    {
        return m_PlayMng.GetPlayingPlayerCount();
    }

    /// <summary>
    /// Returns null while the status compares below PLAY_END in enum order, so it depends on the
    /// later phases being declared after PLAY_END.
    /// </summary>
    public BackWardCarInfo[] GetOffsetValueToBackWordCar()
    {
        if (m_eStageStatus < EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END)
        {
            return null;
        }
        return m_PlayMng.GetOffsetValueToBackWordCar();
    }

    /// <summary>
    /// Sets the flag whether retry was pushed or not, so RETRY_CHOICE moves on either way. The
    /// button choice itself goes to the career manager.
    /// </summary>
    public void SelectRetry(bool bRetryPush)
    {
        m_bSelectRetry = true;
        DataMng.GetCareerMng().SetRetry(bRetryPush);
    }

    public void SetNextStage()
    {
        m_bNextResult = true;
    }

    public void SetCareerNextStage()
    {
        m_bCareerNextResult = true;
    }

    /// <summary>
    /// Removes the player from the local game first, then from PlayMng if one exists.
    /// </summary>
    public void ProcessOutMember(GC_RoomMemberOut OutMember)
    {

        m_pSceneReady.GetLocalGamePtr().RemovePlayerInfo((int)OutMember.uiUID);

        if (m_PlayMng != null)
        {
            m_PlayMng.ProcessOutMember(OutMember);
        }
    }

    /// <summary>
    /// Makes at most one transition per call, so each pass-through phase such as PLAY_START or
    /// PLAY_END lasts a single frame.
    /// </summary>
    private void UpdateStageState()
    {
        switch (m_eStageStatus)
        {
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_START:
                {
                    TrackInfo pTInfo = DataMng.GetTrackList().GetTrackInfo(DataMng.GetTrackList().GetCurrentTrackIndex());
                    // The track is loaded additively at build index track index plus 20; for
                    // example, track index 3 loads level 23.
                    Application.LoadLevelAdditive(DataMng.GetTrackList().GetCurrentTrackIndex() + 20);
                    m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING;
                    ClientMain.DebugMsg("ESTAGE_STATUS_LOADING_START : " + (DataMng.GetTrackList().GetCurrentTrackIndex() + 20) + "  " + pTInfo.LevelName);
                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING:
                // Waits until Unity reports that no level is still loading.
                if (!Application.isLoadingLevel)
                {
                    m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END;

                    ClientMain.DebugMsg("EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING : " + m_eStageStatus.ToString());
                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END:
                // Players must be created before the network is unpaused, so queued packets such
                // as car info reach a populated PlayMng.
                CreatePlayMng();
                SetTrackRenderSetting();
                NetMng.UnPause();
                NetMng.Send(63);
                // m_PlayerList was filled by CreatePlayMng just above, and the local game matches
                // its own players against that list.
                GamePlayer[] AllPlayerArray = (GamePlayer[])m_PlayerList.ToArray(typeof(GamePlayer));
                m_pSceneReady.GetLocalGamePtr().MatchLocalPlayer(AllPlayerArray);

                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END_WAIT;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_LOADING_END_WAIT:
                LoadingGUI loadingGui = (LoadingGUI)Util.FindComponent("LoadingGUI", typeof(LoadingGUI));
                // Polled each frame until the loading GUI reports it has finished.
                if (loadingGui.GetEndLoading())
                {
                    loadingGui.DestroyLoading();

                    // The camera fade-in runs only when no start cutscene was played.
                    if (!(Util.PlayCutScene("StartCutScene", true)))
                    {
                        CameraFade cameratonew = (CameraFade)Camera.main.gameObject.transform.GetComponent(typeof(CameraFade));
                        if (cameratonew != null)
                            cameratonew.FadeIn();
                    }
                    // Marks the local player as loaded and tells the local game before unmuting
                    // and entering play.
                    m_PlayMng.GetMySelfPlayer().LoadDone = true;
                    m_pSceneReady.GetLocalGamePtr().SendLoadDone();

                    AudioListener.volume = volume;

                    m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_START;

                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_START:
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY;
                break;
            // Stays here until a G2C_ENDGAME packet sets PLAY_END.
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY:
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PLAY_END:
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE_START;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE_START:
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE;
                // Only career mode draws the retry-or-continue choice.
                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
                {
                    PlayGUI playgui = (PlayGUI)Util.FindComponent("PlayGUI", typeof(PlayGUI));
                    playgui.SetDrawChoiceCareer();
                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE:
                // Career mode with the last stage not cleared waits for SelectRetry and then
                // leaves directly, skipping the prize and reward phases. All other cases wait 2
                // seconds on timer 10005.
                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER && !DataMng.GetCareerMng().IsLastStageClear())
                {
                    if (m_bSelectRetry)
                    {
                        MoveNextScene();
                        WriteGameRecord();
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
                    }
                }
                else
                {
                    if (WaitTime.WaitTimeForSecond(10005u, 2.0f))
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE_END;
                    }
                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_RETRY_CHOICE_END:
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_START;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_START:
                // Chooses the result screen by mode. Quick race and network single-type draw none,
                // but every mode hides the HUD.
                PlayGUI guiPtr = (PlayGUI)Util.FindComponent("PlayGUI", typeof(PlayGUI));

                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_NETWORK)
                {
                    if (PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI)
                    {
                        guiPtr.SetDrawResult();
                    }


                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK)
                {
                    guiPtr.SetDrawTimeAttackResult();
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
                {
                    guiPtr.SetDrawCareerResult();
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER && DataMng.GetCareerMng().IsLastStageClear() == true)
                {
                    guiPtr.SetDrawCareerResult();
                }
                guiPtr.DrawHUD(false);
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE:
                // Multi network advances after a 2-second wait on timer 10001 and quick race
                // advances at once. Every other mode, including network single-type, waits for
                // SetNextStage.
                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_NETWORK && PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI)
                {
                    if (WaitTime.WaitTimeForSecond(10001u, 2.0f))
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END;
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
                {
                    m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END;
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
                {
                    if (m_bNextResult)
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END;
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK)
                {
                    if (m_bNextResult)
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END;
                        ClientMain.DebugMsg(m_eStageStatus.ToString());
                    }
                }
                else
                {
                    if (m_bNextResult)
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END;
                        ClientMain.DebugMsg(m_eStageStatus.ToString());
                    }
                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_PRIZE_END:
                // Achievements are checked once per finished race, before the reward phase.
                DataMng.GetAchiveMng().CheckAchivement();
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_START;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_START:
                PlayGUI temp = (PlayGUI)Util.FindComponent("PlayGUI", typeof(PlayGUI));
                // Only multi network, pro race and career modes draw a bonus screen.
                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_NETWORK)
                {
                    if (PlayMng.GetGameType() == _GameType_.GAMETYPE_MULTI)
                    {
                        temp.SetDrawBounsResult();
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
                {
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK)
                {
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
                {
                    temp.SetDrawBounsCareerResult();
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
                {
                    temp.SetDrawBounsCareerResult();
                }
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD;
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD:
                // Pro race, and career with the last stage cleared, wait for SetCareerNextStage.
                // Every other mode waits 2 seconds on timer 10004.
                if (ClientMain.PLAYMODE == _PlayMode_.PLAY_PRORACE)
                {
                    if (m_bCareerNextResult)
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END;
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE)
                {
                    if (WaitTime.WaitTimeForSecond(10004u, 2.0f))
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END;
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK)
                {
                    if (WaitTime.WaitTimeForSecond(10004u, 2.0f))
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END;
                    }
                }
                else if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER && DataMng.GetCareerMng().IsLastStageClear() == true)
                {
                    if (m_bCareerNextResult)
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END;
                    }
                }
                else
                {
                    if (WaitTime.WaitTimeForSecond(10004u, 2.0f))
                    {
                        m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END;
                    }

                }
                break;
            case EGAME_STAGE_STATUS.ESTAGE_STATUS_REWORD_END:
                ClientMain.DebugMsg(m_eStageStatus.ToString());
                // The scene change is requested before the game record is written, and the status
                // then goes back to idle so this runs once.
                MoveNextScene();
                WriteGameRecord();
                m_eStageStatus = EGAME_STAGE_STATUS.ESTAGE_STATUS_NONE;
                break;
        }
    }
    /// <summary>
    /// Picks the destination scene by play mode; quick race goes through PushTransitScene instead.
    /// Every path then ends the local game, including modes with no case.
    /// </summary>
    private void MoveNextScene()
    {
        switch (ClientMain.PLAYMODE)
        {
            case _PlayMode_.PLAY_NETWORK:
                MoveSceneMng.MoveScene(ESceneID.EScene_Ready);
                break;
            case _PlayMode_.PLAY_CAREER:
                MoveSceneMng.MoveScene(ESceneID.EScene_Career);
                break;
            case _PlayMode_.PLAY_PRORACE:
                MoveSceneMng.MoveScene(ESceneID.EScene_ProRace);
                break;
            case _PlayMode_.PLAY_QUICKRACE:
                ClientMain.PushTransitScene(ESceneID.EScene_QuickRace);
                break;
            case _PlayMode_.PLAY_TIMEATTACK:
                // A finished time-attack run is posted before leaving, unless m_bTestGoalIn is
                // set.
                if(!m_bTestGoalIn)
                    PostTimeAttackRecord();
                MoveSceneMng.MoveScene(ESceneID.EScene_TimeAttack);
                break;
        }
        m_pSceneReady.GetLocalGamePtr().EndGame();
    }

    /// <summary>
    /// Adds one to the play counter for network, career and time-attack modes. Pro race instead
    /// saves the local player's rank through the pro race scene, and quick race records nothing.
    /// The record is written in all cases.
    /// </summary>
    private void WriteGameRecord()
    {
        switch (ClientMain.PLAYMODE)
        {
            case _PlayMode_.PLAY_NETWORK:
                DataMng.m_GameRecord.m_RecordData.PlayMultiPlayCount++;
                break;
            case _PlayMode_.PLAY_CAREER:
                DataMng.m_GameRecord.m_RecordData.PlayCareerCount++;
                break;
            case _PlayMode_.PLAY_TIMEATTACK:
                DataMng.m_GameRecord.m_RecordData.PlayTimeAttackCount++;
                break;
            case _PlayMode_.PLAY_PRORACE:
                int nResult = GetPlayMng().GetMySelfPlayer().CurRank;
                SceneProRace PlayerCountPrt = (SceneProRace)ClientMain.GetScene(ESceneID.EScene_ProRace);
                PlayerCountPrt.SaveProRaceData(nResult);
                break;
        }
        DataMng.m_GameRecord.WriteGameRecord();
    }
    /// <summary>
    /// Builds one GamePlayer per room member from the ready scene's list, then passes the whole set
    /// to PlayMng.InitPlayerMng. It appends to m_PlayerList, which stays empty between transit-in
    /// and this call.
    /// </summary>
    public void CreatePlayMng()
    {
        SceneReady pSceneRedy = (SceneReady)ClientMain.GetScene(ESceneID.EScene_Ready);
        GC_RoomMemberList[] pMemberInfo = pSceneRedy.GetRoomMemberMng().GetRoomMemberList();

        if (pMemberInfo == null)
        {
            ClientMain.DebugMsg("pMemberInfo is NULL ");
        }

        ClientMain.DebugMsg("CreatePlayMng : " + pMemberInfo.Length);
        
        

        foreach (GC_RoomMemberList info in pMemberInfo)
        {
            GamePlayer pInfo = new GamePlayer();
            pInfo.m_SlotIndex = info.btSlotIndex;
            pInfo.m_PlayerUID = (uint)info.iUID;
            pInfo.m_CarIndex = info.stInfo.uiCarItem;
            // Member colours come through Util.AddAlphaToColor before being stored.
            pInfo.m_CarColor = Util.AddAlphaToColor(info.stInfo.iColor);
            pInfo.m_TuneColor = Util.AddAlphaToColor(info.stInfo.iTuneColor);
            pInfo.m_DecalIndex = info.stInfo.uiDecal;
            pInfo.m_PartInfo = Util.GetPartInfo(info.stInfo);
            pInfo.m_STicker = Util.GetStickerInfo(info.stInfo);

            Debug.Log("Parts");
            for (int i = 0; i < pInfo.m_PartInfo.Length; i++)
            {
                Debug.Log(pInfo.m_PartInfo[i]);
            }

            // The local player is identified by slot index, not by UID.
            if (pSceneRedy.GetMySelfSlot() == info.btSlotIndex)
            {
                pInfo.m_bMySelfPlayer = true;
            }
            else
            {
                pInfo.m_bMySelfPlayer = false;
            }

            // In team and coop matches, team 0 becomes red and any other value becomes blue; every
            // other match type gets TEAM_NONE.
            if (PlayMng.GetMatchType() == _MatchType_.MATCH_TEAM)
            {
                if (info.btTeam == 0)
                {
                    pInfo.m_eTeam = _TEAM_.TEAM_RED;
                }
                else
                {
                    pInfo.m_eTeam = _TEAM_.TEAM_BLUE;
                }
            }
            else if (PlayMng.GetMatchType() == _MatchType_.MATCH_COOP)
            {
                if (info.btTeam == 0)
                {
                    pInfo.m_eTeam = _TEAM_.TEAM_RED;
                }
                else
                {
                    pInfo.m_eTeam = _TEAM_.TEAM_BLUE;
                }
            }
            else
            {
                pInfo.m_eTeam = _TEAM_.TEAM_NONE;
            }

            pInfo.m_eUserState = USER_STATE.STATE_PLAY;
            pInfo.m_strNickName = NetMng.GetByteToString(info.btNickname);
            // Only the exact value 1 marks an AI player.
            if(info.btAi == 1)
            {
                pInfo.m_bAIPlayer = true;
            }
            else
            {
                pInfo.m_bAIPlayer = false;
            }
            m_PlayerList.Add(pInfo);

            ClientMain.DebugMsg("Player.SlotIndex : " + pInfo.m_SlotIndex + " IsMySlot : " + pInfo.m_bMySelfPlayer + " CarIndex : " + pInfo.m_CarIndex +
                                " UID : " + pInfo.m_PlayerUID);
        }
        m_PlayMng.InitPlayerMng((GamePlayer[])m_PlayerList.ToArray(typeof(GamePlayer)));
        ClientMain.DebugMsg("CreatePlayMng Success!!!!! ");
        
    }
    private void ChangeGameUI()
    {
    }

    /// <summary>
    /// Converts the track's 0-255 colour components to Unity's 0-1 range, for example 128 becomes
    /// about 0.502. Fog stays off whatever density the track gives.
    /// </summary>
    private void SetTrackRenderSetting()
    {
        TrackInfo cTrackInfo = DataMng.GetTrackList().GetCurrentTrackInfo();
        RenderSettings.ambientLight = new Color(cTrackInfo.AmbientLight[0] / 255.0f, cTrackInfo.AmbientLight[1] / 255.0f,
                                                cTrackInfo.AmbientLight[2] / 255.0f, cTrackInfo.AmbientLight[3] / 255.0f);
        RenderSettings.fogColor = new Color(cTrackInfo.FogColor[0] / 255.0f, cTrackInfo.FogColor[1] / 255.0f,
                                            cTrackInfo.FogColor[2] / 255.0f, cTrackInfo.FogColor[3] / 255.0f);
        RenderSettings.fog = false;
        RenderSettings.fogDensity = cTrackInfo.FogDensity;
        RenderSettings.flareStrength = cTrackInfo.FlareStrength;
        RenderSettings.haloStrength = cTrackInfo.HaloStrength;
        // Loads the material from a Resources SkyBox folder; a missing asset leaves the skybox
        // null and logs a warning.
        RenderSettings.skybox = Resources.Load("SkyBox/" + cTrackInfo.SkyBoxMtrl) as Material;
        if (RenderSettings.skybox == null)
        {
            ClientMain.WarningMsg("SkyBox/" + cTrackInfo.SkyBoxMtrl + "Reading Fail");
        }
    }
    /// <summary>
    /// Forwards the goal event to the ready scene's local game.
    /// </summary>
    public void PlayerGoalIn(int uid)
    {
        m_pSceneReady.GetLocalGamePtr().PlayerGoalIn(uid);
    }

    public void PlayerPickUpItem(int uid, int itemtype)
    {
        m_pSceneReady.GetLocalGamePtr().PlayerPickUpItem(uid, itemtype);
    }

    /// <summary>
    /// Also stops the play GUI each time the race reports finished, so callers should expect that
    /// side effect.
    /// </summary>
    public bool IsFinishedGame()
    {
        if (m_PlayMng.IsFinishedGame())
        {
            PlayGUI guiPtr = (PlayGUI)Util.FindComponent("PlayGUI", typeof(PlayGUI));
            guiPtr.SetGameStop();
            return true;
        }
        else
        {
            return false;
        }
    }

    public eCareerPrizeType GetCareerPrize()
    {
        return m_PlayMng.GetCareerPrize();
    }

    /// <summary>
    /// Only steps 5 and 8 act on the race. Every step then shows its GUI and pauses the client and
    /// all car sounds until ContinueTutorial.
    /// </summary>
    public void SetTutorialStep(TutorialStep eStep)
    {

        switch (eStep)
        {
            case TutorialStep.TutorialStep_1:
                {
                    break;
                }
            case TutorialStep.TutorialStep_2:
                {
                    break;
                }
            case TutorialStep.TutorialStep_3:
                {
                    break;
                }
            case TutorialStep.TutorialStep_4:
                {
                    break;
                }
            case TutorialStep.TutorialStep_5:
                ItemManager cItemManager = (ItemManager)Util.FindComponent("ItemManager", typeof(ItemManager));
                if (cItemManager != null)
                {
                    cItemManager.SetActiveTutorialCube(true);
                }
                break;
            case TutorialStep.TutorialStep_6:
                {
                    break;
                }
            case TutorialStep.TutorialStep_7:
                {
                    break;
                }
            case TutorialStep.TutorialStep_8:
                if(m_PlayMng.GetMySelfPlayer().GetCarPtr() != null)
                {
                    // Step 8 adds 100 to the local car's hyper booster gauge, if the car exists.
                    m_PlayMng.GetMySelfPlayer().GetCarPtr().AddHyperBoosterGage(100.0f);
                }
                
                break;
        }

        PlayGUI guiPtr = (PlayGUI)Util.FindComponent("PlayGUI", typeof(PlayGUI));
        guiPtr.SetTutorialStepGUI(eStep);

        ClientMain.PauseClient();
        PauseCarSound();
        ClientMain.DebugMsg(eStep.ToString());

    }

    /// <summary>
    /// Undoes the pause set by SetTutorialStep.
    /// </summary>
    public void ContinueTutorial()
    {
        ClientMain.UnPauseClient();
        ResumeCarSound();
    }

    /// <summary>
    /// Players without a car object are skipped.
    /// </summary>
    public void PauseCarSound()
    {
        foreach (GamePlayer player in m_PlayMng.GetPlayerList())
        {
            if (player.GetCarPtr() != null)
            {
                player.GetCarPtr().PauseCarSound();
            }
        }
    }

    public void ResumeCarSound()
    {
        foreach (GamePlayer player in m_PlayMng.GetPlayerList())
        {
            if (player.GetCarPtr() != null)
            {
                player.GetCarPtr().PlayCarSound();
            }
        }
    }

    /// <summary>
    /// Skipping is allowed only in quick race, time attack or single game type; otherwise the call
    /// does nothing.
    /// </summary>
    public void SkipCutScene()
    {
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_QUICKRACE || ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK
            || PlayMng.GetGameType() == _GameType_.GAMETYPE_SINGLE)
        {
            m_pSceneReady.GetLocalGamePtr().SkipCutScene();
        }
    }

    /// <summary>
    /// Career mode records the stage as failed before leaving. No game record is written on this
    /// path.
    /// </summary>
    public void SetRetire()
    {
        if(ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER)
            DataMng.GetCareerMng().LastStageFail();

        MoveNextScene();
        m_pSceneReady.ClearLocalGame();
    }
    /// <summary>
    /// Leaves like a retire, then raises the flag that IsRestart reports.
    /// </summary>
    public void SetReStart()
    {
        SetRetire();
        m_bReStart = true;
    }
    /// <summary>
    /// Posts only when the local player reached the goal. The final record is scaled by 100 and
    /// truncated, so 83.456 becomes 8345.
    /// </summary>
    private void PostTimeAttackRecord()
    {
        if (ClientMain.PLAYMODE == _PlayMode_.PLAY_TIMEATTACK && GetPlayMng().GetMySelfPlayer().IsGoal_IN())
        {
            SceneTimeAttack scenePtr = (SceneTimeAttack)ClientMain.GetScene(ESceneID.EScene_TimeAttack);
            scenePtr.PostTimeAttackRecord((int)(m_PlayMng.GetMySelfPlayer().GetFinalRecord() * 100.0f));
        }
    }

    /// <summary>
    /// Returns 0 when there is no PlayMng.
    /// </summary>
    public float GetKnockDownRemainTime()
    {
        if(m_PlayMng != null)
        {
            return m_PlayMng.GetKnockdownRemainTime();
        }
        
        return 0.0f;
    }

}
