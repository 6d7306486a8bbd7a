// Stands in for the Tapjoy plugin (the offer wall): it logs the call and shows nothing.
using UnityEngine;

public static class TapjoyPlugin
{
    public static void ShowOffers()
    {
        Debug.Log("TapjoyPlugin.ShowOffers: nothing shown");
    }
}
