using UnityEngine;

// The player's progress, kept in PlayerPrefs under the keys the scripts save it with.
public static class PlayerInfo {

	public static int coins;
	public static int energy;
	public static int tokens;
	public static int shortcuts;
	public static int speedUps;
	public static int stops;
	public static int slowDowns;
	public static int removeQuestion;
	public static int level;
	public static int expiriance;
	public static int totalExpiriance;
	public static int prevLevelExp;
	public static int gamesWon;
	public static int answeredQuestions;
	public static string name;
	public static string fBookId;
	public static bool removeAdds;
	public static bool unlimitedEnergy;

	/// <summary>
	/// Runs on first use of any member, so values are read even before any Load call.
	/// </summary>
	static PlayerInfo () {
		Load ();
	}

	// Reads the saved progress; a key never saved gives a new player's value.
	public static void Load () {
		// A new player starts with 100 coins and full energy of 25.
		coins = PlayerPrefs.GetInt ("coins", 100);
		energy = PlayerPrefs.GetInt ("energy", 25);
		tokens = PlayerPrefs.GetInt ("tokens", 0);
		shortcuts = PlayerPrefs.GetInt ("shortcuts", 0);
		speedUps = PlayerPrefs.GetInt ("speedUps", 0);
		stops = PlayerPrefs.GetInt ("stops", 0);
		slowDowns = PlayerPrefs.GetInt ("slowDowns", 0);
		removeQuestion = PlayerPrefs.GetInt ("removeQuestion", 0);
		level = PlayerPrefs.GetInt ("level", 1);
		expiriance = PlayerPrefs.GetInt ("expiriance", 0);
		totalExpiriance = PlayerPrefs.GetInt ("totalExpiriance", 0);
		gamesWon = PlayerPrefs.GetInt ("gamesWon", 0);
		answeredQuestions = PlayerPrefs.GetInt ("answeredQuestions", 0);
		name = PlayerPrefs.GetString ("name", "Player");
		fBookId = PlayerPrefs.GetString ("fBookId", string.Empty);
		removeAdds = PlayerPrefs.GetInt ("removeAdds", 0) == 1;
		unlimitedEnergy = PlayerPrefs.GetInt ("unlimitedEnergy", 0) == 1;
		// the experience needed for the level before, by the level-up rule (Manager.NewLevel)
		prevLevelExp = 0;
		// Level 1 gives 0, level 2 gives 50, level 3 gives 50 + 50 + 200 = 300, level 4 gives 300
		// + 100 + 200 = 600.
		for (int l = 1; l < level; l++) {
			prevLevelExp = l == 1 ? 50 : prevLevelExp + (l - 1) * 50 + 200;
		}
	}
}
