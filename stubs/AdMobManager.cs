// Stand-in for the ad service's AdMobManager: no ads are shown here, HideBanner only logs it.
public class AdMobManager
{
    public static AdMobManager instance = new AdMobManager();

    public void HideBanner() { UnityEngine.Debug.Log("Banner hidden"); }
}
