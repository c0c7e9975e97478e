using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR {
	public class DailyReward : MonoBehaviour {

		public Image[] dayImages;
		public Image todayImage;

		public int currentDay = 0;

		/// <summary>
		/// The same date keeps the saved day, the next date moves it on one (wrapping after the last
		/// image), a longer gap starts again at 0.
		/// </summary>
		private void GetCurrentDay()
		{
			string today = System.DateTime.Today.ToString ("yyyy-MM-dd");
			string lastVisit = PlayerPrefs.GetString ("dailyRewardDate");
			currentDay = PlayerPrefs.GetInt ("dailyRewardDay");

			if (lastVisit != today) {
				bool nextDay = lastVisit == System.DateTime.Today.AddDays (-1).ToString ("yyyy-MM-dd");
				currentDay = nextDay ? (currentDay + 1) % dayImages.Length : 0;
				PlayerPrefs.SetInt ("dailyRewardDay", currentDay);
				PlayerPrefs.SetString ("dailyRewardDate", today);
			}
		}

		// Use this for initialization
		void Start () {

			// currentDay must stay within dayImages, or the lookup below throws.
			GetCurrentDay ();

			todayImage.sprite = dayImages[currentDay].sprite;

		}
	
	}
}
