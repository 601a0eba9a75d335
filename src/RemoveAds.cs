/*
 * Hides the remove-ads button while an ad-free period runs or when "HideRemoveAdsButton" is
 * posted, and shows it again once the period ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RemoveAds : MonoBehaviour
{
    Button button;
    Image image;
    Text text;

    void Awake()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "HideRemoveAdsButton");
        button = GetComponent<Button>();
        image = GetComponent<Image>();
        text = GetComponentInChildren<Text>();
        if (!PopUpTool.ShouldShowAds())
        {
            HideRemoveAdsButton();
            StartCoroutine(ShowAfterDelay());
        }
    }

    /// <summary>
    /// Only Graphic components are disabled, so the GameObject stays active and ShowAfterDelay
    /// keeps running.
    /// </summary>
    void HideRemoveAdsButton()
    {
        foreach (Graphic g in GetComponentsInChildren<Graphic>())
        {
            g.enabled = false;
        }
    }

    void ShowRemoveAdsButton()
    {
        foreach (Graphic g in GetComponentsInChildren<Graphic>())
        {
            g.enabled = true;
        }
    }

    IEnumerator ShowAfterDelay()
    {
        // Rechecks after each wait because the deadline may have been extended in the meantime.
        while(!PopUpTool.ShouldShowAds())
        {
            yield return new WaitForSeconds(PopUpTool.DelayToShowAds());
        }
        ShowRemoveAdsButton();
    }
}
