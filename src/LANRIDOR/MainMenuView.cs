/*
 * When showTopPanel is false, Awake destroys PanelTop and sets PanelMain's local position and size
 * delta to zero.
 */
using UnityEngine;

namespace LANRIDOR {
	public class MainMenuView : MonoBehaviour {

		public bool showTopPanel = false;

		void Awake ()
		{

			if (showTopPanel == false) {
				Destroy(GameObject.Find ("PanelTop"));
				
				//PanelMain
				GameObject.Find ("PanelMain").GetComponent <RectTransform> ().localPosition = Vector3.zero;
				GameObject.Find ("PanelMain").GetComponent <RectTransform> ().sizeDelta = Vector2.zero;
			}

		}

	}
}
