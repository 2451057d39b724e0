/*
 * Shows a rewarded video through Unity Ads and pays out stars when it finishes. Awake initializes
 * the ads service and starts a coroutine that checks every 2 s until a video is ready, then swaps
 * the "no ads" object for the "ads ready" one. ShowAds plays at most one video at a time. Its
 * result callback rewards the player only on Finished, then initializes again and restarts the
 * check. The reward hides the boat-selection UI, adds three stars and restores the UI 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;
	string gameId = string.Empty;
	/// <summary>
	/// Blocks ShowAds from starting a second video until the result callback for the current one
	/// arrives.
	/// </summary>
	bool videocalled = false;

	public GameObject noads;
	public GameObject adsReady;

	public GameObject stars;
	public GameObject infoBox;
	public GameObject selectBoatBtn;
	public GameObject boats;
	public GameObject boatName;
	public Text totalStars;

	void Awake ()
	{
		instance = this;
		gameId = "YOUR_UNITY_ADS_GAME_ID";

		Advertisement.Initialize (gameId);
		StartCoroutine (CheckVideoAvailable ());

		noads.SetActive (true);
		adsReady.SetActive (false);
	}

	public void ShowAds ()
	{
		if (!videocalled) {			
			videocalled = true;
			ShowOptions opt = new ShowOptions ();
			opt.resultCallback = HandleShowResult;
			Advertisement.Show (opt);
		}
	}

	private void HandleShowResult (ShowResult result)
	{
		if (result == ShowResult.Finished) {
			Debug.Log ("Video completed - Offer a reward to the player");
			RewardPlayer ();
		} else if (result == ShowResult.Skipped) {
			Debug.LogWarning ("Video was skipped - Do NOT reward the player");
		} else if (result == ShowResult.Failed) {
			Debug.LogError ("Video failed to show");
		}
		// Cleared for every result, including Skipped and Failed, so the player can ask for
		// another video.
		videocalled = false;
		Advertisement.Initialize (gameId);
		StartCoroutine (CheckVideoAvailable ());
	}

	IEnumerator CheckVideoAvailable ()
	{
		while (!Advertisement.IsReady ()) {
			yield return new WaitForSeconds (2f);
		}
		adsReady.SetActive (true);
		noads.SetActive (false);
	}

	public void RewardPlayer ()
	{
		stars.gameObject.SetActive (true);
		infoBox.gameObject.SetActive (true);
		infoBox.transform.GetChild (0).GetComponent<Text> ().color = Color.white;
		selectBoatBtn.SetActive (false);
		boats.SetActive (false);
		boatName.SetActive (false);
		SoundManager.instance.Play (3);
		StartCoroutine (IncreaseStarsTotal ());
	}

	private void CloseReward ()
	{
		stars.gameObject.SetActive (false);
		infoBox.gameObject.SetActive (false);
		selectBoatBtn.SetActive (true);
		boats.SetActive (true);
		boatName.SetActive (true);
	}

	/// <summary>
	/// Adds exactly 3 stars, one every 0.3 s after a 0.8 s delay, then closes the reward panel 3 s
	/// later. Each star is saved as it is added.
	/// </summary>
	IEnumerator IncreaseStarsTotal ()
	{
		int counter = 3;
		yield return new WaitForSeconds (0.8f);
		while (counter > 0) {
			counter--;
			Session.coins++;
			PlayerPrefs.SetInt ("coins", Session.coins);
			totalStars.text = "" + Session.coins;
			yield return new WaitForSeconds (0.3f);
		}
		// CloseReward is private and found by name, so renaming it breaks this call without a
		// compile error.
		Invoke ("CloseReward", 3f);
	}
}
