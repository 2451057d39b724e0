/*
 * Runs one sailing round. Awake activates the saved boat among boatRoot's children and keeps one
 * sea variant based on the lowgpu pref. For wood, surfboard and jetski boats it also collects each
 * child's collider and rigidbody for a later break-up. Each frame, a touch on the left or right
 * half turns the camera pivot and tilts the boat, while distance grows with Session.blockSpeed.
 * BoatCollision stops control, plays the boat's crash, slows time and after a delay shows the end
 * screen, which saves stars and best distance and counts them up. Leaving the scene first shows
 * the interstitial ad if it has loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class Controller : MonoBehaviour
{
	public Transform camPivot;
	float torqueDir;
	public Transform boatRoot;
	public Transform boatSelected;
	public Transform boatTrail;
	public Transform boatDust;
	public Transform boatSplat;
	public Transform boatExplode;
	float boatRot;
	public static Controller instance;
	/// <summary>
	/// Cleared by BoatCollision; it stops input and distance, but the rotation lines below still
	/// run every frame.
	/// </summary>
	bool canControl;
	float distanceCounter;
	public Transform seaHigh;
	public Transform seaLow;
	InterstitialAd interstitial;

	public float torqueSpeed;
	public float boatRotSpeed;
	public float torqueInterval;
	public float maxTorque;
	public float boatRotInterval;
	public float pitch;

	public Transform endScreen;
	public Transform sea;
	public Transform blockManager;
	public Transform sessionScore;
	public Transform distance;
	public Transform bestDistance;
	public Transform godRay;

	List<Collider> colList = new List<Collider> ();
	List<Rigidbody> rigidList = new List<Rigidbody> ();

	bool end;
	int stars;

	public Text currentScore;
	public Text currentDistance;
	public Text bestTxt;
	public Text homeTxt;
	public Text sailTxt;
	public Text moreGamesTxt;
	public Transform loading;

	private void Awake ()
	{
		// Play runs at 1.2× speed; the crash drops it to 0.7 and the end screen sets 1.
		Time.timeScale = 1.2f;
		instance = this;

		int n = PlayerPrefs.GetInt ("boat");

		if (PlayerPrefs.GetInt ("lowgpu") == 1) {
			Destroy (seaHigh.gameObject);
			seaLow.gameObject.SetActive (true);
		} else {
			Destroy (seaLow.gameObject);
			seaHigh.gameObject.SetActive (true);
		}
		// Only child n is activated; the other children are left as they are.
		for (int i = 0; i < boatRoot.childCount; i++) {
			if (i != n) {
				continue;
			}
			boatSelected = boatRoot.GetChild (i);
			boatSelected.gameObject.SetActive (true);
		}
		if (boatSelected == null) {
			Debug.LogError ("boat " + n + " not found");
		}

		// Inflatables collect no physics lists, so their crash uses an animation instead of a
		// break-up.
		switch (boatSelected.GetComponent<BoatStatus> ().type) {
		case BoatType.wood:

			PopulatePhysicsObjectsLists ();

			break;

		case BoatType.inflatable:

			boatSelected.GetChild (0).GetComponent<Renderer> ().material.SetFloat ("_Distance", 5f);

			break;

		case BoatType.surfboard:

			PopulatePhysicsObjectsLists ();

			break;

		case BoatType.jetski:

			PopulatePhysicsObjectsLists ();

			break;
		}

		distanceCounter = 0f;
		boatTrail.gameObject.SetActive (true);
		boatDust.gameObject.SetActive (false);
		boatSplat.gameObject.SetActive (false);
		canControl = true;

		homeTxt.text = Session.GetWord (7);
		bestTxt.text = Session.GetWord (5);
		sailTxt.text = Session.GetWord (2);
		moreGamesTxt.text = Session.GetWord (6);
	}

	void Start ()
	{
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd (request);
	}

	/// <summary>
	/// Adds one collider and one rigidbody per child, in child order; WoodCrash and Explode later
	/// enable them.
	/// </summary>
	void PopulatePhysicsObjectsLists ()
	{
		for (int i = 0; i < boatSelected.transform.childCount; i++) {
			colList.Add (boatSelected.GetChild (i).GetComponent<Collider> ());
		}

		for (int i = 0; i < boatSelected.transform.childCount; i++) {
			rigidList.Add (boatSelected.GetChild (i).GetComponent<Rigidbody> ());
		}
	}

	void Update ()
	{
		if (canControl) {

			// Distance grows in the same units as block travel: blockSpeed 20 for 3 s adds 60.
			distanceCounter += Time.deltaTime * Session.blockSpeed;
			if (Input.touchCount > 0) {
				Touch touch = Input.touches [0];
				// Screen.width / 2 is integer division; a touch exactly on that x takes neither
				// branch, and nothing eases back that frame.
				float middle = Screen.width / 2;
				if (touch.position.x < middle) {
					// Each frame moves torque one torqueInterval step toward maxTorque: interval
					// 0.5 and max 2 reach full turn in four frames. The tilt grows by boatRotSpeed
					// per frame until the clamp.
					torqueDir = Mathf.MoveTowards (torqueDir, maxTorque, torqueInterval);
					boatRot += boatRotSpeed;
				} else if (touch.position.x > middle) {
					torqueDir = Mathf.MoveTowards (torqueDir, -maxTorque, torqueInterval);
					boatRot -= boatRotSpeed;
				}
			} else {
				// With no touch, both ease back toward zero, each at its own interval.
				torqueDir = Mathf.MoveTowards (torqueDir, 0f, torqueInterval);
				boatRot = Mathf.MoveTowards (boatRot, 0f, boatRotInterval);
			}
		}

		// Applied every frame regardless of canControl; BoatCollision zeroes torqueDir so the turn
		// stops at the crash.
		camPivot.Rotate (new Vector3 (0f, torqueDir, 0f));
		// Tilt stays within ±40 degrees on z.
		boatRot = Mathf.Clamp (boatRot, -40f, 40f);
		boatRoot.localEulerAngles = new Vector3 (boatRoot.localEulerAngles.x, boatRoot.localEulerAngles.y, boatRot);
		if (end) {
			// After the end screen opens, steady torque on the pivot's rigidbody keeps the view
			// spinning.
			camPivot.GetComponent<Rigidbody> ().AddTorque (new Vector3 (0f, 0.1f, 0f));
		}
	}

	public void BoatCollision ()
	{
		canControl = false;
		torqueDir = 0f;
		boatTrail.gameObject.SetActive (false);
		switch (boatSelected.GetComponent<BoatStatus> ().type) {
		case BoatType.wood:

			WoodCrash ();

			break;

		case BoatType.inflatable:

			boatSplat.gameObject.SetActive (true);
			var anim = boatSelected.GetComponent<Animator> ();
			anim.Play ("explode");
			SoundManager.instance.Play (7);

			break;

		case BoatType.surfboard:
			
			WoodCrash ();

			break;

		case BoatType.jetski:
			
			Explode ();

			break;

				
		}

		// The 2 s delay is in scaled time, so at the 0.7 set next it lasts about 2.9 real seconds.
		Invoke ("ShowEndScreen", 2f);

		Time.timeScale = 0.7f;
	}

	void WoodCrash ()
	{
		SoundManager.instance.Play (5);

		boatDust.gameObject.SetActive (true);
		// Detaching frees the pieces to fall apart from boatRoot, which keeps applying tilt.
		boatSelected.parent = null;
		foreach (var col in colList) {
			col.enabled = true;
		}
		foreach (var rigid in rigidList) {
			rigid.isKinematic = false;
		}
	}

	void Explode ()
	{
		SoundManager.instance.Play (6);
		boatExplode.gameObject.SetActive (true);
		boatSelected.parent = null;
		foreach (var col in colList) {
			col.enabled = true;
		}
		foreach (var rigid in rigidList) {
			rigid.isKinematic = false;
		}
	}

	private void ShowEndScreen ()
	{
		Time.timeScale = 1f;
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		// Stars won this round are the session total minus the saved total: 57 now and 50 saved
		// gives 7. Saving next makes 57 the baseline.
		stars = Session.coins - PlayerPrefs.GetInt ("coins");
		PlayerPrefs.SetInt ("coins", Session.coins);
		endScreen.gameObject.SetActive (true);
		sessionScore.gameObject.SetActive (true);
		distance.gameObject.SetActive (true);
		boatSelected.gameObject.SetActive (false);
		boatRoot.gameObject.SetActive (false);
		sea.gameObject.SetActive (false);
		blockManager.gameObject.SetActive (false);
		godRay.gameObject.SetActive (true);
		end = true;
		StartCoroutine (StarsCounter ());

		// Compares the float distance with the saved int, then stores it truncated.
		if (distanceCounter > PlayerPrefs.GetInt ("distance")) {
			bestDistance.gameObject.SetActive (true);
			PlayerPrefs.SetInt ("distance", (int)distanceCounter);
		} else {
			bestDistance.gameObject.SetActive (false);
		}
	}

	IEnumerator StarsCounter ()
	{
		for (int i = 1; i <= stars; i++) {
			currentScore.text = "" + i;
			// Yields before each step, so the count rises by one per step rather than all at once.
			yield return new WaitForSeconds (0f);
		}
		StartCoroutine (DistanceCounter ());
	}

	IEnumerator DistanceCounter ()
	{
		// Counts up in steps of 5, then writes the exact truncated value: 23 shows 0, 5, 10, 15,
		// 20, then 23.
		for (int i = 0; i < (int)distanceCounter; i += 5) {
			currentDistance.text = "" + i;
			yield return new WaitForSeconds (0f);
		}
		currentDistance.text = "" + (int)distanceCounter;
	}

	void MainMenuAct (object sender, System.EventArgs args)
	{		
		loading.gameObject.SetActive (true);
		interstitial.Destroy ();		
		SceneManager.LoadScene ("StartScreen");
	}

	public void MoreGamesClick ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio&hl=en");
	}

	public void MainMenuClick ()
	{
		// The close handler is attached after Show; the scene loads when the ad closes, or at once
		// if no ad has loaded.
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			interstitial.OnAdClosed += MainMenuAct;
		} else {
			loading.gameObject.SetActive (true);
			interstitial.Destroy ();
			SceneManager.LoadScene ("StartScreen");
		}
	}

	void RestartAct (object sender, System.EventArgs args)
	{		
		loading.gameObject.SetActive (true);
		interstitial.Destroy ();		
		SceneManager.LoadScene ("Main");
	}

	public void RestartButtonClick ()
	{
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
			interstitial.OnAdClosed += RestartAct;
		} else {
			loading.gameObject.SetActive (true);
			interstitial.Destroy ();
			SceneManager.LoadScene ("Main");
		}	
	}
}
