// Stand-in for the Play Games plug-in's social platform (not the plug-in): Activate makes the one
// instance, with the client that PlayGamesClientFactory picks, and makes it Social.Active. It is
// also the local user; every call goes through the client.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private static PlayGamesPlatform s_instance;

		private readonly IPlayGamesClient client;

		public static bool DebugLogEnabled { get; set; }

		private PlayGamesPlatform(IPlayGamesClient client)
		{
			this.client = client;
		}

		public static PlayGamesPlatform Activate()
		{
			if (s_instance == null)
			{
				s_instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
			}
			Social.Active = s_instance;
			return s_instance;
		}

		public ILocalUser localUser
		{
			get { return this; }
		}

		public bool authenticated
		{
			get { return client.IsAuthenticated(); }
		}

		public void Authenticate(Action<bool> callback)
		{
			client.Authenticate(callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			client.SubmitScore(board, score, callback);
		}

		/// <summary>
		/// Progress 100 unlocks the achievement; less is not kept.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (progress >= 100)
			{
				client.UnlockAchievement(achievementID, callback);
			}
			else
			{
				callback(false);
			}
		}

		public void ShowLeaderboardUI()
		{
			client.ShowLeaderboardUI();
		}

		public void ShowAchievementsUI()
		{
			client.ShowAchievementsUI();
		}
	}
}
