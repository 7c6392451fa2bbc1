/*
 * Runs the base Referee rules unchanged; nothing is overridden.
 */
using UnityEngine;

public class Referee_Extream : Referee
{

    public Referee_Extream()
    {
    }
}
