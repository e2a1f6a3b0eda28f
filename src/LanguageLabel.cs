using UnityEngine;

public class LanguageLabel : MonoBehaviour 
{
	public int TextID;
	// The text this label last shaped for Arabic, and what it was before, so shaped text is never shaped again.
	string shapedText, unshapedText;
	
	// Use this for initialization
	void Start () 
	{
		UILabel myLabel = GetComponent<UILabel>();
		GameManager.Instance.LanguageChanged+=gameManager_LanguageChanged;
	
		string text = myLabel.text;
		
		// TextID 0 means keep the label's authored text and only restyle it.
		if(TextID!=0)
			text=GameManager.Instance.languageData.GetTextForID(TextID,GameManager.Instance.UserData.user.LanguageSelected);
		

		if(GameManager.Instance.UserData.user.LanguageSelected == User.Languages.Arabic)
		{
			myLabel.font=GameManager.Instance.ArabicFont.GetComponent<UIFont>();
			// Reshapes the Arabic letters for display. The flags are passed as they stand to
			// ArabicSupport.
			unshapedText=text;
			text=ArabicSupport.ArabicFixer.Fix(text,false,true);
			shapedText=text;
		}
		else
		{
			myLabel.font=GameManager.Instance.EnglishFont.GetComponent<UIFont>();
			// Only label text left unchanged (TextID 0) is converted; text looked up from
			// languageData is shown as stored.
			if (text == myLabel.text) // Change text to Western Arabic Numerals.
			{
				text=ConvertToWesternArabicNumerals(text);
			}
		}
		myLabel.text=text;
	}

	void OnDestroy ()
	{
		GameManager.Instance.LanguageChanged-=gameManager_LanguageChanged;
	}

	/// <summary>
	/// Repeats the Start logic on each language change, starting from the unshaped text where the
	/// label still shows what it shaped. OnDestroy removes the subscription.
	/// </summary>
	void gameManager_LanguageChanged (object sender, System.EventArgs e)
	{
		UILabel myLabel = GetComponent<UILabel>();
		if (myLabel.text == shapedText)
			myLabel.text = unshapedText;
		
		string text = myLabel.text;
		
		if(TextID!=0)
			text=GameManager.Instance.languageData.GetTextForID(TextID,GameManager.Instance.UserData.user.LanguageSelected);
		
		
		if(GameManager.Instance.UserData.user.LanguageSelected == User.Languages.Arabic)
		{
			myLabel.font=GameManager.Instance.ArabicFont.GetComponent<UIFont>();
			unshapedText=text;
			text=ArabicSupport.ArabicFixer.Fix(text,false,true);
			shapedText=text;
		}
		else
		{
			myLabel.font=GameManager.Instance.EnglishFont.GetComponent<UIFont>();
			if (text == myLabel.text) // Change text to Western Arabic Numerals.
			{
				text=ConvertToWesternArabicNumerals(text);
			}
		}
		myLabel.text=text;
	}

	public string ConvertToWesternArabicNumerals(string input)
	{

		System.Text.StringBuilder Final_Output = new System.Text.StringBuilder();
		
		foreach (char item in input)
		{
			if (char.IsDigit(item))
			{
				// GetNumericValue returns a double, so any Unicode digit is appended as its value
				// in 0-9, for example an Arabic-Indic five becomes "5".
				Final_Output.Append(char.GetNumericValue(item));	
			}
			else
			{
				Final_Output.Append(item);
			}
		}
		
		
		return Final_Output.ToString();
	}



}
