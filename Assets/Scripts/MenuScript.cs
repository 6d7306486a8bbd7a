using UnityEngine;

// The menu's script on its Main Camera, and the settings and standings every scene reads from it.
public class MenuScript : MonoBehaviour {

	public static bool soundOn = true;
	public static bool musicOn = true;
	public static bool loggedIn;
	public static bool doShow = true;
	public static int[] achievments;
	public static string[] coinsValues;
	public static int pricesGot;
	public static string[] namesList;
	public static string[] levelList = new string[5];
	public static string[] firstList;
	public static string[] firstNames;
	public bool aprvoeNoNet;

	// The player's place on the leaderboard: one place up for each point of experience ever won.
	public static int pozicija {
		get { return Mathf.Max (4, 10000 - PlayerInfo.totalExpiriance); }
	}

	/// <summary>
	/// Runs before the first use of any static member, so settings are read even if no menu has
	/// woken yet.
	/// </summary>
	static MenuScript () {
		Load ();
	}

	/// <summary>
	/// Reloads on every menu load, PlayerInfo first because Load reads removeAdds.
	/// </summary>
	void Awake () {
		PlayerInfo.Load ();
		Load ();
	}

	// Reads the achievements and the settings saved, and the leaderboard's top three from the data file.
	public static void Load () {
		achievments = new int[15];
		if (PlayerPrefs.HasKey ("achievements")) {
			string[] saved = PlayerPrefs.GetString ("achievements").Split ('|');
			// Saved entries beyond 15 are ignored; an unreadable one leaves 0.
			for (int i = 0; i < saved.Length && i < achievments.Length; i++) {
				int.TryParse (saved [i], out achievments [i]);
			}
		}
		if (PlayerPrefs.HasKey ("music")) musicOn = PlayerPrefs.GetInt ("music") == 1;
		if (PlayerPrefs.HasKey ("sound")) soundOn = PlayerPrefs.GetInt ("sound") == 1;
		doShow = !PlayerInfo.removeAdds;
		XMLParser.TopThree (out firstNames, out firstList);
	}

	public void LogedIn () {
		loggedIn = true;
		achievments [12] = 1;
		// Writes the same "0|1|0" form that Load splits.
		PlayerPrefs.SetString ("achievements", string.Join ("|", achievments));
		PlayerPrefs.Save ();
	}

	public void timeToPlayBanner () {
		if (doShow) {
			ZenvirixCMS.Instance.StartCMSAction ("Play");
		}
	}
}
