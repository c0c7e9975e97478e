/*
 * The player Animal, reachable through a lazily found, cached static Instance.
 */
using UnityEngine;

public class Player : Animal {

	private static Player instance;

	public static Player Instance {

		get{

			if(instance == null){
				instance = FindObjectOfType<Player> ();
			}

			return instance;
		}
	}
}
