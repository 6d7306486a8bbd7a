// Stands in for the Android plugin bridge (AndroidExtension, used to open the GetJar offer): it logs
// the call and does nothing. A GetJar credit comes from the host as GetJarReciverManager.ReciveJar.
using UnityEngine;

public static class AndroidExtension
{
    public static void CallMethod(string method)
    {
        Debug.Log("AndroidExtension.CallMethod " + method + ": nothing done");
    }
}
