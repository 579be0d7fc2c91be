/*
 * Chooses the Play Games client for the running platform and holds the plugin's version constants.
 */
using System;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	internal class PlayGamesClientFactory
	{
		public PlayGamesClientFactory()
		{
		}


		/// <summary>
		/// Inside the Unity editor a DummyClient is returned; on every other platform it is an
		/// AndroidClient.
		/// </summary>
		internal static GooglePlayGames.BasicApi.IPlayGamesClient GetPlatformPlayGamesClient()
		{
			if (UnityEngine.Application.isEditor)
			{
				return new DummyClient();
			}
			else
			{
				return new AndroidClient();
			}
		}
	}

	public class PluginVersion
	{
		public const int VersionInt = 2306;
		
		public const String VersionString = "0.9.02";

        public const long MinGmsCoreVersionCode = 4452000;

		public PluginVersion()
		{
		}
	}
}
