using UnityEngine;

/// <summary>
/// What's the use of this static variable?
/// 
/// 1. for test
/// 2. when you want to OFF some effect in runtime.
/// 
/// </summary>
public class BoGraphicsSettings
{

    /// <summary>
    /// Wheel animation level.
    /// 0. Rotation(never animate, just rotation), 
    /// 1. Dust ...
    /// </summary>
    private static int WheelAnimationLevel = 0;

    /// <summary>
    /// Low detailed car mesh for each LOD distance. 
    /// Higher then better resolution.
    /// 
    /// 0. OFF
    /// 1. very low detailed car mesh
    /// 2. ...
    /// </summary>
    private static int CarLevelOfDetailLevel = 1;

    public static int GetWheelAnimationLevel() { return WheelAnimationLevel; }
    public static int GetCarLevelOfDetailLevel() { return CarLevelOfDetailLevel; }

    /// <summary>
    /// Fixed at 5 whatever the detail levels are.
    /// </summary>
    public static uint GetMeshCountPerCar() { return 5; }


    /// <summary>
    /// Until this runs the defaults hold: wheel level 0, LOD level 1.
    /// </summary>
    public static void CheckAll()
    {
        // On Android only screens at least 960 pixels wide get wheel level 1, and the low-detail
        // mesh stays on; other platforms get wheel level 1 with the low-detail mesh off.
        if (Application.platform == RuntimePlatform.Android)
        {
            //---------------------------------------
            // change wheel animation level
            //---------------------------------------
            if (Screen.width >= 960)
            {
                BoGraphicsSettings.WheelAnimationLevel = 1;
            }
            else
            {
                BoGraphicsSettings.WheelAnimationLevel = 0;
            }

            //---------------------------------------
            // change low detailed mesh level
            //---------------------------------------
            BoGraphicsSettings.CarLevelOfDetailLevel = 1;
        }
        else
        {
            BoGraphicsSettings.WheelAnimationLevel = 1;
            BoGraphicsSettings.CarLevelOfDetailLevel = 0;
        }
    }
}
