/*
 * Sets up the start screen. It caps the frame rate at 30 with vsync off, takes the third child of
 * each language row as its check mark and applies the saved language. SetLanguage shows that row's
 * check mark, sets Session's language and refills the labels by word index, including the saved
 * boat's name at 13 plus its index. StartScreenClick loads Main asynchronously behind a loading
 * overlay, and Escape closes the language screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageStartScreenManager : MonoBehaviour
{
	public Transform languageScreen;
	public Transform languageContent;
	public Transform startScreen;
	public Text[] labels;
	public TextMesh[] rateus;
	List<Transform> languageCheckList = new List<Transform> ();
	public Transform loading;

	void Awake ()
	{
		Application.targetFrameRate = 30;
		QualitySettings.vSyncCount = 0;

		for (int i = 0; i < languageContent.childCount; i++) {
			Transform checkMark = languageContent.GetChild (i).GetChild (2);
			languageCheckList.Add (checkMark);
		}

		int lang = PlayerPrefs.GetInt ("language");
		Session.SetLanguage (lang);
		SetLanguage (lang);
	}

	public void SetLanguage (int index)
	{
		foreach (Transform t in languageCheckList) {
			t.gameObject.SetActive (false);
		}
		// The index must match a language row; an unset pref reads as 0, the first row.
		languageCheckList [index].gameObject.SetActive (true);
		Session.SetLanguage (index);

		labels [0].text = Session.GetWord (2);
		labels [1].text = Session.GetWord (3);
		labels [2].text = Session.GetWord (4);
 
		labels [3].text = Session.GetWord (PlayerPrefs.GetInt ("boat") + 13);
		labels [4].text = Session.GetWord (9);
		labels [5].text = Session.GetWord (12);

		rateus [0].text = Session.GetWord (28);
		rateus [1].text = Session.GetWord (28);
	}

	public void StartScreenClick ()
	{
		loading.gameObject.SetActive (true);
		StartCoroutine (LoadAsync ());
	}

	IEnumerator LoadAsync ()
	{
		AsyncOperation scene = SceneManager.LoadSceneAsync ("Main");

		// Yields one frame at a time until the load completes; progress is not read.
		while (!scene.isDone) {			

			yield return null;
		}
	}

	public void LanguageScreenClick ()
	{
		languageScreen.gameObject.SetActive (true);
		startScreen.gameObject.SetActive (false);
	}

	public void LanguageOKBtnClick ()
	{
		languageScreen.gameObject.SetActive (false);
		startScreen.gameObject.SetActive (true);
	}

	private void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			LanguageOKBtnClick ();
		}
	}
}
