/*
 * Ends the race when local black cubes exceed the stage's third badge value, the local player
 * reaches the goal, or every AI car does.
 */
using UnityEngine;

public class Referee_DangerZone : Referee
{
    public const int MAX_CUBE = 5;

    public Referee_DangerZone()
    {
    }

    public override bool IsFinished()
    {
        CareerStageData data = DataMng.GetCareerMng().GetCurCSD();
        int iMaxCube = data.BadgeValue[2];

        if ( myPlayer.NumBlackCube > iMaxCube || myPlayer.IsGoal_IN() || IsGoalInAllAICar() )
            return true;

        return false;
    }
}
