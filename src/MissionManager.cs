/*
 * Lazily found scene singleton holding the missions that Mission.Progress advances; Reset zeroes
 * every mission's progress but keeps goals.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

	private static MissionManager instance;

	public static MissionManager Instance {

		get{

			if(instance == null){
				instance = FindObjectOfType<MissionManager> ();
			}

			return instance;
		}
	}

	public Mission[] missions;

	public void Reset () {

		foreach (Mission mission in missions)
			mission.progress = 0;
	}
}
