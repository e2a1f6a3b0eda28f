/*
 * Creates and initializes a new User each time the asset is enabled.
 */
using UnityEngine;

public class UserData : ScriptableObject
{
	public User user;

	void OnEnable ()
	{
		user = new User ();
		user.Initialize ();
	}
}
