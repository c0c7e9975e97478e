/*
 * Empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;


namespace LANRIDOR {
	public class LANRIDORMenu : MonoBehaviour {

	}
}
