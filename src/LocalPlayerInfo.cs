/*
 * Holds one player slot's identity, network view, cube counts, linked game player, final rank and
 * connection flag; -1 marks an unset uID or rank.
 */
using UnityEngine;

public class LocalPlayerInfo
{
    public int uID = -1;
    public string playerID = string.Empty;
    public NetworkViewID viewID = NetworkViewID.unassigned;
    public int numTakeCube = 0;
    public int numBlackCube = 0;
    public GamePlayer gamePlayer = null;
    public int finalRank = -1;
    public bool bConnected = false;

    /// <summary>
    /// Clears per-race values but keeps uID, playerID and viewID, unlike Reset, which clears those
    /// too.
    /// </summary>
    public void Init()
    {
        gamePlayer = null;
        finalRank = -1;
        numTakeCube = 0;
        numBlackCube = 0;
        bConnected = false;
    }

    public void Reset()
    {
        gamePlayer = null;
        uID = -1;
        finalRank = -1;
        numTakeCube = 0;
        numBlackCube = 0;
        playerID = string.Empty;
        bConnected = false;
        viewID = NetworkViewID.unassigned;
    }
}
