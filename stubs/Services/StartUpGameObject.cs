// Stands in for the in-app store script on the StartUpGameObject prefab (Resources/StartUpGameObject.prefab
// lists it). The game instantiates the prefab in JeziciAnimacije.Awake and buys with
// GameObject.Find("StartUpGameObject(Clone)").SendMessage("Buy", productId). Nothing is ever paid, unless
// a test's own code sets PayForTests: then, as the real store does on a purchase, it sends
// AnimInApp(productId) to "Main Camera".
using UnityEngine;

public class StartUpGameObject : MonoBehaviour
{
    // Only a test sets this; nothing in the game or the start does.
    public static bool PayForTests;

    public void Buy(string productId)
    {
        if (!PayForTests)
        {
            Debug.Log("Store: Buy " + productId + ": unpaid");
            return;
        }
        Debug.Log("Store: Buy " + productId + ": paid (test)");
        GameObject.Find("Main Camera").SendMessage("AnimInApp", productId);
    }
}
