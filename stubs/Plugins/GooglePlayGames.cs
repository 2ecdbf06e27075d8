// Stand-in for the Google Play Games plug-in: no sign-in service here. Sign-in succeeds as a local
// player; achievements, scores, sign-out and the two screens are reported with [gpgs] and succeed. As
// on the service, an achievement already unlocked stays so, and reporting it again shows nothing.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_instance;
		readonly LocalPlayer m_localUser = new LocalPlayer();
		readonly System.Collections.Generic.HashSet<string> m_unlocked = new System.Collections.Generic.HashSet<string>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_instance == null) s_instance = new PlayGamesPlatform();
				return s_instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return m_localUser; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!m_unlocked.Contains(achievementID)) Debug.Log("[gpgs] achievement " + achievementID + " progress " + progress);
			if (progress >= 100) m_unlocked.Add(achievementID);
			if (callback != null) callback(true);
		}
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("[gpgs] score " + score + " to leaderboard " + board);
			if (callback != null) callback(true);
		}
		public void ShowLeaderboardUI() { Debug.Log("[gpgs] show all leaderboards"); }
		public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("[gpgs] show leaderboard " + leaderboardId); }
		public void ShowAchievementsUI() { Debug.Log("[gpgs] show achievements"); }
		public void SignOut()
		{
			m_localUser.authenticated = false;
			Debug.Log("[gpgs] signed out");
		}

		class LocalPlayer : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("[gpgs] signed in as local player");
				callback(true);
			}
		}
	}
}
