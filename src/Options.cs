using UnityEngine;

//this script manages the player options globally
public static class Options
{
    /// <summary>
    /// Defaults used if the menu never runs; the menu overwrites them every frame.
    /// </summary>
    public static float MouseSensitivity = 150;
    public static float AudioVolume = 1;
}
