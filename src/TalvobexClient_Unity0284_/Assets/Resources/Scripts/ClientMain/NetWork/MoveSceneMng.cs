/*
 * Chooses how to leave the current scene: moves between the ready and game scenes, and moves from
 * any other scene, go straight to the transit.
 */
using UnityEngine;

public class MoveSceneMng
{
    public MoveSceneMng()
    {
    }

    //-------------------------------------------------------------------------------------------
    public static void MoveScene(ESceneID eSceneID)
    {
        if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Ready)
        {

            // SceneReady에서 나가는다면... 패킷을 보낸다...
            if (eSceneID == ESceneID.EScene_Game)
            {
                ClientMain.PushTransitScene(eSceneID);
            }
            else
            {
                // 다른곳으로 가는 경우에는... 무조건 인원 하나 빼준다...
                ((SceneReady)ClientMain.GetScene(ESceneID.EScene_Ready)).SetMoveSceneID(eSceneID);
                // Leaving the ready or game scene for any other destination stores the target on
                // SceneReady and requests a room exit instead of transiting at once.
                RoomMemberMng.AskForExitRoom();
            }
        }
        else if (ClientMain.GetSceneMgr().GetCurSceneID() == ESceneID.EScene_Game)
        {
            // SceneGame에서 나가는다면... 패킷을 보낸다...
            if (eSceneID == ESceneID.EScene_Ready)
            {
                ClientMain.PushTransitScene(eSceneID);
            }
            else
            {
                ((SceneReady)ClientMain.GetScene(ESceneID.EScene_Ready)).SetMoveSceneID(eSceneID);
                RoomMemberMng.AskForExitRoom();
            }
        }
        else
        {
            ClientMain.PushTransitScene(eSceneID);
        }
    }
}
