/*
 * Ends only on the local player's goal-in; AI cars are ignored.
 */
using UnityEngine;


public class Referee_Tutorial : Referee
{
    public Referee_Tutorial()
    {
    }

    public override bool IsFinished()
    {
        return ( myPlayer.IsGoal_IN() );
    }
}
