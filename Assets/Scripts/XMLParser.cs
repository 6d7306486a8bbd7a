/*
 * Turns the chosen language's XML data file into string arrays for the game: texts, names, the top
 * three and random questions by level. An instance loads the document once and keeps it in data,
 * while LoadData and TopThree read the file anew on each call. For each level it keeps a list of
 * question indexes not yet asked, first read from PlayerPrefs under a key made of language and
 * level. saveLists writes every list back, so a level's remaining questions last beyond the
 * session only after it is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

// Reads the data file of the chosen language (Resources/BibleQuiz<language>.xml, English where a
// language has none): the game's texts, the names, the leaderboard's top three and the questions.
// The questions of a level are not asked again until all of that level's are used.
public class XMLParser : MonoBehaviour {

	private XmlDocument data;
	private Dictionary<int, List<int>> left = new Dictionary<int, List<int>> ();

	public static XmlDocument LoadData () {
		TextAsset file = Resources.Load ("BibleQuiz" + JeziciAnimacije.izabraniJezik) as TextAsset;
		if (file == null) {
			file = Resources.Load ("BibleQuiz_en") as TextAsset;
		}
		XmlDocument doc = new XmlDocument ();
		doc.LoadXml (file.text);
		return doc;
	}

	public static void TopThree (out string[] names, out string[] levels) {
		XmlNodeList top = LoadData ().SelectNodes ("/quiz/top/player");
		names = new string[top.Count];
		levels = new string[top.Count];
		for (int i = 0; i < top.Count; i++) {
			names [i] = top [i].Attributes ["name"].Value;
			levels [i] = top [i].Attributes ["level"].Value;
		}
	}

	XmlDocument Data () {
		if (data == null) {
			data = LoadData ();
		}
		return data;
	}

	string[] Texts (string path) {
		XmlNodeList nodes = Data ().SelectNodes (path);
		string[] texts = new string[nodes.Count];
		for (int i = 0; i < nodes.Count; i++) {
			texts [i] = nodes [i].InnerText;
		}
		return texts;
	}

	public string[] retunrGameTexts () {
		return Texts ("/quiz/texts/text");
	}

	public string[] retunrNamesTexts () {
		return Texts ("/quiz/leaderboard/name");
	}

	public string[] retunr3Names () {
		List<string> names = new List<string> (Texts ("/quiz/opponents/name"));
		string[] three = new string[3];
		for (int i = 0; i < 3; i++) {
			// Each pick is removed from the copied list, so the three names returned differ.
			int pick = Random.Range (0, names.Count);
			three [i] = names [pick];
			names.RemoveAt (pick);
		}
		return three;
	}

	// {category, question, right answer, wrong, wrong, wrong, painting name}
	public string[] returnQuestion (int level) {
		XmlNodeList questions = Data ().SelectNodes ("/quiz/level[@n='" + level + "']/question");
		if (questions.Count == 0) {
			// A level with no questions asks the level below instead, so an empty level 5 gives a
			// level 4 question.
			return returnQuestion (level > 1 ? level - 1 : 1);
		}
		List<int> notAsked = NotAsked (level, questions.Count);
		int index = notAsked [Random.Range (0, notAsked.Count)];
		// The list is the one kept in left, so removing the index marks the question as asked for
		// later calls and for saveLists.
		notAsked.Remove (index);
		XmlNode q = questions [index];
		XmlNodeList wrong = q.SelectNodes ("wrong");
		XmlAttribute painting = q.Attributes ["painting"];
		return new string[] {
			q.Attributes ["category"].Value,
			q.SelectSingleNode ("text").InnerText,
			q.SelectSingleNode ("right").InnerText,
			wrong [0].InnerText, wrong [1].InnerText, wrong [2].InnerText,
			painting == null ? string.Empty : painting.Value
		};
	}

	List<int> NotAsked (int level, int count) {
		List<int> list;
		if (!left.TryGetValue (level, out list)) {
			list = new List<int> ();
			string key = ListKey (level);
			if (PlayerPrefs.HasKey (key) && PlayerPrefs.GetString (key) != string.Empty) {
				foreach (string s in PlayerPrefs.GetString (key).Split ('|')) {
					int i;
					// A saved index is kept only if it is below the level's current question
					// count: with 5 questions, a saved 7 is dropped.
					if (int.TryParse (s, out i) && i < count) list.Add (i);
				}
			}
			left [level] = list;
		}
		// An empty list is refilled with 0..count-1 and a new round begins. This covers a level
		// whose questions were all asked and a level with nothing saved.
		if (list.Count == 0) {
			for (int i = 0; i < count; i++) list.Add (i);
		}
		return list;
	}

	string ListKey (int level) {
		return "questionsLeft" + JeziciAnimacije.izabraniJezik + level;
	}

	public void saveLists () {
		foreach (KeyValuePair<int, List<int>> level in left) {
			// Each list is saved as its indexes joined by '|', such as 3|0|4, which is the form
			// NotAsked splits when it reads them back.
			PlayerPrefs.SetString (ListKey (level.Key), string.Join ("|", level.Value));
		}
		PlayerPrefs.Save ();
	}
}
