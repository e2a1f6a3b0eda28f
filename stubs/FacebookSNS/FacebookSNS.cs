// Stand-in for the FacebookSNS plug-in: nobody is signed in, so a story is printed and not posted.
using UnityEngine;

public class FacebookSNS
{
	static FacebookSNS instance;
	public static FacebookSNS Instance() { return instance ?? (instance = new FacebookSNS()); }

	public void PostStoryWithFeedDialog(string to, string name, string caption, string description, string link, string picture, string source)
	{
		Debug.Log("FacebookSNS: not signed in, story not posted: " + name);
	}
}
