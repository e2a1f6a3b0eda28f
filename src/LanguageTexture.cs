/*
 * Keeps a UITexture showing the texture stored for TextID in the current language. It is set in
 * Start and reapplied on every LanguageChanged event until OnDestroy unsubscribes; an unknown ID
 * yields a null texture.
 */
using UnityEngine;

public class LanguageTexture : MonoBehaviour 
{
	public int TextID;
	// Use this for initialization
	void Start () 
	{
		GameManager.Instance.LanguageChanged+=gameManager_LanguageChanged;
		ChangeTexture();
		
	}
	
	void OnDestroy ()
	{
		GameManager.Instance.LanguageChanged-=gameManager_LanguageChanged;
	}

	void gameManager_LanguageChanged (object sender, System.EventArgs e)
	{
		ChangeTexture();
	}
	
	void ChangeTexture()
	{
		UITexture myTexture= GetComponent<UITexture>();
		myTexture.mainTexture=GameManager.Instance.languageData.GetTextureForID(TextID,GameManager.Instance.UserData.user.LanguageSelected);
	}
}
