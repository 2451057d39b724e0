// This script enables the depth texture for the camera
// Attach this to the main render camera object
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableDepthBuffer : MonoBehaviour {

	public bool enable = true;

	void Start () { Set(); }

	void Set (){
		// The |= adds Depth without clearing other modes. It runs only in Start, so changing
		// enable later has no effect.
		if(enable)
		GetComponent<Camera>().depthTextureMode |= DepthTextureMode.Depth;
	}
}
