/*
 * A star trigger adds one to Session.coins and dissolves the star. Any other collider reports a
 * crash to the controller and block manager, once per instance.
 */
using UnityEngine;

public class BlockCollider : MonoBehaviour
{
	bool done = false;

	private void OnTriggerEnter (Collider other)						   
	{

		if (other.tag.Equals ("star")) {			
			Session.coins++;
			other.GetComponent<Star> ().Dissolve ();
		} else {
			if (!done) {
				done = true;
				Controller.instance.BoatCollision ();
				BlockManager.instance.BoatCrash ();
			}
		}
	}
}
