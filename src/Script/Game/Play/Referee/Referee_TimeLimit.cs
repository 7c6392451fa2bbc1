/*
 * Ends on the local goal-in or when race time exceeds ClearValue minus the third badge value: 120
 * and 20 give 100 seconds.
 */
using UnityEngine;

public class Referee_TimeLimit : Referee
{

    public Referee_TimeLimit()
    {
    }

   public override bool IsFinished()
    {
        CareerStageData data = DataMng.GetCareerMng().GetCurCSD();
        float fClearTime = data.ClearValue - data.BadgeValue[2];

        if ( Time.timeSinceLevelLoad - myPlayer.RaceStartTime > fClearTime || myPlayer.IsGoal_IN() )
            return true;

        return false;
    }
}
