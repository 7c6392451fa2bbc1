/*
 * Holds the shared state of a local match: a phase value, an array of per-player slots, a
 * countdown value and the rank reached so far. Update calls the overridable hooks only in the
 * Connecting, Loading and PlayGame phases. All other phase changes happen inside BeginCount,
 * AllLoadDone, FinishCount or a subclass. Most protected steps fill a GS_ST struct and pass it to
 * the game scene's play manager through one of its Process methods. CreatePlayerSlot must fill
 * playerSlot before FindPlayerInfo, SendGameResult or any other uid-based step runs.
 */
using UnityEngine;

public class LocalGame : MonoBehaviour {

	//게임 시작 시간.
	protected const int MAX_START_COUNT = 4;

	//골인 전까지 다른 사람 기다리는 시간.
	protected const float ALL_LOAD_DONE_DELAY = 9.0f;


    public enum LocalGameProcess
    {
        Disconnected = 0,
        Connecting = 1,
        Loading = 2,
        EndLoad = 3,
        BeginCounting = 4,
        PlayGame = 5,
        FinishCounting = 6,
        ShowResult = 7,
        EndGame = 8
    }
    protected LocalGameProcess gameProcess = LocalGameProcess.Disconnected;

    public LocalGameProcess GameProcess { get { return gameProcess; } }

	protected SceneReady pSceneReady;
	protected SceneGame pSceneGame;

    protected LocalPlayerInfo myPlayerInfo;
    protected LocalPlayerInfo[] playerSlot;

    /// <summary>
    /// Seconds left in the current begin or finish countdown; -1 means none is running, which
    /// LocalMatchGame.GoalIn checks before it starts the finish countdown.
    /// </summary>
    protected int count = -1;

    /// <summary>
    /// Zero-based rank of the latest finisher; it starts at -1 so that the first increment yields
    /// rank 0.
    /// </summary>
    protected int curRank = -1;

    public LocalPlayerInfo[] PlayerSlot { get { return playerSlot; } }

	protected bool m_bChangeMaster = false;

	/// <summary>
	/// Both scenes are looked up once, so later steps can reach the ready scene's room members and
	/// the game scene's play manager directly.
	/// </summary>
	protected virtual void Awake() {
		pSceneReady = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
		pSceneGame = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
    }

    public virtual void Destroy()
    {
        DestroyImmediate(this);
    }

	public virtual void MatchLocalPlayer(GamePlayer[] Player)
    {
    }

    void Update()
    {
        switch (gameProcess)
        {
            case LocalGameProcess.Connecting:
                UpdateConnecting();
                break;
            case LocalGameProcess.Loading:
                UpdateLoading();
                break;

            case LocalGameProcess.PlayGame:
                UpdatePlaying();
                break;
        }
    }
    protected virtual void UpdateConnecting() { }

    protected virtual void UpdateLoading() { }

    protected virtual void UpdatePlaying() { }

    protected virtual void EndBeginCount() { }

    public virtual NetworkConnectionError StartLocalServer(string NickName, string RoomName) { return NetworkConnectionError.NoError; }

    public virtual void ConnectToLocalServer() { }
    public virtual void ConnectToLocalServerIP(string ip) { }
    public virtual void ConnectToLocalServerIPS(string[] ip, int nPort) { }
    public virtual void ConnectToLocalServerGUID(string GuID) { }
    public virtual void ConnectToLocalServerHostData(HostData pHostData) { }

    public virtual void SkipCutScene() { }

    public virtual string GetServerGUID() { return string.Empty; }
    public virtual HostData GetServerHostData() { return null; }

    public virtual void SendLoadDone() { }

    protected virtual void GoalIn(int uid)
    {

    }

    public virtual void PlayerGoalIn(int uid)
    {
    }

    public virtual void PlayerPickUpItem(int uid, int itemtype)
    {

    }
	
	public virtual	void EndGame(){}
	
	protected	virtual bool IsClient()		{		return false;	}
	protected	virtual bool IsServer()		{		return false;	}

	public virtual void SendFinalResult(GS_ST.CG_GameResult[] arrGameResult)
	{

	}

	public virtual void MasterChange()
	{
	}


    protected virtual void CreatePlayerSlot() { }

    /// <summary>
    /// Scans the slots in order, skipping empty entries, and returns the first slot whose uID
    /// matches, or null when none does.
    /// </summary>
    protected LocalPlayerInfo FindPlayerInfo(int uid)
    {
        foreach (LocalPlayerInfo info in playerSlot)
        {
			if (info==null)
			{
				continue;
			}
			if (info.uID == uid)
            {
                return info;
            }
        }

        return null;
    }


    /// <summary>
    /// Resets the slot in place instead of removing it, so the array keeps its length and the other
    /// players keep their indexes; an unknown uid does nothing.
    /// </summary>
    public void RemovePlayerInfo(int uid)
    {
        LocalPlayerInfo info = FindPlayerInfo(uid);
        if (info != null)
        {
			info.Reset();
        }
    }

    /// <summary>
    /// Builds one entry per slot, so entry i matches slot i. Empty slots, slots with a negative uID
    /// and slots without a game player keep a freshly constructed entry. Ranks are cast to byte and
    /// records go through WinUtil.ConvertFloatToServerTime before the whole array is sent as
    /// CS_GAMERESULT.
    /// </summary>
    protected virtual void SendGameResult()
    {
        GS_ST.CG_GameResult[] GameResult = new GS_ST.CG_GameResult[playerSlot.Length];
        for ( int i = 0; i < GameResult.Length; i++ )
        {
            GameResult[i] = new GS_ST.CG_GameResult();
        }

        for (int i = 0; i < playerSlot.Length; i++)
        {
            LocalPlayerInfo info = playerSlot[i];
			if (info == null)
			{
				continue;
			}

			if (info.uID < 0)
			{
				continue;
			}

			if (info.gamePlayer == null)
			{
				continue;
			}

            GameResult[ i ].uiUID = (uint)info.uID;
            GameResult[ i ].btRank = (byte)info.finalRank;

			GameResult[ i ].iRecord = WinUtil.ConvertFloatToServerTime( info.gamePlayer.GetCurRecord() );
        }

        NetMng.Send((byte)(byte)GS_ST.GCS_PACKET_ID.CS_GAMERESULT, (System.Object[])GameResult);
    }

    /// <summary>
    /// Ignored outside the game scene. A positive count enters BeginCounting and zero or less
    /// enters PlayGame, so the sequence 4, 3, 2, 1, 0 ends with play starting. Only a client copies
    /// the value into the field, because LocalMatchGame's server sets and decrements count itself.
    /// </summary>
    protected void BeginCount(int count)
    {
		if(ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
			return ;
				
        if (count > 0)
        {
            gameProcess = LocalGameProcess.BeginCounting;
        }
        else
        {
            gameProcess = LocalGameProcess.PlayGame;
        }

        if (IsClient())
        {
            this.count = count;
        }
        GS_ST.GC_StartCount start = new GS_ST.GC_StartCount();
		start.btStartCount = (byte)count;

        pSceneGame.GetPlayMng().ProcessStratCount(start);
    }

    /// <summary>
    /// Ignored outside the game scene; the phase is set to EndLoad before the play manager is told.
    /// </summary>
    protected void AllLoadDone()
    {
		if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
			return;
		
        gameProcess = LocalGameProcess.EndLoad;

        pSceneGame.GetPlayMng().ProcessLoadAllDone();
    }

    /// <summary>
    /// Has no scene check, unlike the other steps, because this is the call that moves to the game
    /// scene.
    /// </summary>
    public void StartLoad()
    {
        gameProcess = LocalGameProcess.Loading;
        MoveSceneMng.MoveScene(ESceneID.EScene_Game);
    }
    /// <summary>
    /// Reports one player's finished load to the play manager; calls made before the game scene is
    /// current are dropped.
    /// </summary>
    protected void LoadDone(int uid)
    {
		if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
			return;

        GS_ST.GC_LoadDone info = new GS_ST.GC_LoadDone();
        info.uiUID = (uint)uid;
        pSceneGame.GetPlayMng().ProcessLoadDone(info);
    }

    /// <summary>
    /// Only BlackCube and TakeCube are counted per player; other item types and unknown uids change
    /// nothing.
    /// </summary>
    protected void PickUpItem(int uid, int itemtype)
    {
        LocalPlayerInfo info = FindPlayerInfo(uid);
        if (info != null)
        {
            ItemType type = (ItemType)itemtype;
            switch (type)
            {
                case ItemType.BlackCube:
                    info.numBlackCube++;
                    break;
                case ItemType.TakeCube:
                    info.numTakeCube++;
                    break;
            }
        }
    }

    /// <summary>
    /// Counterpart of BeginCount for the end of a race: a positive count enters FinishCounting and
    /// zero or less moves to ShowResult. There is no scene check here.
    /// </summary>
    protected virtual void FinishCount(int count)
    {
        if (count > 0)
        {
            gameProcess = LocalGameProcess.FinishCounting;
        }
        else
        {
            gameProcess = LocalGameProcess.ShowResult;
        }

        if (IsClient())
        {
            this.count = count;
        }
        GS_ST.GC_FinishCount finish = new GS_ST.GC_FinishCount();
        finish.btFinishCount = (byte)count;

        pSceneGame.GetPlayMng().ProcessFinishCount(finish);
    }

    /// <summary>
    /// The rank is stored only when the uid has a slot, but the play manager is told even when it
    /// has none. A client raises curRank to the highest rank it has seen, so ranks that arrive out
    /// of order cannot lower it.
    /// </summary>
    protected virtual void SetFinalRank(int uid, int rank, int record)
    {
		if (ClientMain.GetSceneMgr().GetCurSceneID() != ESceneID.EScene_Game)
			return;
		
		LocalPlayerInfo info = FindPlayerInfo(uid);
        if (info != null)
        {
            info.finalRank = rank;
        }
        if (IsClient())
        {
            if (curRank < rank)
                curRank = rank;
        }
        GS_ST.GC_FinalRank result = new GS_ST.GC_FinalRank();
        result.uiUID = (uint)uid;
        result.btFinalRank = (byte)rank;
        result.iMyRec = record;

        pSceneGame.GetPlayMng().ProcessFinalRank(result);
    }
}
