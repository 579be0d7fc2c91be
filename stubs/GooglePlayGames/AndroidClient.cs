// Stand-in for the Play Games sign-in and game service on a device (not the plug-in; no Google
// service is reached): a local player signs in at once, and the best score sent to each leaderboard
// and the achievements unlocked are kept while the program runs. The Show calls print them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
	public class AndroidClient : IPlayGamesClient
	{
		private bool authenticated;
		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		private readonly List<string> achievements = new List<string>();

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public bool IsAuthenticated()
		{
			return authenticated;
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
			}
			callback(true);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			if (!achievements.Contains(achievementId))
			{
				achievements.Add(achievementId);
			}
			callback(true);
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboards:");
			foreach (KeyValuePair<string, long> board in bestScores)
			{
				Debug.Log("  " + board.Key + ": " + board.Value);
			}
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements:");
			foreach (string achievement in achievements)
			{
				Debug.Log("  " + achievement);
			}
		}
	}
}
