using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR {
	/// <summary>
	/// The game scene's counters, kept in PlayerPrefs under their own names, and its info line.
	/// </summary>
	public class GameManager : MonoBehaviour {

		private static GameManager instance;

		public static GameManager Instance {

			get{

				if(instance == null){
					instance = FindObjectOfType<GameManager> ();
				}

				return instance;
			}
		}

		public int scores;
		public int crystals;
		public int xp;

		public Transform mapMarksContainer;
		public Text infoText;

		void Awake () {

			scores = PlayerPrefs.GetInt ("scores");
			crystals = PlayerPrefs.GetInt ("crystals");
			xp = PlayerPrefs.GetInt ("xp");

		}

		/// <summary>
		/// Takes the price from the crystals when there are enough; otherwise nothing changes.
		/// </summary>
		public bool Buy (int price) {

			if (crystals < price)
				return false;

			crystals -= price;
			PlayerPrefs.SetInt ("crystals", crystals);
			return true;
		}

		public void AddMoney (int amount) {

			crystals += amount;
			PlayerPrefs.SetInt ("crystals", crystals);
		}

		public void ShowInfo (string info) {

			infoText.text = info;
		}
	}
}
