/*
 * Starts its child blocks in turn, one every Session.blockInterval seconds, beginning at a random
 * child and wrapping after the last. Spawning starts at once when the tutorial pref is 1.
 * Otherwise it waits for HideTutorial, which sets that pref so later runs skip the panel.
 * BoatCrash stops new spawns, but blocks already running keep moving.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlockManager : MonoBehaviour
{
	float counter;
	List<Block> blockList = new List<Block> ();
	int blockIndex;
	bool run;
	public static BlockManager instance;
	public Transform tutorialPanel;
	public Text tutoRight;
	public Text tutoLeft;
	public Text okLabel;

	private void Awake ()
	{
		instance = this;
		blockIndex = Random.Range (0, transform.childCount);
		for (int i = 0; i < transform.childCount; i++) {
			blockList.Add (transform.GetChild (i).GetComponent<Block> ());
		}

		if (PlayerPrefs.GetInt("tutorial")==1) {
			run = true;
			NextBlock ();
		} else {
			run = false;
			tutoRight.text = Session.GetWord (10);
			tutoLeft.text = Session.GetWord (11);
			okLabel.text = Session.GetWord (12);
			tutorialPanel.gameObject.SetActive (true);
			Debug.Log ("tutorial paused");
		}
	}

	void Update ()
	{
		if (run) {
			counter += Time.deltaTime;
			if (counter >= Session.blockInterval) {
				counter = 0f;
				NextBlock ();
			}
		}
	}

	private void NextBlock ()
	{
		blockList [blockIndex].StartRun ();
		blockIndex++;
		// Wraps the index: with 5 children, index 4 starts, becomes 5 and resets to 0.
		if (blockIndex == blockList.Count) {
			blockIndex = 0;
		}
	}

	public void BoatCrash ()
	{
		run = false;		
	}

	public void HideTutorial ()
	{
		tutorialPanel.gameObject.SetActive (false);
		PlayerPrefs.SetInt ("tutorial", 1);
		run = true;
		NextBlock ();
	}
}
