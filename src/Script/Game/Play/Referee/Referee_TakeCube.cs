/*
 * Ends the race only on the local player's goal-in or when every AI car has reached the goal; the
 * FINISH state is not consulted.
 */
using UnityEngine;

public class Referee_TakeCube : Referee
{
	public const int MAX_CUBE = 12;
	
    public Referee_TakeCube()
	{
	}
	
    public override bool IsFinished()
    {
        return ( myPlayer.IsGoal_IN() || IsGoalInAllAICar() );
    }

    private bool IsTimeLimit()
    {
        CareerStageData data = DataMng.GetCareerMng().GetCurCSD();
        if ( Time.timeSinceLevelLoad - myPlayer.RaceStartTime > data.ClearValue )
            return true;
        return false;
    }
}
