/*
 * Keeps one object alive across scene loads and, at start, sets its wasPaid flag from the stored
 * AdmobDisabled value. Other code reaches it through the static instance.
 */
using UnityEngine;

public class LevelBuyManager : MonoBehaviour
{
    public static LevelBuyManager instance;

    public bool wasPaid;

    void Awake()
    {
        // Each Awake overwrites instance, so the last object to wake is the one other code sees.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        // A stored value other than 0 or 1 leaves wasPaid at its Inspector value.
        if(PlayerPrefs.HasKey("AdmobDisabled"))
        {
            if (PlayerPrefs.GetInt("AdmobDisabled") == 0) wasPaid = false;
            else if (PlayerPrefs.GetInt("AdmobDisabled") == 1) wasPaid = true;
        }
        else
        {
            wasPaid = false;
        }
    }

    [ContextMenu("ClearPlayerPrefs")]
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        Debug.Log("Warning: player prefs cleared");
    }

}
