// Stand-ins for the two ad networks (UnityEngine.Advertisements, GoogleMobileAds.Api): no ad service is
// reached. A rewarded video is ready one second of game time after Initialize; an interstitial is loaded
// one second after LoadAd. Showing one prints a line; its result, or its closing, comes at the end of
// the frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		// What a shown video ends with; a test may ask for Skipped.
		public static ShowResult watched;
		static float readyAt;

		internal static void Reset ()
		{
			watched = ShowResult.Finished;
			readyAt = float.MaxValue;
		}

		public static void Initialize (string gameId)
		{
			readyAt = Time.time + 1f;
		}

		public static bool IsReady ()
		{
			return Time.time >= readyAt;
		}

		public static void Show (ShowOptions options)
		{
			ShowResult result = IsReady () ? watched : ShowResult.Failed;
			Engine.Print (result == ShowResult.Failed ? "(no video is ready)" : "(a rewarded video plays)");
			readyAt = float.MaxValue;
			Engine.AtEndOfFrame (() => options.resultCallback (result));
		}
	}
}

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class InterstitialAd
	{
		float loadedAt = float.MaxValue;

		public event EventHandler<EventArgs> OnAdClosed;

		public InterstitialAd (string adUnitId)
		{
		}

		public void LoadAd (AdRequest request)
		{
			loadedAt = UnityEngine.Time.time + 1f;
		}

		public bool IsLoaded ()
		{
			return UnityEngine.Time.time >= loadedAt;
		}

		public void Show ()
		{
			UnityEngine.Engine.Print ("(an interstitial ad shows, then closes)");
			loadedAt = float.MaxValue;
			UnityEngine.Engine.AtEndOfFrame (() => OnAdClosed?.Invoke (this, EventArgs.Empty));
		}

		public void Destroy ()
		{
		}
	}
}
