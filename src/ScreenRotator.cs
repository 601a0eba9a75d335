/*
 * Sets the screen orientation from the build index of each loaded scene.
 */
using UnityEngine;

public class ScreenRotator : MonoBehaviour
{
    void OnLevelWasLoaded(int level)
    {
        // Scenes 0 and 1 are portrait, 2 through 4 are landscape left, and any other index falls
        // back to portrait.
        switch(level)
        {
            case 0:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case 1:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case 2:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case 3:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case 4:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            default:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
        }
    }
}
