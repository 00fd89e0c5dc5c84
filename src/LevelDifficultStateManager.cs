/*
 * Holds a global difficulty state that starts as none.
 */
using UnityEngine;

public static class LevelDifficultStateManager
{
    public static DifficultStates DifficultState;

    static LevelDifficultStateManager()
    {
        DifficultState = DifficultStates.none;
    }


}
