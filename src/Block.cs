/*
 * Once started, a block climbs its local y at Session.blockSpeed and stops at 70 units. Each start
 * resets it to 0, gives it a random whole-degree yaw from -45 to 44 and shows its star again.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	float yPos;
	public bool run;
	public Star star;

	public void StartRun ()
	{
		run = true;
		yPos = 0f;
		transform.rotation = Quaternion.Euler (new Vector3 (0f, Random.Range (-45, 45), 0f));
		star.GetComponent<MeshRenderer> ().enabled = true;
	}

	public void StopRun ()
	{
		run = false;
	}

	void Update ()
	{
		if (run) {
			yPos += Time.deltaTime * Session.blockSpeed;
			if (yPos >= 70f) {
				StopRun ();
			}
			transform.localPosition = new Vector3 (0f, yPos, 0f);
		}
	}
}
