using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR {
	public class DailyReward : MonoBehaviour {

		public Image[] dayImages;
		public Image todayImage;

		public int currentDay = 0;

		private void GetCurrentDay()
		{
			currentDay = 0;
		}

		// Use this for initialization
		void Start () {

			// currentDay must stay within dayImages, or the lookup below throws.
			GetCurrentDay ();

			todayImage.sprite = dayImages[currentDay].sprite;

		}
	
	}
}
