// Stand-in for Google Play Games' signed-in player: plain, the local player signs in at once.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		internal bool signedIn;

		public bool authenticated => signedIn;
		public string userName => "Player";
		public string id => "local_player";

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback?.Invoke(true);
		}
	}
}
