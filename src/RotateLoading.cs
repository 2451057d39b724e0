/*
 * Spins its object 10 degrees about local Z every frame.
 */
using UnityEngine;

public class RotateLoading : MonoBehaviour {
	void Update () {
        transform.Rotate(new Vector3(0,0,10));
	}
}
