/*
 * Stores tutorial texts as an asset and returns the English or Arabic text for a tutorial ID.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial
{
	public int ID;
	public string EnglishText;
	public string ArabicText;
}

public class TutorialData : ScriptableObject
{
	public Tutorial[] tutorials;

	public string GetTextForID (int id, User.Languages language)
	{
		foreach (Tutorial tut in tutorials) {
			if (tut.ID == id) {
				switch (language) {
				case User.Languages.English:
					return tut.EnglishText;
				case User.Languages.Arabic:
					return tut.ArabicText;
				}
			}
		}

		// Reached only when no tutorial has the given ID, since the switch covers both languages.
		return null;
	}
}
