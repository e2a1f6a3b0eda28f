/*
 * Keeps a UISprite showing the sprite name stored for TextID in the current language. The name is
 * set in Start and again on every LanguageChanged event until OnDestroy unsubscribes.
 */
using UnityEngine;

public class LanguageSprite : MonoBehaviour {

	public int TextID;
	// Use this for initialization
	void Start () 
	{
		GameManager.Instance.LanguageChanged+=gameManager_LanguageChanged;
		ChangeSprite();

	}
	
	void OnDestroy ()
	{
		GameManager.Instance.LanguageChanged-=gameManager_LanguageChanged;
	}

	void gameManager_LanguageChanged (object sender, System.EventArgs e)
	{
		ChangeSprite();
	}
	
	void ChangeSprite()
	{
		UISprite mySprite= GetComponent<UISprite>();
		mySprite.spriteName=GameManager.Instance.languageData.GetSpriteNameForID(TextID,GameManager.Instance.UserData.user.LanguageSelected);
	}
}
