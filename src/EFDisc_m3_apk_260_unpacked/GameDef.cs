// Game server definitions the local server answers with (EFServerPacketProc)

public class GameMng
{
    // CG_CreateRoom.btMatchType
    public enum EMatchType
    {
        MATCH,
    }

    // GC_CreateRoom_OK.btTeam
    public enum ETeamType
    {
        TEAM_NONE,
        TEAM_RED,
    }
}

public class GameDef
{
    // GC_RoomAllReady.btState : 0 is read as "not all ready" (SceneReady)
    public enum GS_LobbyState
    {
        LOBBY_READY = 1,
    }
}
