/*
 * Adjusts one AI slot's difficulty during a race. When level action is active and the play mode is
 * not GAME_MODE, Update runs about once per REFRESH_TIME seconds. It compares this slot's player
 * Score with that of the first non-AI player in the scene's player list. If the AI leads by more
 * than 0.03, all four level values drop by m_LevelKey; if it trails by more than 0.001, they rise;
 * in between, nothing changes. After each step, torque and steer indices into the two tables are
 * clamped to 1..6 and booster levels to 2..7, while SetAILevel writes every value directly.
 */
using System.Timers;
using System;

using UnityEngine;

public class AI_LevelAction
{
    private const int MIN_LEVEL = 1;
    /// <summary>
    /// These bound the torque and steer indices, so level changes only reach table entries 1 to 6.
    /// </summary>
    private const int MAX_LEVEL = 6;

    private int m_SlotIndex = 0;
    private bool m_LevelActive = false;
    private int m_LevelAction = 0;

    //TORQUE SETTING
    private float[] m_TorqueLevel = { 1.0f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.8f, 1.9f };
    /// <summary>
    /// Steer multipliers indexed by m_SteerIndex; like the torque table it holds ten entries, with
    /// 1.0 at index 0.
    /// </summary>
    private float[] m_SteerLevel = { 1.0f, 1.5f, 2.0f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f, 5.0f, 5.5f };

    private int m_TorqueIndex = 3;
    private int m_SteerIndex = 3;
    private int m_HyperBoosterLevel = 3;
    private int m_NormalBoosterLevel = 4;
    /// <summary>
    /// Despite the constant-style name, SetAILevel overwrites it and GetMAX_OFFSET_LENGTH reads it
    /// back.
    /// </summary>
    private float MAX_OFFSET_LENGTH = 15.0f;
    /// <summary>
    /// Step applied to every level value in each adjustment.
    /// </summary>
    private int m_LevelKey = 1;

    /// <summary>
    /// Seconds between level adjustments, enforced through WaitTime.
    /// </summary>
    private float REFRESH_TIME = 1.0f; 
    
    public AI_LevelAction(int SlotIndex)
    {
        m_SlotIndex = SlotIndex;
    }

    public void SetAILevel(int ToqueLevel, int SteerLevel, int HBLevel, int NBLevel, float MaxLoadLength)
    {
        m_TorqueIndex = ToqueLevel;
        m_SteerIndex = SteerLevel;
        m_HyperBoosterLevel = HBLevel;
        m_NormalBoosterLevel = NBLevel;
        MAX_OFFSET_LENGTH = MaxLoadLength;
    }

    public float GetToraueValue()
    {
        // Returns the table entry; for example, the default index 3 gives 1.3.
        return m_TorqueLevel[m_TorqueIndex];
    }

    public float GetSteerValue()
    {
        return m_SteerLevel[m_SteerIndex];
    }

    public int GetHBLevel()
    {
        return m_HyperBoosterLevel;
    }

    public int GetNBLevel()
    {
        return m_NormalBoosterLevel;
    }

    public float GetMAX_OFFSET_LENGTH()
    {
        return MAX_OFFSET_LENGTH;
    }

    public void SetLevelActive(bool bLevelActive)
    {
        m_LevelActive = bLevelActive;
    }
    public bool GetLevelActive()
    {
        return m_LevelActive;
    }

    public void Update()
    {
        // IF TEST EXCEPT
        if ((int)ClientMain.PLAYMODE == (int)PLAY_MODE.GAME_MODE)
            return;

        if (!m_LevelActive)
            return;

        // The key 54001 plus slot gives each slot its own timer.
        if (WaitTime.WaitTimeForSecond((uint)(54001 + m_SlotIndex), REFRESH_TIME))
        {
            UpdateLevelAction();
        }
    }

    private void UpdateLevelAction()
    {
        SceneGame pSceneGame = ClientMain.GetSceneMgr().GetCurrentScene() as SceneGame;
        GamePlayer[] pListPlayer = pSceneGame.GetPlayMng().GetPlayerList();

        // With one player or none there is nobody to compare against.
        if (pListPlayer.Length <= 1)
        {
            return;
        }

        // FIND SELF PLAYER
        GamePlayer SelfPlayer = Find_SelfPlayer(pListPlayer);
        // FIND FOREMOST USER PLAYER
        GamePlayer FastestUserPlayer = Find_FastestUserPlayer(pListPlayer);
        GamePlayer TargetPlayer = FastestUserPlayer;    

        // Example: an AI score of 0.50 against 0.45 gives 0.05, above 0.03, so levels drop.
        // Reversed, 0.45 against 0.50 gives -0.05, below -0.001, so levels rise.
        float DiffDistance = GetPlayerDiffDistance(SelfPlayer, TargetPlayer);
        // IF IN FRONT DEC ADJUST
        if( DiffDistance > 0.03f )
        {
            DecreaseLevel();
        } 
        else if (DiffDistance < -0.001f)  // IF IN REAR INC ADJUST
        {
            IncreaseLevel();
        }               
    }
    
    /// <summary>
    /// Linear search by slot index. If no player matches, it logs a warning and returns null, which
    /// GetPlayerDiffDistance turns into a zero difference, meaning no change.
    /// </summary>
    private GamePlayer Find_SelfPlayer(GamePlayer[] PlayerList)
    {
        foreach (GamePlayer TempPlayer in PlayerList)
        {
            if (TempPlayer.m_SlotIndex == m_SlotIndex)
            {
                return TempPlayer;
            }
        }

        ClientMain.WarningMsg("Find_SelfPlayer--->PLAYER FIND FAILED");
        return null;
    }

    /// <summary>
    /// Returns the first non-AI player in array order rather than comparing positions; if every
    /// player is AI, it logs a warning and returns null.
    /// </summary>
    private GamePlayer Find_FastestUserPlayer(GamePlayer[] PlayerList)
    {
        foreach (GamePlayer TempPlayer in PlayerList)
        {
            if (!TempPlayer.m_bAIPlayer)
            {
                return TempPlayer;
            }
        }

        ClientMain.WarningMsg("Find_FastestUserPlayer--->PLAYER FIND FAILED");
        return null;
    }

    /// <summary>
    /// Same search as Find_FastestUserPlayer, but it keeps the last non-AI player in array order.
    /// </summary>
    private GamePlayer Find_LatestUserPlayer(GamePlayer[] PlayerList)
    {
        GamePlayer LatestPlayer = null;
        foreach (GamePlayer TempPlayer in PlayerList)
        {
            if (!TempPlayer.m_bAIPlayer)
            {
                LatestPlayer = TempPlayer;
            }
        }

        if (LatestPlayer == null)
        {
            ClientMain.WarningMsg("Find_LatestUserPlayer--->PLAYER FIND FAILED");
        }

        return LatestPlayer;
    }

    // POSITIVE = PLAYER1 IS IN FRONT
    // NEGATIVE = PLAYER2 IS IN FONT  
    private float GetPlayerDiffDistance(GamePlayer Player1, GamePlayer Player2)
    {
        // Each missing player is logged separately; either one missing yields 0, which falls in
        // the dead zone.
        if (Player1 == null)
        {
            ClientMain.WarningMsg("GetPlayerDiffDistance--->Player1 is Null");
        }
        if (Player2 == null)
        {
            ClientMain.WarningMsg("GetPlayerDiffDistance--->Player2 is Null");
        }

        if (Player1 == null || Player2 == null)
        {
            return 0.0f;
        }

        return Player1.Score - Player2.Score;
        
    }

    /// <summary>
    /// m_LevelAction only counts net steps up minus steps down.
    /// </summary>
    private void IncreaseLevel()
    {
        // ADJUST LEVEL
        m_TorqueIndex       +=  m_LevelKey;
        m_SteerIndex        +=  m_LevelKey;
        m_HyperBoosterLevel +=  m_LevelKey;
        m_NormalBoosterLevel +=  m_LevelKey;
        CheckAILevel();

        // FOR DEBUG
        m_LevelAction++;
    }

    private void DecreaseLevel()
    {
        // ADJUST LEVEL
        m_TorqueIndex   -=  m_LevelKey;
        m_SteerIndex    -=  m_LevelKey;
        m_HyperBoosterLevel -= m_LevelKey;
        m_NormalBoosterLevel -= m_LevelKey;
        CheckAILevel();

        // FOR DEBUG
        m_LevelAction--;
    }

    /// <summary>
    /// Example: torque index 6 raised by 1 becomes 7 and is set back to 6, and booster level 2
    /// lowered to 1 is set back to 2.
    /// </summary>
    private void CheckAILevel()
    {
        // TORQUEINDEX
        {
            if (m_TorqueIndex < MIN_LEVEL)
                m_TorqueIndex = 1;
            else if (m_TorqueIndex > MAX_LEVEL)
                m_TorqueIndex = 6;
        }

        // STEERINDEX
        {
            if (m_SteerIndex < MIN_LEVEL)
                m_SteerIndex = 1;
            else if (m_SteerIndex > MAX_LEVEL)
                m_SteerIndex = 6;
        }

        // Booster Index
        {
            if (m_HyperBoosterLevel < 2)
                m_HyperBoosterLevel = 2;
            else if (m_HyperBoosterLevel > 6 + 1)
                m_HyperBoosterLevel = 7;

            if (m_NormalBoosterLevel < 2)
                m_NormalBoosterLevel = 2;
            else if (m_NormalBoosterLevel > 6 + 1)
                m_NormalBoosterLevel = 7;
        }        
    }
}
