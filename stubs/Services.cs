// Stand-ins for the game's outside services: Google Play Games sign-in and leaderboard (never signed in),
// Unity Ads and Google Mobile Ads (nothing is ever ready), and the namespaces Tapjoy, SimpleJSON and
// UnityEngine.SceneManagement that the scripts name but don't use.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static LocalUser localUser { get; } = new LocalUser();

		public static SocialPlatform Active { get; } = new SocialPlatform();

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("ShowLeaderboardUI: not signed in");
		}

		public static void ShowAchievementsUI()
		{
			Console.WriteLine("ShowAchievementsUI: not signed in");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public sealed class LocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}
	}

	public sealed class SocialPlatform
	{
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			callback(false);
		}
	}
}

namespace GooglePlayGames
{
	public static class PlayGamesPlatform
	{
		public static void Activate()
		{
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool isSupported
		{
			get { return false; }
		}

		public static bool isInitialized
		{
			get { return false; }
		}

		public static void Initialize(string gameId, bool testMode)
		{
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId)
		{
		}
	}
}

namespace UnityEngine.SceneManagement
{
}

namespace Tapjoy
{
}

namespace SimpleJSON
{
}

public class GoogleMobileAdsScript : UnityEngine.MonoBehaviour
{
	public bool IsInterstitialLoaded
	{
		get { return false; }
	}

	public void ShowInterstitial()
	{
	}
}
