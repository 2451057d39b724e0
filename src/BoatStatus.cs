/*
 * Holds one boat's state. VerifyPrefs unlocks boat 0 and any other boat whose "boat"+index pref is
 * 1. Display names come from word 13 plus the index.
 */
using UnityEngine;

public class BoatStatus : MonoBehaviour
{
	public int boatIndex;
	public bool locked;
	public string name;
	public int coins;
	public BoatType type;
	public bool rateUs;
	public bool moreStars;

	public void VerifyPrefs ()
	{
		if (PlayerPrefs.GetInt ("boat" + boatIndex) == 1 || boatIndex == 0) {
			locked = false;
		} else {
			locked = true;
		}
	}

	public void SetName (int wordIndex)
	{
		name = Session.GetWord (wordIndex);
	}

	public string GetName ()
	{
		return Session.GetWord (boatIndex + 13);
	}
}
