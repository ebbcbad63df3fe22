// Stand-in for the AdMob ads plug-in: no ad is shown or fetched; the banner's creation and
// removal go to the log.
using UnityEngine;

public interface IAdMob
{
    void createBottomBanner();
    void destroyBanner();
}

public class AdMobProvider : MonoBehaviour, IAdMob
{
    public IAdMob getInterface() { return this; }

    public void createBottomBanner() { Debug.Log("AdMob: bottom banner created"); }

    public void destroyBanner() { Debug.Log("AdMob: banner destroyed"); }
}
