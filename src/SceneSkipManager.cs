/*
 * Loads the scene named in SceneName, or resets saved progress by setting the level back to 1.
 */
using OBTAVEL.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSkipManager : MonoBehaviour
{
    public string SceneName;
    
    public void SwitchToScene()
    {
        SceneManager.LoadScene(SceneName);
    }

    public void ResetProgress()
    {
        ProgressManager.SetLevel(1);
    }
    
}
