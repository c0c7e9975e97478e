/*
 * Scene-wide prefab holder, found on first Instance use and cached; Instance stays null while the
 * scene has none.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour {

	private static GamePrefabs instance;

	public static GamePrefabs Instance {

		get{

			if(instance == null){
				instance = FindObjectOfType<GamePrefabs> ();
			}

			return instance;
		}
	}

	public GameObject[] bots;
	public GameObject[] allys;
	public GameObject childBot;
	public GameObject makeChildParticles;
}
