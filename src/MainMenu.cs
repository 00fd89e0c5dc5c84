/*
 * Drives the main menu. On start it sets the music volume, and each BtnSettings call slides four
 * UI panels between two fixed layouts.
 */
using DG.Tweening;
using OBTAVEL.Audio;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public RectTransform btnPause;
    public RectTransform btnPlay;
    public RectTransform panelLanguage;
    public RectTransform panelSettings;
    public RectTransform panelADS;
    /// <summary>
    /// True means the next BtnSettings call opens the settings layout. Each call flips it, so the
    /// two branches alternate.
    /// </summary>
    bool isSettings = true;
    
    void Start()
    {
        AudioControllerBase.SetMusicVolume(0.4f, false);
        
    }

    void Update()
    {
        
    }

    public void BtnSettings()
    {
        if(isSettings)
        {
             // SetUpdate(true) runs these one-second tweens on unscaled time, so they still play
             // when Time.timeScale is zero.
             btnPlay.DOAnchorPos(new Vector2(0, -500f), 1f).SetUpdate(true);
             panelLanguage.DOAnchorPos(new Vector2(75f,-200f), 1f).SetUpdate(true);
             panelADS.DOAnchorPos(new Vector2(-300f, 50f), 1f).SetUpdate(true);
             panelSettings.DOAnchorPos(new Vector2(0f, 75f), 1f).SetUpdate(true);
             isSettings = false;
        }

        else if(!isSettings)
        {
            btnPlay.DOAnchorPos(new Vector2(0f, -300f), 1f).SetUpdate(true);
            panelLanguage.DOAnchorPos(new Vector2(-75,-200), 1f).SetUpdate(true);
            panelADS.DOAnchorPos(new Vector2(50f, 50f), 1f).SetUpdate(true);
            panelSettings.DOAnchorPos(new Vector2(0f, -75f), 1f).SetUpdate(true);
            isSettings = true;
        }

    }
}
