/*
 * Shows a rank window with a fill bar and a rank icon, keeping XP, fill and rank keys in
 * PlayerPrefs between sessions. Start picks the icon and fill target from the stored RangXP band
 * and restores the bar. Setting the static isRangShow flag to true adds 100 XP in memory, opens
 * the window and starts a coroutine that grows the bar toward sizeFilling. When the bar reaches
 * full, Update saves the XP, pulses the icon and zeroes the fill counters. Each frame Update also
 * checks RangXP against exact values to swap the icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RangChange : MonoBehaviour
{
    public RectTransform rangWindow;
    public Image rangBarFilling;
    public Image rangMain;
    public Sprite rang1;
    public Sprite rang2;
    public Sprite rang3;
    public Sprite rang4;
    public Sprite rang5;
    public Sprite rang6;
    public Sprite rang7;
    public Sprite rang8;
    /// <summary>
    /// Static, so any script can request a show without a reference. Update clears it after one
    /// use.
    /// </summary>
    public static bool isRangShow;
    /// <summary>
    /// Held in memory and written to the RangXP key only when the bar fills.
    /// </summary>
    int rangXP = 0;
    /// <summary>
    /// Target level that RangFilling grows the bar toward.
    /// </summary>
    private float sizeFilling;
    bool isRangAnim = false;
    /// <summary>
    /// Mirrors the bar's fill, written by RangFilling and read by Update to detect a full bar.
    /// </summary>
    float fillAmount = 0f;
    private float speedFilling = 1f;

    void Awake()
    {
        // A zero-duration scale tween hides the window at once until RangWindowShow runs.
        rangWindow.DOScale(0, 0);
    }

    private void Start()
    {
        sizeFilling = PlayerPrefs.GetFloat("SizeFilling");

        // A missing key reads as 0, so a fresh save takes this branch and gets a fill target of 1.
        if (PlayerPrefs.GetInt("RangXP") == 0) 
        {
            PlayerPrefs.SetInt("Rang_" + 0, -1);
            sizeFilling = 1;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 100 && PlayerPrefs.GetInt("RangXP") <= 200)
        {
            rangMain.sprite = rang1;                                PlayerPrefs.SetInt("Rang_" + 0, 0);
            sizeFilling = 0.5f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 300 && PlayerPrefs.GetInt("RangXP") <= 500)
        {
            rangMain.sprite = rang2;                                PlayerPrefs.SetInt("Rang_" + 1, 1);
            sizeFilling = 0.34f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 600 && PlayerPrefs.GetInt("RangXP") <= 900)
        {
            rangMain.sprite = rang3;                                PlayerPrefs.SetInt("Rang_" + 2, 2);
            sizeFilling = 0.25f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 1000 && PlayerPrefs.GetInt("RangXP") <= 1400)
        {
            rangMain.sprite = rang4;                                PlayerPrefs.SetInt("Rang_" + 3, 3);
            sizeFilling = 0.2f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 1500 && PlayerPrefs.GetInt("RangXP") <= 2000)
        {
            rangMain.sprite = rang5;                                PlayerPrefs.SetInt("Rang_" + 4, 4);
            sizeFilling = 0.17f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 2100 && PlayerPrefs.GetInt("RangXP") <= 2700)
        {
            rangMain.sprite = rang6;                                PlayerPrefs.SetInt("Rang_" + 5, 5);
            sizeFilling = 0.15f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 2800 && PlayerPrefs.GetInt("RangXP") <= 3400)
        {
            rangMain.sprite = rang7;                                PlayerPrefs.SetInt("Rang_" + 6, 6);
            sizeFilling = 0.125f;
        }
        else if (PlayerPrefs.GetInt("RangXP") >= 3500 && PlayerPrefs.GetInt("RangXP") <= 4200)
        {
            rangMain.sprite = rang8;                                PlayerPrefs.SetInt("Rang_" + 7, 7);
            sizeFilling = 0.12f;
        }
        

        rangXP = PlayerPrefs.GetInt("RangXP");

        // A stored fill of 1 or more starts the bar empty and leaves the target undoubled.
        if (PlayerPrefs.GetFloat("Filling") >= 1f)
        {
            rangBarFilling.fillAmount = 0f;
             
        }
        else
        {
            rangBarFilling.fillAmount = PlayerPrefs.GetFloat("Filling");
            // Otherwise the target is twice the band step and is saved. For example, the 300–500
            // band gives 0.34 + 0.34 = 0.68.
            sizeFilling = sizeFilling + sizeFilling;
            PlayerPrefs.SetFloat("SizeFilling", sizeFilling);
        }
        
    }

    void Update()
    {   
        // These are exact matches, so the icon changes only while RangXP equals one of these
        // values, and the rank key is rewritten every such frame.
        if (PlayerPrefs.GetInt("RangXP") == 100)
        {
            rangMain.sprite = rang1;                                PlayerPrefs.SetInt("Rang_" + 0, 0);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 200)
        {
            rangMain.sprite = rang2;                                PlayerPrefs.SetInt("Rang_" + 1, 1);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 500)
        {
            rangMain.sprite = rang3;                                PlayerPrefs.SetInt("Rang_" + 2, 2);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 900)
        {
            rangMain.sprite = rang4;                                PlayerPrefs.SetInt("Rang_" + 3, 3);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 1400)
        {
            rangMain.sprite = rang5;                                PlayerPrefs.SetInt("Rang_" + 4, 4);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 2000)
        {
            rangMain.sprite = rang6;                                PlayerPrefs.SetInt("Rang_" + 5, 5);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 2700)
        {
            rangMain.sprite = rang7;                                PlayerPrefs.SetInt("Rang_" + 6, 6);
        }
        else if (PlayerPrefs.GetInt("RangXP") == 3400)
        {
            rangMain.sprite = rang8;                                PlayerPrefs.SetInt("Rang_" + 7, 7);
        }


        // With a target of 1, as at zero XP, the bar fills to 1 and this runs. Zeroing both
        // counters keeps it from repeating and makes later fills stop at once.
        if (fillAmount >= 1f)
        {
            RangXP();
            StartCoroutine(RangAnim());
            fillAmount = 0f;
            sizeFilling = 0;
        }

        if (isRangShow)
        {
            // Adds 100 XP in memory only. For example, 0 becomes 100, which is saved when the bar
            // next fills.
            rangXP = rangXP + 100;
            RangWindowShow();
            // RangFilling first waits one second, the same length as the window's open tween.
            StartCoroutine(RangFilling());
            
                        
            isRangShow = false;
        }
    }

    /// <summary>
    /// Persists the in-memory XP. It is called only from the full-bar branch of Update.
    /// </summary>
    void RangXP()
    {
        PlayerPrefs.SetInt("RangXP", rangXP);
    }

    void RangWindowShow()
    {
        rangWindow.DOScale(1, 1f).SetEase(Ease.OutCubic);
    }

    void RangWindowHide()
    {
        rangWindow.DOScale(0, 1f).SetEase(Ease.OutCubic);
    }

    IEnumerator RangFilling()
    {
        yield return new WaitForSeconds(1f);
        // Adds deltaTime per frame at speed 1, so an empty bar reaches 0.5 in about half a second.
        // The fill is saved each frame so that Start can restore it.
        while (rangBarFilling.fillAmount < sizeFilling)
        {
            rangBarFilling.fillAmount += Time.deltaTime * speedFilling;
            fillAmount = rangBarFilling.fillAmount;
            PlayerPrefs.SetFloat("Filling", rangBarFilling.fillAmount);
            // Yielding 0 resumes the loop on the next frame.
            yield return 0;
        }
    }

    IEnumerator RangAnim()
    {
        yield return new WaitForSeconds(0f);
            // Shrinks the icon to nothing over 0.5 s, then jumps it to three times its size and
            // eases it back to 1 over 0.5 s.
            rangMain.transform.DOScale(0, 0.5f);
            yield return new WaitForSeconds(0.5f);
                rangMain.transform.DOScale(3, 0);
                rangMain.transform.DOScale(1, 0.5f);
           
    }

    public void BtnPlay()
    {
    }
}
