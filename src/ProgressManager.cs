/*
 * Stores the level number in PlayerPrefs and saves them a frame later.
 */
using OBTAVEL;
using UnityEngine;

public static class ProgressManager
{
    public static void SetLevel(int level)
    {
        PlayerPrefs.SetInt("Level", level);
        NextFrameCall.SavePrefs();
    }
}
