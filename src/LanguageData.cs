/*
 * Stores English and Arabic text, textures and sprite names per ID in a ScriptableObject asset and
 * returns the one for the requested language.
 */
using UnityEngine;

[System.Serializable]
public class Language
{
	public int ID;
	public string EnglishText;
	public string ArabicText;
	public Texture EnglishTexture;
	public Texture ArabicTexture;
	
	public string EnglishSpriteName;
	public string ArabicSpriteName;
}

public class LanguageData : ScriptableObject 
{
	public Language[] languages;


	public string GetSpriteNameForID(int id,User.Languages language)
	{
		// Each lookup is a linear scan in which the first entry with a matching ID wins. A
		// language other than Arabic or English skips that entry, and no match at all returns
		// null.
		foreach(Language l in languages)
		{
			if(l.ID==id)
			{
				if(language == User.Languages.Arabic)
					return l.ArabicSpriteName;
				if(language == User.Languages.English)
					return l.EnglishSpriteName;
			}
		}
		
		return null;
	}

	public Texture GetTextureForID(int id,User.Languages language)
	{
		foreach(Language l in languages)
		{
			if(l.ID==id)
			{
				if(language == User.Languages.Arabic)
					return l.ArabicTexture;
				if(language == User.Languages.English)
					return l.EnglishTexture;
			}
		}
		
		return null;
	}
	

	public string GetTextForID(int id,User.Languages language)
	{
		foreach(Language l in languages)
		{
			if(l.ID==id)
			{
				if(language == User.Languages.Arabic)
					return l.ArabicText;
				if(language == User.Languages.English)
					return l.EnglishText;
			}
		}
		
		return null;
	}
}
