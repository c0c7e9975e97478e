/*
 * Spawns enemy bots at every waypoint and a set number of allies at random ally points, then keeps
 * bots near the player active and the rest inactive. Each frame Update checks one slice of
 * botCheckStep entries from the bots list, moving to the next slice and wrapping to the first,
 * then spawns further bots. Start must run after Player.Instance exists, and it sets the squared
 * range before Initialize because CheckBot reads it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotManager : MonoBehaviour {

	private static BotManager instance;

	/// <summary>
	/// Looks up the scene's BotManager on first access and caches it; it stays null while none
	/// exists.
	/// </summary>
	public static BotManager Instance {

		get{

			if(instance == null){
				instance = FindObjectOfType<BotManager> ();
			}

			return instance;
		}
	}

	public int currentStep;

	public float maxBotDistance = 30f;
	public int maxBots = 200;
	public int allysCount = 5;
	public int botCheckStep = 10;

	public Transform wayPointsContainer;
	[HideInInspector]public Transform[] wayPoints;

	public Transform allysPointsContainer;
	[HideInInspector]public Transform[] allysPoints;

	[HideInInspector]public List<Bot> bots;

	private float sqrMaxBotDistance;
	private Transform player;
	private Transform botContainer;

	void Awake () {
		
		wayPoints = wayPointsContainer.Childs ();
		allysPoints = allysPointsContainer.Childs ();

	}

	// Use this for initialization
	void Start () {

		botContainer = new GameObject("BotsContainer").transform;
		player = Player.Instance.transform;
		sqrMaxBotDistance = maxBotDistance * maxBotDistance;

		Initialize ();

	}

	void Update () {

		// Slice start: with botCheckStep 10 and currentStep 2, indices 20 to 29 are checked,
		// stopping early at the end of the list.
		int startStep = currentStep * botCheckStep;

		for (int i = startStep; i < startStep + botCheckStep; i++) {
			
			if (bots.Count <= i)
				break;
			else
				CheckBot (bots [i]);

		}

		currentStep++;

		// With 25 bots, steps 0 to 2 cover 0–9, 10–19 and 20–24, and then 30 > 25 resets to 0;
		// with exactly 20, step 2 checks nothing before the reset.
		if (currentStep * botCheckStep > bots.Count)
			currentStep = 0;

		InstantiateBots ();

	}

	private void Initialize () {

		foreach (Transform point in wayPoints) {
			GameObject bot = Instantiate (GamePrefabs.Instance.bots.RandomItem (), point.position, point.rotation, botContainer);
			CheckBot (bot);
		}

		for (int i = 0; i < allysCount; i++) {
			Transform point = allysPoints.RandomItem ();
			GameObject bot = Instantiate (GamePrefabs.Instance.allys.RandomItem (), point.position, point.rotation, botContainer);
			CheckBot (bot);
		}

	}


	private void InstantiateBots () {

		// The bound is recomputed each pass, so this runs maxBots minus bots.Count times.
		for (int i = 0; i < maxBots - bots.Count; i++) {

			GameObject bot = Instantiate (GamePrefabs.Instance.bots.RandomItem (), wayPoints.RandomItem ().position, Quaternion.identity, botContainer);

			CheckBot (bot);

		}
	}

	private void CheckBot (Bot bot) {
		CheckBot (bot.gameObject);
	}

	private void CheckBot (GameObject bot) {

		// Comparing squared lengths avoids a square root; sqrMaxBotDistance holds the matching
		// squared range.
		float sqrDist = (player.position - bot.transform.position).sqrMagnitude;

		if (sqrDist > sqrMaxBotDistance) {
			bot.SetActive (false);
		} else {
			bot.SetActive (true);
		}
		
	}
}
