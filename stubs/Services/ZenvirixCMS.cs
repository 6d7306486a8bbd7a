// Stands in for the Zenvirix CMS plugin (interstitial and reward ads): it logs each call, shows nothing,
// and no ad action is ever loaded.
using UnityEngine;

public class ZenvirixCMS
{
    public static readonly ZenvirixCMS Instance = new ZenvirixCMS();

    public void StartCMSAction(string action)
    {
        Debug.Log("ZenvirixCMS.StartCMSAction " + action + ": nothing shown");
    }

    public bool IsActionLoaded(string action)
    {
        Debug.Log("ZenvirixCMS.IsActionLoaded " + action + ": false");
        return false;
    }
}
