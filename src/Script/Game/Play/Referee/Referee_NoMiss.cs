/*
 * After the base setup the local player gets MAX_LIFE lives; the race ends when they run out, on
 * the local goal-in, or when every AI car has reached the goal.
 */
using UnityEngine;

public class Referee_NoMiss : Referee
{
    public const int MAX_LIFE = 5;

    public Referee_NoMiss()
    {
    }

    public override void Create(ResMng playerlist, _GameType_ eGameType, _MatchType_ eMatchType )
    {
        base.Create(playerlist, eGameType, eMatchType );
        myPlayer.NumLife = MAX_LIFE;
    }

    public override bool IsFinished()
    {
        return ( myPlayer.NumLife == 0 || myPlayer.IsGoal_IN() || IsGoalInAllAICar() );
    }

    private bool IsTimeLimit()
    {
        CareerStageData data = DataMng.GetCareerMng().GetCurCSD();
        if ( Time.timeSinceLevelLoad - myPlayer.RaceStartTime > data.ClearValue )
            return true;
        return false;
    }
}
