/*
 * Holds the skin catalogue as an asset and, whenever it loads, restores each skin's bought flag
 * from PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
	public int ID;
	public string EnglishName;
	public string ArabicName;
	public Texture Texture;
	public Mesh Mesh;
	public int priceInGold;
	public bool Bought;
	public bool Selected;
}

public class SkinData : ScriptableObject
{
	public Skin[] skins;

	public Texture GetSkinForID (int id, User.Languages language)
	{
		foreach (Skin skin in skins) {
			if (skin.ID == id) {
				return skin.Texture;
			}
		}

		return null;
	}

	void OnEnable ()
	{
		// Skin 0 is always owned; the others read a flag keyed by array index, not by Skin.ID.
		skins[0].Bought = true;
		for (int i = 1; i < skins.Length; i++) {
			skins[i].Bought = PlayerPrefs.GetInt ("SkinBought" + i, 0) == 1 ? true : false;
		}
	}
}
