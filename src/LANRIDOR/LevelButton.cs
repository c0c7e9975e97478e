/*
 * Shows a level select button as locked or open with 0 to 3 stars, and loads the Game scene for
 * its level.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LANRIDOR {
	public class LevelButton : MonoBehaviour {

		public int levelNumber;

		public Text textLevelNumber;

		public Sprite spriteButtonOpened;
		public Sprite spriteButtonLocked;

		public Image locker;

		public GameObject needInfo;
		public GameObject buyLevel;
		public GameObject starsBack;



		public GameObject[] starsOpened;
		public GameObject[] starsLocked;

		public bool[] needInfoFlags;

		public bool[] buyLevelFlags;


		public void LoadLevel () {

			

			Time.timeScale = 1.0f;

			// Stores the chosen level number for the scene that loads next.
			PlayerPrefs.SetInt ("levelCurrent", levelNumber);

			Debug.Log ( "<color=yellow><b><i>Уровень " + levelNumber + " загружен</i></b></color>" );

			//выброс на уровень
			Application.LoadLevel("Game");
		}

		public void SetStars (int n) {

			// -1 means locked. The flag arrays are indexed from 0 while levels start at 1, so
			// level 1 reads index 0.
			if (n == -1) {

				starsBack.SetActive (false);

				needInfo.SetActive (false);
				buyLevel.SetActive (false);

				if (needInfoFlags [levelNumber-1] == true)
					needInfo.SetActive (true);

				if (buyLevelFlags [levelNumber-1] == true)
					buyLevel.SetActive (true);

				GetComponent <Image> ().sprite = spriteButtonLocked;

				for (int i = 0; i < 3; i++) {

					starsOpened [i].SetActive (false);
					starsLocked [i].SetActive (false);
				}

				// Turning off the Button component stops clicks on a locked level.
				GetComponent <Button> ().enabled = false;
				textLevelNumber.text = string.Empty;

			} else {

				locker.GetComponent <Image> ().enabled = false;

				needInfo.SetActive (false);
				buyLevel.SetActive (false);

				GetComponent <Image> ().sprite = spriteButtonOpened;

				// For n = 2, locked stars 0 and 1 are hidden, opened stars 0 and 1 are shown and
				// opened star 2 is hidden.
				for (int i = 0; i <= n-1; i++) {

					starsLocked [i].SetActive (false);
				}


				for (int i = 0; i < n; i++) {

					starsOpened [i].SetActive (true);
				}

				for (int i = n; i < 3; i++) {

					starsOpened [i].SetActive (false);
				}

				textLevelNumber.text = levelNumber.ToString();

			}
		}
	}
}
