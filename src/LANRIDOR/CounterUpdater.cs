/*
 * Every frame it writes the score, crystal or XP count into the Text on the same object, as
 * counterType selects. If a GameManager exists in the scene, the values come from it; if not, they
 * come from the scene's MenuManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR {
	public class CounterUpdater : MonoBehaviour {

		public CounterType counterType;

		private MenuManager mm;
		private GameManager gm;
		private bool isGame = false;

		private Text text;

		// Use this for initialization
		void Start () {

			mm = FindObjectOfType<MenuManager>();
			gm = FindObjectOfType<GameManager>();

			// A GameManager in the scene marks gameplay, so Update reads its values rather than
			// the menu's.
			if (gm != null)
				isGame = true;

			text = GetComponent <Text> ();
	
		}
	
		// Update is called once per frame
		void Update () {
		
			if (counterType == CounterType.Scores) {

				text.text = (isGame == false) ? mm.scores.ToString() : gm.scores.ToString();

			} else if (counterType == CounterType.Crystals) {
				
				text.text = (isGame == false) ? mm.crystals.ToString () : gm.crystals.ToString () ;

			} else if (counterType == CounterType.Xp) {

				text.text = (isGame == false) ? mm.xp.ToString() : gm.xp.ToString() ;
			}
		}
	}
}
