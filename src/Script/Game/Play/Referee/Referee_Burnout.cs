/*
 * After the base setup every player with a car gets the unlimited booster buff, and the AI manager
 * switches to unlimited normal booster mode.
 */
using UnityEngine;

public class Referee_BurnOut : Referee
{
    public Referee_BurnOut()
    {
    }

    public override void Create(ResMng playerlist, _GameType_ eGameType, _MatchType_ eMatchType )
    {
        base.Create(playerlist, eGameType, eMatchType );

        //현재 게임에서는 부스터 불변 모드입니다.
        foreach ( GamePlayer player in playerList )
        {
            if ( player.GetCarPtr() != null )
                player.GetCarPtr().Buff = BOCar.BuffState.UnlimitBooster;
        }

        AI_Mng.SetBoosterMode( AI_BOOSTER.AI_UNLIMITED_NORMAL_B );
    }
}
