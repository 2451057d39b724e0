/*
 * Drives the start screen: the language choice and its saved setting, the move to Main, and the
 * boat browser with unlocking, selecting, the store link and the rewarded video. Screens are read
 * as text from Game.Show or Play.Run. Session.coins and PlayerPrefs are checked so that spending
 * and choices are shown to outlast a reload of StartScreen.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

public class StartScreenTests
{
	public StartScreenTests ()
	{
		Game.Start ();
	}

	[Fact]
	public void SessionReadsTheShippedLanguageData ()
	{
		// Clearing the private words table through reflection makes GetWord report that no
		// language is loaded. SetLanguage then reads the data for index 1, Spanish, and saves that
		// choice.
		typeof (Session).GetField ("words", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		Assert.Equal ("language not loaded", Session.GetWord (2));
		Session.SetLanguage (1);
		Assert.Equal (new[] { "NAVEGAR", "ACEPTAR", "Balsa", "Valóranos para desbloquear" },
			new[] { Session.GetWord (2), Session.GetWord (12), Session.GetWord (13), Session.GetWord (28) });
		Assert.Equal (1, PlayerPrefs.GetInt ("language"));
	}

	[Fact]
	public void GameStartsOnTheStartScreen ()
	{
		Assert.Contains ("boat: Raft\n", Game.Show ());
		Assert.EndsWith ("\n[SAIL] [LANGUAGE] [BOATS]", Game.Show ());
		Assert.StartsWith ("unknown command", Play.Run ("sial"));
	}

	[Fact]
	public void ChosenLanguageRelabelsTheScreenAndIsKept ()
	{
		Assert.Contains ("[English ✓] [Español] [OK]", Play.Run ("tap LANGUAGE"));
		string spanish = Play.Run ("tap Español");
		Assert.Contains ("[English] [Español ✓] [ACEPTAR]", spanish);
		Assert.Contains ("boat: Balsa", spanish);
		Assert.Contains ("Valóranos para desbloquear", spanish);
		Assert.Contains ("[NAVEGAR] [IDIOMA] [BARCOS]", Play.Run ("back"));

		// Reloading StartScreen keeps Spanish, read back from the saved language.
		SceneManager.LoadScene ("StartScreen");
		Play.Run ("wait 0.1");
		Assert.Contains ("[NAVEGAR] [IDIOMA] [BARCOS]", Game.Show ());
		Assert.Contains ("[English] [Español ✓] [ACEPTAR]", Play.Run ("tap IDIOMA"));
	}

	[Fact]
	public void SailShowsLoadingThenLoadsMain ()
	{
		Assert.True (Game.Tap ("SAIL"));
		// The loading object shows at once; Main and its tutorial come only after the next wait.
		Assert.True (Play.Find ("loading").activeSelf);
		Assert.Contains ("== Main ==\nTouch the right side to turn right", Play.Run ("wait 0.1"));
	}

	[Fact]
	public void BrowsingShowsTheBoatUnderTheRay ()
	{
		Assert.DoesNotContain ("[SAIL]", Play.Run ("tap BOATS"));
		// The boat browser opens through a transition, and SELECT appears only after the 1 s wait.
		Assert.Contains ("[SELECT]", Play.Run ("wait 1"));
		Assert.Contains ("selectionScreenExit", Play.Run ("tap SELECT"));
		Play.Run ("wait 1", "tap BOATS", "wait 1");
		// A swipe of -250 moves to the next boat; with 0 of 5 stars the cost is red and no button
		// shows.
		string inflatable = Play.Run ("swipe -250");
		Assert.Contains ("boat: Inflatable\ncost: 0/5 (red)", inflatable);
		Assert.DoesNotContain ("[", inflatable);
		Assert.Contains ("boat: Raft", Play.Run ("swipe 250"));
		Assert.Contains ("selectionScreenExit", Play.Run ("back"));
		Assert.Contains ("[SAIL] [LANGUAGE] [BOATS]", Play.Run ("wait 1"));
	}

	[Fact]
	public void UnlockThenSelectSailsTheNewBoat ()
	{
		Session.coins = 7;
		Assert.Contains ("cost: 7/5 (green)", Play.Run ("tap BOATS", "wait 1", "swipe -250"));
		Assert.Contains ("[SELECT]", Play.Run ("tap UNLOCK", "wait 1"));
		// Unlocking spends 5 of the 7 stars, saves the 2 left and sets boat1 to 1.
		Assert.Equal (new[] { 2, 2, 1 }, new[] { Session.coins, PlayerPrefs.GetInt ("coins"), PlayerPrefs.GetInt ("boat1") });
		Assert.Contains ("boat: Inflatable", Play.Run ("tap SELECT", "wait 1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("boat"));

		Play.Run ("tap SAIL");
		Assert.Equal (BoatType.inflatable, Controller.instance.boatSelected.GetComponent<BoatStatus> ().type);
		SceneManager.LoadScene ("StartScreen");
		Assert.Contains ("[SELECT]", Play.Run ("wait 0.1", "tap BOATS", "wait 1"));
	}

	[Fact]
	public void SwipingDuringTheUnlockCountdownSpendsTheUnlockedBoatsCost ()
	{
		Session.coins = 30;
		// The second swipe comes during the unlock countdown; 30 falling to 25 shows that a single
		// cost of 5 is taken.
		Play.Run ("tap BOATS", "wait 1", "swipe -250", "tap UNLOCK", "swipe -250");
		Assert.Equal (new[] { 25, 25 }, new[] { Session.coins, PlayerPrefs.GetInt ("coins") });
	}

	[Fact]
	public void RateUsBoatOpensTheStore ()
	{
		Assert.Contains ("[OK]", Play.Run ("tap BOATS", "wait 1", "swipe -1000"));
		Assert.Contains ("(opens market://details?id=YOUR_STORE_APP_ID)", Play.Run ("tap OK"));
	}

	[Fact]
	public void FinishedVideoGivesThreeStarsThenCloses ()
	{
		// A swipe of -1250 reaches the video boat, whose video is ready after 2 s.
		Play.Run ("tap BOATS", "wait 1", "swipe -1250", "wait 2");
		Assert.Contains ("video ready", Game.Show ());
		Assert.Contains ("You won 3 stars!", Play.Run ("tap OK"));
		// The stars count up one at a time: 2 after 1.2 s and 3 a second later, and the message
		// closes within 3 more s.
		Assert.Contains ("stars: 2", Play.Run ("wait 1.2"));
		Assert.Contains ("stars: 3", Play.Run ("wait 1"));
		Assert.Contains ("boat: Lucky Boat\nvideo ready\n[OK]", Play.Run ("wait 3"));
		Assert.Equal (new[] { 3, 3 }, new[] { Session.coins, PlayerPrefs.GetInt ("coins") });
	}

	[Fact]
	public void SkippedOrFailedVideoGivesNoStars ()
	{
		Play.Run ("tap BOATS", "wait 1", "swipe -1250");
		Advertisement.watched = ShowResult.Skipped;
		Assert.Contains ("warning: Video was skipped", Play.Run ("tap OK"));
		// A second tap right after the skip fails to show. Only after restoring Finished and
		// waiting 2 s does a video pay out.
		Assert.Contains ("error: Video failed to show", Play.Run ("tap OK"));
		Assert.Equal (0, Session.coins);
		Advertisement.watched = ShowResult.Finished;
		Assert.Contains ("You won 3 stars!", Play.Run ("wait 2", "tap OK"));
	}
}
