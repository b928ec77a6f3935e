/*
 * Reports whether a level is in the build by checking the scene named "Level" plus the number, so
 * 2 checks "Level2".
 */
using UnityEngine;

public class ScenesManagerLoader
{
    public static ScenesManagerLoader Instance = new ScenesManagerLoader();

    public bool CheckIfLevelCanBeLoaded(int level)
    {
        return Application.CanStreamedLevelBeLoaded("Level" + level);
    }
}
