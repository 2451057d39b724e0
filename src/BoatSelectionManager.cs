/*
 * Drives the boat-selection carousel on the start screen. Awake lines the child boats up along x,
 * boatPosInterval apart, reads each boat's unlock state and places the camera rig on the saved
 * boat. While selection is open, dragging pans the rig and releasing eases it toward the boat hit
 * by a ray from the camera's forward direction. That boat decides the action button: rate, more
 * stars, unlock if affordable, or select. Selecting saves the boat index, and Escape returns to
 * the saved position; both play the exit animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NaughtyAttributes;

public class BoatSelectionManager : MonoBehaviour
{
	public float boatPosInterval;
	public Transform boatParent;
	public Transform languageBtn;
	public Transform sailBtn;
	public Transform selectBoatBtn;
	/// <summary>
	/// Rig position when selection opened; Escape brings the rig back here.
	/// </summary>
	Vector3 lastSelectedPos;
	public Transform cam;
	public Text boatName;
	List<GameObject> boatList = new List<GameObject> ();
	bool goToTargetPos;
	/// <summary>
	/// True only while selection is open and no unlock countdown runs; it gates dragging, Escape
	/// and the ray lookup.
	/// </summary>
	bool canSwipe;
	Vector3 targetPos;
	public Transform boatInfo;
	public Transform boatSelectBtn;
	public Text boatCost;
	public Text unlock;
	/// <summary>
	/// Starts at -1 so the first ray hit always fills in the UI; afterwards holds the index of the
	/// boat the buttons describe.
	/// </summary>
	int lastBoatIndex = -1;
	BoatStatus boatStatusFromRaycast;

	private void Awake ()
	{
		// Loads the saved star total before any boat cost is compared against it.
		Session.coins = PlayerPrefs.GetInt ("coins");

		int n = PlayerPrefs.GetInt ("boat");
		float pos = 0f;

		float camXposition = 0f;

		for (int i = 0; i < boatParent.childCount; i++) {
			var boat = boatParent.GetChild (i);
			boat.transform.localPosition = new Vector3 (pos, 0f, 0f);
			pos += boatPosInterval;
			boatList.Add (boat.gameObject);

			var boatStatus = boat.GetComponent<BoatStatus> ();
			boatStatus.boatIndex = i;
			boatStatus.VerifyPrefs ();
			boatStatus.SetName (13+i);

			if (boatStatus.type == BoatType.inflatable) {
				boat.GetChild (0).GetChild (0).GetComponent<Renderer> ().material.SetFloat ("_Distance", 200f);
				boat.GetChild (0).GetChild (1).GetComponent<Renderer> ().material.SetFloat ("_Distance", 200f);
			}

			// pos has already been advanced, so this holds the next slot; the line after the loop
			// subtracts one interval to land on boat n. E.g. interval 10, n 2 gives 30, then 20.
			if (n == i) {
				camXposition = pos;
			}
		}

		cam.parent.transform.position = new Vector3 (camXposition - boatPosInterval, 0f, 0f);
		targetPos = cam.parent.transform.position;
	}

	public void SelectBoatClick ()
	{
		languageBtn.gameObject.SetActive (false);
		selectBoatBtn.gameObject.SetActive (false);
		sailBtn.gameObject.SetActive (false);
		MoveCameraForSelectionBoat ();
	}

	[Button]
	void MoveCameraForSelectionBoat ()
	{
		cam.parent.GetComponent<Animator> ().Play ("selectionScreenEnter");
		SoundManager.instance.Play (0);
		// Swiping stays off until EnableSelectButton runs 1 s later.
		Invoke ("EnableSelectButton", 1f);
	}

	void MoveCameraForStartScreen ()
	{
		cam.parent.GetComponent<Animator> ().Play ("selectionScreenExit");
		boatName.text = Session.GetWord (PlayerPrefs.GetInt ("boat") + 13);
		SoundManager.instance.Play (1);
		Invoke ("EnableButtons", 1f);
	}

	void EnableButtons ()
	{
		languageBtn.gameObject.SetActive (true);
		selectBoatBtn.gameObject.SetActive (true);
		sailBtn.gameObject.SetActive (true);
	}

	void EnableSelectButton ()
	{		
		canSwipe = true;
		lastSelectedPos = cam.parent.position;
		unlock.transform.parent.gameObject.SetActive (true);
	}

	void Update ()
	{

		if (Input.GetMouseButton (0) && canSwipe) {
			goToTargetPos = false;
			if (Input.touchCount > 0) {
				// Only the first touch's delta moves the rig, scaled by frame time and 1.2; a
				// finger moving right moves the rig left. A mouse press alone moves nothing.
				cam.parent.transform.position -= new Vector3 (Input.touches [0].deltaPosition.x * Time.deltaTime * 1.2f, 0f, 0f);
			}
			// Keeps the rig between x -10 and 200.
			cam.parent.transform.position = new Vector3 (Mathf.Clamp (cam.parent.transform.position.x, -10f, 200f), 0f, 0f); 
		}		

		if (Input.GetMouseButtonUp (0) && canSwipe) {
			goToTargetPos = true;
		}

		if (goToTargetPos) {
			// Closes a fraction of the remaining gap each frame (deltaTime × 5), so the rig
			// approaches targetPos with no fixed end time.
			cam.parent.transform.position = Vector3.Lerp (cam.parent.transform.position, targetPos, Time.deltaTime * 5f);
		}

		// Escape returns to the entry position and exits before the ray check, so the boat under
		// the ray is not described again.
		if (Input.GetKeyDown (KeyCode.Escape) && canSwipe) {
			targetPos = lastSelectedPos;
			goToTargetPos = true;
			canSwipe = false;
			MoveCameraForStartScreen ();
			unlock.transform.parent.gameObject.SetActive (false);
			boatInfo.gameObject.SetActive (false);
			return;
		}

		RaycastHit hit;
		Ray ray = new Ray (cam.transform.position, cam.transform.forward);

		// The ray runs every frame, even mid-drag, so targetPos follows the boat in front of the
		// camera and the release eases onto it. Every collider the ray can reach within 1000 units
		// must carry a BoatStatus, since the next lines use it unchecked.
		if (Physics.Raycast (ray, out hit, 1000f) && canSwipe) {
			targetPos = hit.transform.localPosition;
			BoatStatus boatStatus = hit.transform.GetComponent<BoatStatus> ();
			boatStatusFromRaycast = boatStatus;
			// Same boat as last frame: the buttons are already set, so the rebuild is skipped.
			if (boatStatus.boatIndex == lastBoatIndex) {
				return;
			}

			boatName.text = boatStatus.GetName ();
			lastBoatIndex = boatStatus.boatIndex;
			// Listeners are cleared before each rebuild so only one action stays on the button.
			unlock.transform.parent.GetComponent<Button> ().onClick.RemoveAllListeners ();
			if (boatStatus.locked) {							
				boatInfo.gameObject.SetActive (false);
				boatSelectBtn.gameObject.SetActive (true);
				if (boatStatus.rateUs) {
					unlock.text = Session.GetWord (12); 
					unlock.transform.parent.GetComponent<Button> ().onClick.AddListener (RateUsClick);
				} else if (boatStatus.moreStars) {
					unlock.text = Session.GetWord (12); 
					unlock.transform.parent.GetComponent<Button> ().onClick.AddListener (MoreStarsClick);
				} else {
					boatInfo.gameObject.SetActive (true);
					boatCost.text = "" + Session.coins + "/" + boatStatus.coins;
					// With 40 stars and a cost of 30, this shows 40/30 in green and offers unlock;
					// with 20 stars it shows 20/30 in red and hides the button.
					if (Session.coins >= boatStatus.coins) {
						boatCost.color = Color.green;
						boatSelectBtn.gameObject.SetActive (true);
						unlock.text = Session.GetWord (8); 
						unlock.transform.parent.GetComponent<Button> ().onClick.AddListener (UnlockBoat);
					} else {
						boatCost.color = Color.red;
						boatSelectBtn.gameObject.SetActive (false);
					}
				}
			} else {
				boatInfo.gameObject.SetActive (false);
				boatSelectBtn.gameObject.SetActive (true);
				unlock.text = Session.GetWord (9); 
				unlock.transform.parent.GetComponent<Button> ().onClick.AddListener (SelectBoat);
			}
		}
	}

	void RateUsClick ()
	{
		Application.OpenURL ("market://details?id=YOUR_STORE_APP_ID");
	}

	void MoreStarsClick ()
	{
		AdsManager.instance.ShowAds ();
	}

	public void SelectBoat ()
	{
		// Uses the boat last hit by the ray.
		Session.boat = boatStatusFromRaycast.boatIndex;
		PlayerPrefs.SetInt ("boat", Session.boat);
		canSwipe = false;
		MoveCameraForStartScreen ();
		unlock.transform.parent.gameObject.SetActive (false);
	}

	public void UnlockBoat ()
	{
		boatStatusFromRaycast.locked = false;
		// Unlock state is keyed per boat as "boat" plus index, the key VerifyPrefs reads.
		PlayerPrefs.SetInt ("boat" + boatStatusFromRaycast.boatIndex, 1);
		PlayerPrefs.SetInt ("coins", Session.coins - boatStatusFromRaycast.coins);
		StartCoroutine (Unlock ());
	}

	IEnumerator Unlock ()
	{
		SoundManager.instance.Play (2);
		// No swiping during the countdown, so the ray keeps the boat being unlocked.
		canSwipe = false;
		unlock.transform.parent.gameObject.SetActive (false);
		// Counts the shown total down to the cost, one step every 0.02 s, only for display.
		for (int i = Session.coins; i > boatStatusFromRaycast.coins; i--) {			
			yield return new WaitForSeconds (0.02f);
			boatCost.text = i + "/" + boatStatusFromRaycast.coins;
		}
		// The stars were saved with the unlock; the session total drops after the animation.
		Session.coins -= boatStatusFromRaycast.coins;
		PlayerPrefs.SetInt ("coins", Session.coins);
		canSwipe = true;
		boatInfo.gameObject.SetActive (false);
		unlock.transform.parent.gameObject.SetActive (true);
		// Once the countdown ends, the button is rewired from unlock to select for the same boat.
		unlock.transform.parent.GetComponent<Button> ().onClick.RemoveAllListeners ();
		unlock.transform.parent.GetComponent<Button> ().onClick.AddListener (SelectBoat);
		unlock.text = Session.GetWord (9);
	}
}
