// Stand-in for the Unity engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms):
// calls go to the active platform. Until a platform is activated there is no games service on
// the device, and every sign-in and report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Forwards each static call to Active, which until a platform is assigned is a built-in one
	/// that calls back false at once for sign-in, progress and scores, and whose two screens do
	/// nothing.
	/// </summary>
	public static class Social {
		static ISocialPlatform active;

		public static ISocialPlatform Active {
			get { return active ?? (active = new NoPlatform()); }
			set { active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI() {
			Active.ShowLeaderboardUI();
		}

		class NoPlatform : ISocialPlatform, ILocalUser {
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportProgress(string id, double progress, Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
