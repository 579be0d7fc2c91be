// Stand-in for the Google Play Games plug-in (not the plug-in): the client that PlayGamesPlatform
// calls, and DummyClient, the factory's choice in the editor, which never signs in and keeps
// nothing.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface IPlayGamesClient
	{
		void Authenticate(Action<bool> callback);

		bool IsAuthenticated();

		void SubmitScore(string leaderboardId, long score, Action<bool> callback);

		void UnlockAchievement(string achievementId, Action<bool> callback);

		void ShowLeaderboardUI();

		void ShowAchievementsUI();
	}

	public class DummyClient : IPlayGamesClient
	{
		public void Authenticate(Action<bool> callback)
		{
			callback(false);
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
		{
			callback(false);
		}

		public void UnlockAchievement(string achievementId, Action<bool> callback)
		{
			callback(false);
		}

		public void ShowLeaderboardUI()
		{
		}

		public void ShowAchievementsUI()
		{
		}
	}
}
