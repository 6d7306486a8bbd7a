/*
 * Runs the shop screen's effects: a coroutine that lowers curtains on two objects and then swaps
 * the shop between coin packs and item buttons, a method that rewinds a small purchase panel, and
 * a coin reward that emits a particle and credits one coin after a delay. saloniAnim keeps
 * noSaloni true for its whole run and flips coinsbuy at the end, so coinsbuy records which page is
 * on screen. Objects are looked up by name with GameObject.Find on every call, so each named
 * object must exist and be active in the scene.
 */
using UnityEngine;
using System.Collections;

public partial class Manager : MonoBehaviour
{

    /// <summary>
    /// Coroutine that must be started with StartCoroutine. noSaloni stays true for about 0.95 s in
    /// total (0.1 + 0.1 + 0.1 + 0.25 + 0.4 seconds of waits) and goes back to false only after the
    /// last wait ends.
    /// </summary>
    IEnumerator saloniAnim()
    {
        noSaloni = true;

        yield return new WaitForSeconds(.1f);
        // Resetting normalizedTime to 0 and speed to 1 makes the clip play forward from its start,
        // even if it was last left at its end or played in reverse.
        GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].normalizedTime = 0;
        GameObject.Find("saloni kolica2").GetComponent<Animation>()["zavesa spusta"].speed = 1f;
        GameObject.Find("saloni kolica2").GetComponent<Animation>().Play("zavesa spusta");
        // The 0.1 s gap starts the second curtain a little after the first.
        yield return new WaitForSeconds(.1f);
        GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].normalizedTime = 0;
        GameObject.Find("saloni kolica3").GetComponent<Animation>()["zavesa spusta"].speed = 1f;
        GameObject.Find("saloni kolica3").GetComponent<Animation>().Play("zavesa spusta");
        yield return new WaitForSeconds(.1f);
        yield return new WaitForSeconds(.25f);
        // With coinsbuy false, the coin packs and their texts are shown and made clickable, and
        // every item button is hidden and disabled; with coinsbuy true, the reverse happens. Only
        // the Renderer and Collider are toggled, so the objects stay active and GameObject.Find
        // still finds them on later calls.
        if(!coinsbuy)
        { //coins on
            GameObject.Find("buy coins1").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy coins2").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy coins3").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy coins4").GetComponent<Collider>().enabled = true;

            GameObject.Find("buy coins1").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy coins2").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy coins3").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy coins4").GetComponent<Renderer>().enabled = true;
            GameObject.Find("coins1Text").GetComponent<Renderer>().enabled = true;
            GameObject.Find("coins2Text").GetComponent<Renderer>().enabled = true;
            GameObject.Find("coins3Text").GetComponent<Renderer>().enabled = true;
            GameObject.Find("coins4Text").GetComponent<Renderer>().enabled = true;

            GameObject.Find("buy ?").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy energy").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy shortcut").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy slow").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy stop").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy token").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy turbo").GetComponent<Collider>().enabled = false;

            GameObject.Find("buy ?").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy energy").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy shortcut").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy slow").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy stop").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy token").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy turbo").GetComponent<Renderer>().enabled = false;
        }
        else
        { //coins off
            GameObject.Find("buy coins1").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy coins2").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy coins3").GetComponent<Collider>().enabled = false;
            GameObject.Find("buy coins4").GetComponent<Collider>().enabled = false;

            GameObject.Find("buy coins1").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy coins2").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy coins3").GetComponent<Renderer>().enabled = false;
            GameObject.Find("buy coins4").GetComponent<Renderer>().enabled = false;
            GameObject.Find("coins1Text").GetComponent<Renderer>().enabled = false;
            GameObject.Find("coins2Text").GetComponent<Renderer>().enabled = false;
            GameObject.Find("coins3Text").GetComponent<Renderer>().enabled = false;
            GameObject.Find("coins4Text").GetComponent<Renderer>().enabled = false;

            GameObject.Find("buy ?").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy energy").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy shortcut").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy slow").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy stop").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy token").GetComponent<Collider>().enabled = true;
            GameObject.Find("buy turbo").GetComponent<Collider>().enabled = true;

            GameObject.Find("buy ?").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy energy").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy shortcut").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy slow").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy stop").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy token").GetComponent<Renderer>().enabled = true;
            GameObject.Find("buy turbo").GetComponent<Renderer>().enabled = true;
        }

        // Flipped after the swap, so a first call starting from false shows the coin page and
        // leaves coinsbuy true; the next call shows the item buttons again and sets it back to
        // false.
        coinsbuy = !coinsbuy;
        yield return new WaitForSeconds(.4f);
        noSaloni = false;

    }

    /// <summary>
    /// Plays "SmallBuy 1" backwards: speed -1 with normalizedTime 1 starts the clip at its end and
    /// runs it back to its start.
    /// </summary>
    private void CloseSmallBuy()
    {
        GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].speed = -1;
        GameObject.Find("Plane 1").GetComponent<Animation>()["SmallBuy 1"].normalizedTime = 1;
        GameObject.Find("Plane 1").GetComponent<Animation>().Play("SmallBuy 1");
    }

    /// <summary>
    /// Each call emits one particle and schedules one coin 0.8 s later; repeated calls each
    /// schedule their own Dodaj1, so three quick calls credit three coins.
    /// </summary>
    private void shootCoins()
    {
        GameObject.Find("Parice koje dobijas").GetComponent<ParticleSystem>().Emit(1);
        // Invoke finds the method by its string name, so renaming Dodaj1 without changing this
        // string stops the coin from being credited.
        Invoke("Dodaj1", .8f);
    }

    void Dodaj1()
    {
        GameObject.Find("Dugme shop").GetComponent<Animation>().Play("Novcic se dodaje");
        // The new total is saved to PlayerPrefs right away, and all three labels are set to the
        // same value.
        PlayerInfo.coins += 1;
        PlayerPrefs.SetInt("coins", PlayerInfo.coins);
        PlayerPrefs.Save();
        coinsText3.text = coinsText4.text = coinsText.text = PlayerInfo.coins.ToString();
    }
}
