// Stand-in for the Google Play Games plug-in: there is no sign-in here; Social (in the engine stand-in) answers for it.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate() { Debug.Log("PlayGamesPlatform: activated, no sign-in service here"); }
	}
}
