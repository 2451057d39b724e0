/*
 * Plays whole runs through typed commands: the tutorial, steering, meeting a star or a rock, the
 * end screen and the restart and home paths. The constructor calls Game.Start before each test.
 * Play.Sail and Play.Aim turn the rising block so that about 10.5 s later the boat meets its star
 * (yaw 0) or its rock (yaw -30).
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	public RunTests ()
	{
		Game.Start ();
	}

	[Fact]
	public void TutorialHoldsTheBlocksUntilOk ()
	{
		Assert.Contains ("Touch the right side to turn right\nTouch the left side to turn left\n", Play.Run ("tap SAIL", "wait 2"));
		// While the tutorial shows, no block runs, even after 2 s.
		Assert.DoesNotContain (Engine.All<Block> (), b => b.run);
		Play.Run ("tap OK");
		Assert.Equal (1, PlayerPrefs.GetInt ("tutorial"));
		Play.Aim (180f);
		// Turned by yaw 180, the first block lets the boat pass, and by 9.3 s a second block is
		// running.
		Play.Run ("wait 9.3");
		Assert.Equal (2, Engine.All<Block> ().Count (b => b.run));

		Controller.instance.RestartButtonClick ();
		// The tutorial flag saved by OK keeps the text from coming back after a restart, which
		// leaves a single running block.
		Assert.DoesNotContain ("Touch", Play.Run ("wait 0.1"));
		Assert.Single (Engine.All<Block> (), b => b.run);
	}

	[Fact]
	public void SteeringTiltsUpTo40AndEasesBack ()
	{
		Play.Run ("tap SAIL", "tap OK");
		Assert.Contains ("heading 35, tilt 40\n", Play.Run ("left 1"));
		// With no key held, the tilt eases from 40 back to 0 while the heading still moves from 35
		// to 45.
		Assert.Contains ("heading 45, tilt 0\n", Play.Run ("wait 1"));
		Assert.Contains ("heading 11, tilt -40\n", Play.Run ("right 1"));
	}

	[Fact]
	public void MeetingAStarAddsOneAndHidesItLater ()
	{
		Block block = Play.Sail (0f);
		Assert.Contains ("(sound: star)", Play.Run ("wait 10.5"));
		Assert.Equal (1, Session.coins);
		Assert.True (block.star.meshRend.enabled);
		Play.Run ("wait 2");
		Assert.False (block.star.meshRend.enabled);
		block.StartRun ();
		Assert.True (block.star.meshRend.enabled);
	}

	[Fact]
	public void CrashFollowsTheBoatType ()
	{
		Play.Sail (-30f);
		Assert.Contains ("(sound: crash)", Play.Run ("wait 10.5"));
		Assert.True (Controller.instance.boatDust.gameObject.activeSelf);
		Transform boat = Controller.instance.boatSelected;
		Assert.Equal (2, boat.childCount);
		// The boat's two parts get enabled colliders and non-kinematic bodies, so they fall apart
		// under physics.
		for (int i = 0; i < boat.childCount; i++) {
			Assert.True (boat.GetChild (i).GetComponent<Collider> ().enabled);
			Assert.False (boat.GetChild (i).GetComponent<Rigidbody> ().isKinematic);
		}
		Assert.Equal (0.7f, Time.timeScale);

		// Saving boat 1 before the restart makes the next crash play boat 1's explode animation
		// with a pop and a splat instead of dust.
		PlayerPrefs.SetInt ("boat", 1);
		Controller.instance.RestartButtonClick ();
		Play.Run ("wait 0.1");
		Play.Aim (-30f);
		string crash = Play.Run ("wait 10.5");
		Assert.Contains ("(boat 1 plays explode)\n(sound: pop)", crash);
		Assert.True (Controller.instance.boatSplat.gameObject.activeSelf);
	}

	[Fact]
	public void EndScreenCountsStarsAndKeepsTheBestDistance ()
	{
		Play.Sail (0f);
		Play.Run ("wait 10");
		Play.Aim (-30f);
		string end = Play.Run ("wait 13");
		int best = PlayerPrefs.GetInt ("distance");
		Assert.InRange (best, 60, 70);
		Assert.Contains ("stars won: 1\ndistance: " + best + "\nBEST\n[HOME] [SAIL] [MORE GAMES]", end);
		Assert.Equal (1, PlayerPrefs.GetInt ("coins"));

		Play.Run ("tap SAIL");
		Play.Aim (-30f);
		// A run that meets only the rock ends with a distance in the thirties, so the saved best
		// stays unchanged.
		Assert.Matches ("stars won: 0\ndistance: 3\\d\n\\[HOME\\]", Play.Run ("wait 13"));
		Assert.Equal (best, PlayerPrefs.GetInt ("distance"));
	}

	[Fact]
	public void HomeAfterTheInterstitial ()
	{
		Play.Sail (-30f);
		Assert.Contains ("[HOME] [SAIL] [MORE GAMES]", Play.Run ("wait 13"));
		string home = Play.Run ("tap HOME");
		Assert.Contains ("(an interstitial ad shows, then closes)\n== StartScreen ==", home);
		Assert.Contains ("boat: Raft", home);
	}

	[Fact]
	public void SailWithNoInterstitialLoadedShowsLoading ()
	{
		Play.Run ("tap SAIL", "wait 0.1");
		Controller.instance.RestartButtonClick ();
		Assert.True (Controller.instance.loading.gameObject.activeSelf);
		Assert.DoesNotContain ("interstitial", Play.Run ("wait 0.1"));
		Assert.False (Controller.instance.loading.gameObject.activeSelf);
		Assert.Equal ("Main", Engine.scene);
	}
}
