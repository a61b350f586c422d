// Stand-in for the Google Play Games plug-in (a sign-in service): once activated, Social answers
// through it. Sign-in succeeds for the local player; achievements and scores reported while
// signed in are kept, and the achievements and leaderboard screens print what was kept.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		public static bool DebugLogEnabled;
		bool signedIn;
		public readonly Records kept = new Records();

		public static void Activate() {
			if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback) {
			signedIn = true;
			Debug.Log("[games] signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (signedIn) kept.achievements[achievementID] = progress;
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (signedIn && (!kept.scores.ContainsKey(board) || kept.scores[board] < score)) kept.scores[board] = score;
			callback(signedIn);
		}

		public void ShowAchievementsUI() {
			Debug.Log("[games] achievements: " + string.Join(", ", kept.achievements.Select(a => a.Key + " " + a.Value + "%")));
		}

		public void ShowLeaderboardUI() {
			Debug.Log("[games] leaderboards: " + string.Join(", ", kept.scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>What the service keeps for the player: achievement progress and best scores.</summary>
	public class Records {
		public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	}
}
