using UnityEngine;

namespace LANRIDOR {
	/// <summary>
	/// The menu's counters, read from PlayerPrefs, and the stars of its level buttons.
	/// </summary>
	public class MenuManager : MonoBehaviour {

		public int scores;
		public int crystals;
		public int xp;

		public LevelButton[] levelButtons;

		void Awake () {

			scores = PlayerPrefs.GetInt ("scores");
			crystals = PlayerPrefs.GetInt ("crystals");
			xp = PlayerPrefs.GetInt ("xp");

		}

		void Start () {

			// Level 1 is always open; any other level without saved stars is locked (-1).
			foreach (LevelButton button in levelButtons)
				button.SetStars (PlayerPrefs.GetInt ("levelStars_" + button.levelNumber, button.levelNumber == 1 ? 0 : -1));

		}
	}
}
