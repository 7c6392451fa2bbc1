/*
 * Runs the base Referee rules unchanged; nothing is overridden.
 */
using UnityEngine;

public class Referee_Booster : Referee
{
    public Referee_Booster()
    {
    }
}
