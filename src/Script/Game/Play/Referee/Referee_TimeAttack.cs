/*
 * Ends the race only when the local player reaches the goal.
 */
using UnityEngine;

public class Referee_TimeAttack : Referee
{

    public Referee_TimeAttack()
    {
    }
    

    public override bool IsFinished()
    {
        return ( myPlayer.IsGoal_IN() );
    }
}
