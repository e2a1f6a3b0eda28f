// Stand-in for the Tapstream analytics plug-in: a session is created and nothing is sent.
using UnityEngine;

public class Tapstream
{
	public class Config { }
	public static void Create(string accountName, string developerSecret, Config config) { Debug.Log("Tapstream: session for " + accountName + ", nothing sent"); }
}
