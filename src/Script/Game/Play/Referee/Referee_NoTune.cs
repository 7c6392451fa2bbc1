/*
 * Runs the base Referee rules unchanged; nothing is overridden.
 */
using UnityEngine;

public class Referee_NoTune : Referee
{
    public Referee_NoTune()
    {
    }
}
