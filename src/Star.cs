/*
 * Spinning pickup that, on Dissolve, plays clip 4, disables its collider and flies toward the main
 * camera while growing. After two seconds CancelDissolve hides it and restores its position, scale
 * and collider. OnEnable shows it again.
 */
using UnityEngine;

public class Star : MonoBehaviour {

    private Vector3 initialPosition;
    private Collider collider;
    public MeshRenderer meshRend;
    bool dissolve;

	void Awake () {
        initialPosition = transform.localPosition;
        collider = GetComponent<Collider>();
        meshRend = GetComponent<MeshRenderer>();
	}

    void OnEnable(){
        meshRend.enabled = true;
    }
	
	// Update is called once per frame
	void Update () {

        transform.Rotate(0,10,0);

        if(dissolve){
            // Moves 0.4 units and grows 0.1 per frame, so the effect depends on frame rate.
            transform.position = Vector3.MoveTowards(transform.position, Camera.main.transform.position,0.4f);
            transform.localScale += new Vector3(0.1f,0.1f,0.1f);
        }
    }

    public void Dissolve(){
        SoundManager.instance.Play(4);
        collider.enabled = false;
        dissolve = true;
        Invoke("CancelDissolve",2f);
    }

    void CancelDissolve(){
        meshRend.enabled = false;
        dissolve = false;
        transform.localPosition = initialPosition;
        transform.localScale = Vector3.one;
        collider.enabled = true;
    }
}
