/*
 * Offers time-limited ad removal from a downloaded list of popups. Start fetches the list, and
 * RemoveAds shows the popup at the position held in the saved "UsedRemoveAds" counter. Confirming
 * opens its link and stamps the time. On a resume more than a minute later, HideAds turns the
 * popup's credit into an ad-free deadline in "ShowAdsTime_Seconds", and the counter moves to the
 * next popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using MiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopUpTool : MonoBehaviour {

    /// <summary>
    /// Native entry points linked into the player build; AlertViewClicked takes a button message in
    /// the same confirm format.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void ShowAlert(string title, string message, string btn1, string btn2);
    [DllImport("__Internal")]
    private static extern void SetupCallback(string gameObject, string callback);

    private IDictionary dict;
    private IList listAds;
    /// <summary>
    /// Set on confirm and read on the next resume; startTime holds the moment of that confirm.
    /// </summary>
    private bool isRequestConfirmed = false;
    private DateTime startTime;
    public string popupsUrl = "http://203.0.113.10/api/v1/go-fish/popups/removeads";

    IEnumerator Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "RemoveAds");

        WWW www = new WWW(popupsUrl);

        yield return www;
        if (www.isDone)
        {
            // An empty response, non-object JSON or a missing "popups" key all leave listAds null.
            listAds = string.IsNullOrEmpty(www.text) ? null : (Json.Deserialize(www.text) as IDictionary)?["popups"] as IList;
            // When nothing is left to offer, waits frame by frame until the scene named "1" is
            // active, then posts the hide notification.
            if (listAds == null || listAds.Count <= PlayerPrefs.GetInt("UsedRemoveAds"))
            {
                while (SceneManager.GetActiveScene().name != "1")
                {
                    yield return null;
                }
                NotificationCenter.DefaultCenter().PostNotification("HideRemoveAdsButton");
            }
        }
    }

    void AlertViewClicked(string msg) {
        // A message of "1" counts as confirm and follows the same path as the dialog's confirm.
        if (int.Parse(msg) == 1)
        {
            isRequestConfirmed = true;
            startTime = System.DateTime.Now;
            IDictionary popup = listAds[PlayerPrefs.GetInt("UsedRemoveAds")] as IDictionary;
            Application.OpenURL(popup["button_link"].ToString());
        }

        Debug.Log(msg);
    }

    public void RemoveAds() {
        
        int index = PlayerPrefs.GetInt("UsedRemoveAds");
        Debug.Log("RemoveAds");
        if (listAds != null && listAds.Count > index)
        {
            IDictionary popup = listAds[index] as IDictionary;
            DialogManager.Instance.SetLabel(popup["link_button_text"].ToString(), popup["close_button_text"].ToString(), string.Empty);
            DialogManager.Instance.ShowSelectDialog(popup["title"].ToString(), popup["description"].ToString(), (bool result) =>
            {
                if (result)
                {
                    isRequestConfirmed = true;
                    startTime = System.DateTime.Now;
                    Application.OpenURL(popup["button_link"].ToString());
                }
            });
        }


    }

    public static bool ShouldShowAds()
    {
        Debug.Log("ShouldShowAds " + (System.DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds + " " +  PlayerPrefs.GetFloat("ShowAdsTime_Seconds"));
        // Both sides are seconds counted from DateTime.MinValue. A missing key reads as 0, so ads
        // show until a deadline has been stored.
        return (float)(System.DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds > PlayerPrefs.GetFloat("ShowAdsTime_Seconds");
    }
    public static float DelayToShowAds()
    {
        Debug.Log("DelayToShowAds " + (PlayerPrefs.GetFloat("ShowAdsTime_Seconds") - (System.DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds));
        // Positive while the ad-free period lasts, and negative once it has passed.
        return PlayerPrefs.GetFloat("ShowAdsTime_Seconds") - (float)(System.DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds;
    }


    void OnApplicationPause(bool isPause) {
        // isPause false means resuming. The flag is cleared on the first resume either way, so
        // coming back within 60 seconds ends the request without credit.
        if (!isPause && isRequestConfirmed)
        {
            Debug.Log("ShouldHide");
            isRequestConfirmed = false;
            if (System.DateTime.Now.Subtract(startTime).TotalSeconds > 60)
            {
                Debug.Log("Enough Time");
                // HideAds must run before the increment below, since it reads the credit of the
                // popup the counter still points at.
                HideAds();
                NotificationCenter.DefaultCenter().PostNotification("HideRemoveAdsButton");
                PlayerPrefs.SetInt("UsedRemoveAds", PlayerPrefs.GetInt("UsedRemoveAds") + 1);
            }
        }
        else
        {
            Debug.Log("Not the case");
        }
    }

    void HideAds() {
        // Credit is given in hours: a credit of 2 gives 7200 seconds.
        int time = Int32.Parse((listAds[PlayerPrefs.GetInt("UsedRemoveAds")] as IDictionary)["credit"].ToString()) * 3600;
        // The deadline only moves later: with 10000 seconds still left, a 7200-second credit
        // leaves it unchanged.
        if (DelayToShowAds() < time)
        {
            Debug.Log("SetValue " + time);
            PlayerPrefs.SetFloat("ShowAdsTime_Seconds", (float)(System.DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds + time);
        }
        AdMobManager.instance.HideBanner();
    }
}
