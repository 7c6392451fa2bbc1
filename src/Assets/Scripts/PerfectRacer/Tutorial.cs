/*
 * Advances the tutorial step once when a car on the configured lap enters this trigger. Outside
 * lesson-one mode, the first BOCar whose lap count equals m_CheckedLap sets m_eStep on the game
 * scene. bFirst then blocks any later trigger.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    private bool bFirst = true;
    public int m_CheckedLap;
    public TutorialStep m_eStep;

    private void OnTriggerEnter(Collider other)
    {
        if (ClientMain.PLAYMODE != _PlayMode_.PLAY_TUTORIAL_LESSON1)
        {
            if (this.bFirst)
            {
                BOCar component = other.transform.GetComponent(typeof(BOCar)) as BOCar;
                if ((component != null) && (component.CurLapCount == this.m_CheckedLap))
                {
                    this.bFirst = false;
                    SceneGame game = ClientMain.GetScene(ESceneID.EScene_Game) as SceneGame;
                    game.SetTutorialStep(this.m_eStep);
                }
            }
        }
    }
}
