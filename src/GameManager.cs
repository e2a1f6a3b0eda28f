/*
 * Central singleton behaviour that keeps the player's coins, souls, distance and skin choice and
 * the NGUI screens that show them in step. The setters for Distance, CoinsCollected, Souls,
 * RequiredSouls and CarpetFuel write the value and at once refresh every label or sprite that
 * displays it, running number text through ArabicFixer.Fix when Arabic is the selected language.
 * Skin browsing moves an index over skinData.skins and previews it on SkinChar; SelectSkin then
 * applies or buys that skin onto MhawishMesh and saves the choice in PlayerPrefs. Awake sets
 * Instance, hooks the purchase callback and restores labels, sound, the daily bonus and the saved
 * skin, while Update drives repeated soul buying. Shop, comic and game-over transitions run on
 * NGUI tweens chained by Invoke timers called by method name.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour
{


    /// <summary>
    /// Coins one soul costs, and also the threshold for the buy-souls button: CoinsCollected,
    /// Awake, BuySouls and Update disable its collider whenever coins fall below this value.
    /// </summary>
    private const int SOUL_PRICE = 1000;

    /// <summary>
    /// Static handle to the manager, assigned in Awake; if more than one GameManager awakes, the
    /// last one wins.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Its user object holds the persistent coins, souls, best distance, language and sound flag
    /// that the properties below read and write directly.
    /// </summary>
    public UserData UserData;        
    /// <summary>
    /// Looked up by package name string (also by a button's name in BuyCoins, or by SKU in
    /// PurchaseSucceeded); entries supply price, SKU_ID, name and amount.
    /// </summary>
    public CoinsPackageList coinsData;
    public TutorialData tutorialData;
    /// <summary>
    /// Its skins array is the list that SkinSelected indexes; every skin method here assumes it is
    /// not empty.
    /// </summary>
    public SkinData skinData;

    public GameObject tutorialLabel;
    public GameObject DailyBonusPanel;
    public GameObject SkinCoinsUI;
    public GameObject SkinChar;
    public GameObject MhawishMesh;
    public GameObject NewScoreCrown;
    public GameObject NewHighScoreLabel;
    public GameObject Comic;
    public GameObject gameCenter;

    /// <summary>
    /// Moved along x by PlayCheckpoint so the souls icon sits on the correct side for the selected
    /// language.
    /// </summary>
    public Transform CheckpointSoulsImage;

    /// <summary>
    /// Played forward to slide the window in and backward to slide it out.
    /// </summary>
    public TweenPosition CheckpointWindow;
    public TweenPosition GameOverWindow;

    // labels
    public UILabel skinText;
    public UILabel coinsText;  
    public UILabel distanceText;
    public UILabel distanceTextGameOver;
    public UILabel distanceTextDeath;
    public UILabel coinsTextGameOver;
    public UILabel coinsTextDeath;
    public UILabel coinsSkins;
    public UILabel distanceTextPause;
    public UILabel coinsTextPause;
    public UILabel coinsTextMenu;
    public UILabel soulsTextMenu;
    public UILabel soulsTextPause;
    public UILabel soulsTextGameOver;
    public UILabel bestDistance;
    public UILabel requiredSoulsLabel;
    public UILabel coins1Label;
    public UILabel coins2Label;
    public UILabel coins3Label;
    public UILabel coins4Label;
    public UILabel adsLabel;
    public UILabel skinName;
    /// <summary>
    /// Its collider is enabled only while the player can afford at least one soul.
    /// </summary>
    public Collider BuySoulsButton;
    /// <summary>
    /// Re-enabled by the RequiredSouls setter whenever the count is within MAX_SOULS; nothing in
    /// this class disables it.
    /// </summary>
    public Collider RestFromCheckPointButton;
    public UISprite CarpetSprite;

    // main ui elements
    public GameObject GameUI;
    public GameObject MenuUI;
    public GameObject SoundsImage;
    public GameObject LanguageImage;
    public GameObject ShopUI;    
    public GameObject ShopBG;
    public GameObject ShopButtons;
    public GameObject SkinsParticles1;
    public GameObject SkinsParticles2;
    public ParticleSystem MoveParticles;

    public bool GamePaused;

    /// <summary>
    /// Raised with null arguments after the language flips, so listeners can re-read their text.
    /// </summary>
    public event System.EventHandler LanguageChanged;    
    /// <summary>
    /// Raised with null arguments by StartMovingParallax; StopParallax is raised by
    /// StopMovingParallax.
    /// </summary>
    public event System.EventHandler MoveParallax;
    public event System.EventHandler StopParallax;

    public LanguageData languageData;
    public GameObject ArabicFont;
    public GameObject EnglishFont;

    public AudioClip BuyCoinsAudio;
    public AudioClip NewScoreAudio;
    public AudioClip NotEnoughGold;
    /// <summary>
    /// A stored bonus time must be more than this many hours old before Awake shows the daily bonus
    /// panel again.
    /// </summary>
    public int DailyBonusHours;
    /// <summary>
    /// Set the first time a run passes the best distance; PlayGameOver reads it to show the
    /// high-score label and crown. Nothing in this class resets it.
    /// </summary>
    public bool scoreAudioPlayed = false;
    
    /// <summary>
    /// Index into skinData.skins of the skin being previewed; NextSkinChar and PrevSkinChar keep it
    /// within range, and FindSelectedSkin loads it from PlayerPrefs.
    /// </summary>
    private int SkinSelected;
    private int passedSegments;
    /// <summary>
    /// Seconds the buy-souls button has been held; Update starts repeat purchases once it passes
    /// one second, and BuySouls resets it to zero.
    /// </summary>
    private float soulsHoldTime;
    /// <summary>
    /// Paces repeated soul purchases while holding: one purchase each time it passes 0.075 s.
    /// </summary>
    private float holdTimer;
    private int distance;
    /// <summary>
    /// Set by ShopView when the shop was opened from the checkpoint window, so BackFromShop knows
    /// to slide that window back in.
    /// </summary>
    private bool comingFromCheckpointWindow;
    /// <summary>
    /// Cleared only by BuySouls or when a held purchase leaves too few coins for another soul.
    /// </summary>
    private bool holdingSoulsButton;


    public enum OpenWindow
    {
        Skins, Shop, Info, Pause, Checkpoint, Gameover, Menu

    }

    /// <summary>
    /// Awake replaces this with the PlayerPrefs value under the same key, keeping this default when
    /// nothing is stored.
    /// </summary>
    public string _MoPubAdUnitId = "YOUR_MOPUB_AD_UNIT_ID";

    private int requiredSouls = 1;
    /// <summary>
    /// The CarpetFuel setter divides by a fixed 5, so a value of 2.5 draws the sprite half full;
    /// fullCarpetFuel does not enter that fill.
    /// </summary>
    private float carpetFuel = 5.0f;
    private float fullCarpetFuel = 5.0f;    
    private OpenWindow openWindow = OpenWindow.Menu;
    /// <summary>
    /// Set once store prices have been appended to the shop labels; ShopView appends them only
    /// while this is false, and ChangeLanguage sets it too.
    /// </summary>
    private bool priceAdded;
    /// <summary>
    /// Above this count the required-souls panel is hidden; with 89, a value of 90 hides it and 89
    /// shows it.
    /// </summary>
    public int MAX_SOULS = 89;


    public int PassedSegments
    {
        get { return passedSegments; }
        set { passedSegments = value; }
    }

    /// <summary>
    /// Setting the value also writes the label as the count followed by "x", e.g. 3 becomes "3x",
    /// and shows or hides the label's parent panel against MAX_SOULS.
    /// </summary>
    public int RequiredSouls
    {
        get { return requiredSouls; }
        set { requiredSouls = value ; requiredSoulsLabel.text = requiredSouls.ToString() + "x"; 
		if (requiredSouls > MAX_SOULS)
		{
            requiredSoulsLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
            requiredSoulsLabel.transform.parent.gameObject.SetActive(true);
            // Only the shown branch enables the restart button; the hidden branch leaves it as it
            // was.
            RestFromCheckPointButton.enabled = true;
		}
        }
    }

    public int Distance
    {
        get { return distance; }
        set
        {
            distance = value;
            // Strictly greater, so equalling the best distance is not a new best and plays no
            // sound.
            if (distance > UserData.user.BestDistance)
            {
                UserData.user.BestDistance = distance;               
                // The best-distance label is updated only when a new best is set; otherwise it
                // keeps its value from Awake.
                bestDistance.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.BestDistance.ToString()) : UserData.user.BestDistance.ToString();
                if (!scoreAudioPlayed)
                {
                    NGUITools.PlaySound(NewScoreAudio);
                    scoreAudioPlayed = true;
                }
            }
            // The run and pause labels update on every assignment, whether or not a new best was
            // reached.
            distanceText.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(distance.ToString()) : distance.ToString();
            distanceTextPause.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(distance.ToString()) : distance.ToString();            
        }
    }

    /// <summary>
    /// Coins live only in UserData.user; assigning here is the way to change them and keep all six
    /// coin labels and the buy-souls button in step.
    /// </summary>
    public int CoinsCollected
    {
        get { return UserData.user.Coins; }
        set
        {
            UserData.user.Coins = value;            
            coinsText.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
            coinsTextPause.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
            coinsTextMenu.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
            coinsSkins.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
            coinsTextGameOver.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
            coinsTextDeath.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();

            // With SOUL_PRICE 1000, 999 coins disables the button and 1000 enables it.
            if (UserData.user.Coins < SOUL_PRICE)
                BuySoulsButton.enabled = false;
            else
                BuySoulsButton.enabled = true;
        }
    }

    /// <summary>
    /// Assigning souls refreshes the menu, pause and game-over soul labels.
    /// </summary>
    public int Souls
    {
        get { return UserData.user.Souls; }
        set
        {
            UserData.user.Souls = value;
            soulsTextMenu.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
            soulsTextPause.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
            soulsTextGameOver.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
        }
    }

    public float CarpetFuel
    {
        get { return carpetFuel; }
        set 
        {
            
            carpetFuel = value;
            // Fill runs 0 to 1 for fuel 0 to 5; fuel 4 gives a fill of 0.8.
            CarpetSprite.fillAmount = carpetFuel / 5.0f;
        }
    }

    public float FullCarpetFuel
    {
        get { return fullCarpetFuel; }
        set { fullCarpetFuel = value;}
    }


    /// <summary>
    /// Shows the in-game HUD and hides the menu together; DisableInGameUI only hides the HUD and
    /// leaves the menu off.
    /// </summary>
    public void EnableInGameUI()
    {
        GameUI.SetActive(true);        
        MenuUI.SetActive(false);
    }

    public void DisableInGameUI()
    {
        GameUI.SetActive(false);
    }

    /// <summary>
    /// Steps the preview to the next skin, wrapping from the last to index 0, and updates only the
    /// preview model SkinChar; the player's MhawishMesh is unchanged until SelectSkin.
    /// </summary>
    public void NextSkinChar()
    {
        SkinSelected++;        

        if (SkinSelected >= skinData.skins.Length)
            SkinSelected = 0;

        skinName.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(skinData.skins[SkinSelected].ArabicName) : skinData.skins[SkinSelected].EnglishName;
        SkinChar.renderer.material.mainTexture = skinData.skins[SkinSelected].Texture;
        SkinChar.GetComponent<SkinnedMeshRenderer>().sharedMesh = skinData.skins[SkinSelected].Mesh;
        // The button text comes from the language table: text 33 for an owned skin, otherwise the
        // price followed by text 2.
        if (skinData.skins[SkinSelected].Bought)
        {           
            skinText.text = languageData.GetTextForID(33, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }
        else {
            skinText.text = skinData.skins[SkinSelected].priceInGold.ToString() + " " + languageData.GetTextForID(2, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }  
        // Checked last so that, for the skin currently in use, text 1 overwrites whatever the
        // owned or price text set.
        if(skinData.skins[SkinSelected].Selected)
        {
            skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }
    }

    /// <summary>
    /// Mirror of NextSkinChar stepping backwards: from index 0 it wraps to the last skin.
    /// </summary>
    public void PrevSkinChar()
    {
        SkinSelected--;

        if (SkinSelected < 0)
            SkinSelected = skinData.skins.Length - 1;

        skinName.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(skinData.skins[SkinSelected].ArabicName) : skinData.skins[SkinSelected].EnglishName;
        SkinChar.renderer.material.mainTexture = skinData.skins[SkinSelected].Texture;
        SkinChar.GetComponent<SkinnedMeshRenderer>().sharedMesh = skinData.skins[SkinSelected].Mesh;
        if (skinData.skins[SkinSelected].Bought)
        {
            skinText.text = languageData.GetTextForID(33, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }
        else {
            skinText.text = skinData.skins[SkinSelected].priceInGold.ToString() + " " + languageData.GetTextForID(2, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }
        if (skinData.skins[SkinSelected].Selected)
        {
            skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
        }
    }

    /// <summary>
    /// Acts on the skin currently previewed. An owned skin is applied to MhawishMesh at once; an
    /// unowned one is bought when coins cover its price, then applied. Either way the choice is
    /// saved under "SelectedSkin".
    /// </summary>
    public void SelectSkin(GameObject sender)
    {
        if (skinData.skins[SkinSelected].Bought)
        {
            MhawishMesh.renderer.material.mainTexture = skinData.skins[SkinSelected].Texture;
            MhawishMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = skinData.skins[SkinSelected].Mesh;
            // Clearing every flag first keeps exactly one skin marked Selected.
            UnSelectSkins();           
            skinData.skins[SkinSelected].Selected = true;         
            skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
            if (UserData.user.LanguageSelected == User.Languages.Arabic)
                skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
            PlayerPrefs.SetInt("SelectedSkin", SkinSelected);           
        }
		else
		{

            // Coins at least equal to the price buy the skin; fewer play the not-enough-gold sound.
            if (UserData.user.Coins >= skinData.skins[SkinSelected].priceInGold)
            {
                // Deducting through CoinsCollected refreshes the coin labels and re-checks the
                // buy-souls button; e.g. 1500 coins and a 500 price leave 1000, which keeps the
                // button enabled.
                CoinsCollected -= skinData.skins[SkinSelected].priceInGold;                
                UnSelectSkins();
                skinData.skins[SkinSelected].Bought = true;
                // Ownership is saved per skin index, one key for each skin bought.
                PlayerPrefs.SetInt("SkinBought" + SkinSelected.ToString(), 1);
                skinData.skins[SkinSelected].Selected = true;
                MhawishMesh.renderer.material.mainTexture = skinData.skins[SkinSelected].Texture;
                MhawishMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = skinData.skins[SkinSelected].Mesh;
                skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
                if (UserData.user.LanguageSelected == User.Languages.Arabic)
                    skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
                PlayerPrefs.SetInt("SelectedSkin", SkinSelected);              
            }
            else
            {
                NGUITools.PlaySound(NotEnoughGold);
                // Plays every tweener on the coin display forward as feedback that the player
                // cannot afford the skin.
                UITweener[] tweens = SkinCoinsUI.GetComponents<UITweener>();
                foreach(UITweener t in tweens)
                {
                    t.Play(true);
                }
            }
		}		
    }

    /// <summary>
    /// Reads the saved index (0 when nothing is stored), turns 7 into 0, marks that skin Selected
    /// and clears all others. It returns that skin, or null when the saved index is outside the
    /// array. It also sets SkinSelected, so browsing resumes from the saved skin.
    /// </summary>
    public Skin FindSelectedSkin()
    {
        SkinSelected = PlayerPrefs.GetInt("SelectedSkin", 0);
        if (SkinSelected == 7)
            SkinSelected = 0;
        Skin selected = null;
        for (int i = 0; i < skinData.skins.Length; i++)
        {
            if (i == SkinSelected)
            {
                skinData.skins[i].Selected = true;
                selected = skinData.skins[i];
            }
            else {
                skinData.skins[i].Selected = false;
            }
        }

        return selected;
    }

    /// <summary>
    /// Clears the Selected flag on every skin; SelectSkin calls it before marking the new choice.
    /// </summary>
    public void UnSelectSkins()
    {
        foreach(Skin skin in skinData.skins)
        {
            skin.Selected = false;
        }
    }

    /// <summary>
    /// Toggles the saved sound flag: 0 becomes 1, and any other value becomes 0. Sets the global
    /// AudioListener volume to match, swaps the icon on the sender's first child, and saves at
    /// once.
    /// </summary>
    void SoundOnOff(GameObject sender)
    {
        if(UserData.user.Sounds == 0)
        {
            UserData.user.Sounds = 1;
            sender.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Running-Setting-Sound";
            AudioListener.volume = 1.0f;
        }
        else {
            UserData.user.Sounds = 0;
            sender.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Running-Setting-NoSound";
            AudioListener.volume = 0.0f;
        }
        UserData.user.SaveOnQuit();
    }

    /// <summary>
    /// Activates the comic before collecting its tweeners, since GetComponentsInChildren without
    /// the inactive flag only finds components on active objects.
    /// </summary>
    void ViewComic()
    {
        Comic.SetActive(true);
        UITweener[] comicElements = Comic.GetComponentsInChildren<UITweener>();
        foreach (UITweener u in comicElements)
        {
            u.Play(true);
        }
    }

    /// <summary>
    /// Resets each tweener it finds and sets the alpha of any UITexture on the same object to zero.
    /// </summary>
    void HideComic()
    {
        Comic.SetActive(false);
        UITweener[] comicElements = Comic.GetComponentsInChildren<UITweener>();

        foreach (UITweener u in comicElements)
        {
            u.Reset();
            UITexture t = u.GetComponent<UITexture>();
            if (t)
                t.alpha = 0.0f;
        }
    }

    /// <summary>
    /// Opening the skins screen reloads the saved skin into both the preview and the player, so an
    /// index left over from earlier browsing is replaced; the label is always text 1 because this
    /// skin is the selected one.
    /// </summary>
    void SkinsMenu()
    {
        SkinsParticles1.SetActive(true);
        SkinsParticles2.SetActive(true);
        Skin selectedSkin = FindSelectedSkin();
        skinName.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(selectedSkin.ArabicName) : selectedSkin.EnglishName;
        SkinChar.renderer.material.mainTexture = selectedSkin.Texture;
        MhawishMesh.renderer.material.mainTexture = selectedSkin.Texture;
        SkinChar.GetComponent<SkinnedMeshRenderer>().sharedMesh = selectedSkin.Mesh;
        MhawishMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = selectedSkin.Mesh;
        skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
        if (UserData.user.LanguageSelected == User.Languages.Arabic)
            skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
    }

    void SkinsBack()
    {
        SkinsParticles1.SetActive(false);
        SkinsParticles2.SetActive(false);
    }

    /// <summary>
    /// Flips between English and Arabic, leaving any other value unchanged. It then raises
    /// LanguageChanged, appends each package's store price to the end of its label's current text,
    /// marks prices as added and saves.
    /// </summary>
    public void ChangeLanguage(GameObject sender)
    {
        if (UserData.user.LanguageSelected == User.Languages.English)
        {
            UserData.user.LanguageSelected = User.Languages.Arabic;
        }
        else if (UserData.user.LanguageSelected == User.Languages.Arabic)
        {
            UserData.user.LanguageSelected = User.Languages.English;
        }
        if (LanguageChanged != null)
            LanguageChanged(this, null);

        coins1Label.text += coinsData["mhawish_coins1"].price;
        coins2Label.text += coinsData["mhawish_coins2"].price;
        coins3Label.text += coinsData["mhawish_coins3"].price;
        coins4Label.text += coinsData["mhawish_coins4"].price;
        adsLabel.text += coinsData["mhawish_noads"].price;

        priceAdded = true;

        UserData.user.SaveOnQuit();
    }

    public void StartMovingParallax()
    {
        if (MoveParallax != null)
            MoveParallax(this, null);
    }

    public void StopMovingParallax()
    {
        if (StopParallax != null)
            StopParallax(this, null);
    }

    /// <summary>
    /// Looks up the tutorial text by id for the current language and slides the label's parent in
    /// with its forward tween; DeactivateTutorial plays the same tween backward.
    /// </summary>
    public void ActivateTutorialWithID(int id)
    {
        tutorialLabel.GetComponent<UILabel>().text = tutorialData.GetTextForID(id, UserData.user.LanguageSelected);
        tutorialLabel.transform.parent.GetComponent<TweenPosition>().Play(true);
    }

    public void DeactivateTutorial()
    {
        tutorialLabel.transform.parent.GetComponent<TweenPosition>().Play(false);
    }

    /// <summary>
    /// Copies the current distance and coin count into the game-over, death and skins labels;
    /// PlayCheckpoint and PlayGameOver call it before their windows appear.
    /// </summary>
    public void SetupText()
    {
        distanceTextGameOver.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(distance.ToString()) : distance.ToString();
        distanceTextDeath.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(distance.ToString()) : distance.ToString();
        coinsTextGameOver.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(CoinsCollected.ToString()) : CoinsCollected.ToString();
        coinsTextDeath.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(CoinsCollected.ToString()) : CoinsCollected.ToString();
        coinsSkins.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(CoinsCollected.ToString()) : CoinsCollected.ToString();
    }

    /// <summary>
    /// True slides the checkpoint window in, false slides it out. Before either, the soul-count
    /// label and icon move to one of two fixed x layouts by language, keeping their y and z.
    /// </summary>
    public void PlayCheckpoint(bool direction)
    {
        SetupText();
        if (UserData.user.LanguageSelected == User.Languages.Arabic)
        {
            requiredSoulsLabel.transform.localPosition = new Vector3(-81.58398f, requiredSoulsLabel.transform.localPosition.y, requiredSoulsLabel.transform.localPosition.z);
            CheckpointSoulsImage.localPosition = new Vector3(-139.4688f, CheckpointSoulsImage.localPosition.y, CheckpointSoulsImage.localPosition.z);
        }
        else
        {
            requiredSoulsLabel.transform.localPosition = new Vector3(152.5371f, requiredSoulsLabel.transform.localPosition.y, requiredSoulsLabel.transform.localPosition.z);
            CheckpointSoulsImage.localPosition = new Vector3(168.3359f, CheckpointSoulsImage.localPosition.y, CheckpointSoulsImage.localPosition.z);
        }

        CheckpointWindow.Play(direction);
    }

    /// <summary>
    /// Hides the crown and high-score label first so a previous run's state does not show. If this
    /// run set a new best, the label appears now and the crown 0.5 s later. The distance is posted
    /// before the window slides in.
    /// </summary>
    public void PlayGameOver()
    {
        NewScoreCrown.SetActive(false);
        NewHighScoreLabel.SetActive(false);
        SetupText();
        if (scoreAudioPlayed)
        {
            NewHighScoreLabel.SetActive(true);
            // Invoke looks the method up by name, so renaming AddCrown would leave this timer
            // calling nothing.
            Invoke("AddCrown", 0.5f);
        }
        UserData.user.PostDistance();
        GameOverWindow.Play(true); 
    }

    void AddCrown()
    {
        NewScoreCrown.SetActive(true);
    }

    /// <summary>
    /// Opens the shop by hiding the checkpoint window and playing the camera, shop and button
    /// tweens forward. Particles start now; 0.5 s later PlayAnimation stops them and starts the
    /// camera animation, which StopAnimation ends 2 s after that.
    /// </summary>
    public void ShopView(GameObject sender)
    {
        CheckpointWindow.Play(false);

        Camera.main.GetComponent<TweenPosition>().Play(true);
        TweenScale shopUItween = ShopUI.GetComponent<TweenScale>();
        shopUItween.Play(true);        
        TweenScale bgTween = ShopBG.GetComponent<TweenScale>();
        bgTween.Play(true);
        TweenPosition shopPositionTween = ShopBG.GetComponent<TweenPosition>();
        shopPositionTween.Play(true);
        TweenAlpha shopButtonsTween = ShopButtons.GetComponent<TweenAlpha>();
        shopButtonsTween.Play(true);

        // Prices are appended only once; when the store gives no price for the first package,
        // fixed dollar prices are appended after the empty one.
        if(!priceAdded)
        {
            coins1Label.text += coinsData["mhawish_coins1"].price;
            coins2Label.text += coinsData["mhawish_coins2"].price;
            coins3Label.text += coinsData["mhawish_coins3"].price;
            coins4Label.text += coinsData["mhawish_coins4"].price;
            adsLabel.text += coinsData["mhawish_noads"].price;

            if (coinsData["mhawish_coins1"].price == null || coinsData["mhawish_coins1"].price == string.Empty)
            {
                coins1Label.text += "$0.99";
                coins2Label.text += "$2.99";
                coins3Label.text += "$4.99";
                coins4Label.text += "$9.99";
                adsLabel.text += "$0.99";
            }
            priceAdded = true;
        }


        // Reset before the sender checks: a null sender or one named "ShopGO" marks the shop as
        // opened from the checkpoint window, and any other sender leaves it false.
        comingFromCheckpointWindow = false;
        MoveParticles.Play();        
        Invoke("PlayAnimation", 0.5f);
        if (sender == null)
        {
            comingFromCheckpointWindow = true;
            return;
        }
        if (sender.name == "ShopGO")
            comingFromCheckpointWindow = true;       
    }


    void InfoMenu()
    {
    }

    void PlayAnimation()
    {
        MoveParticles.Stop();
        Camera.main.animation.Play();
        Invoke("StopAnimation", 2.0f);
    }

    /// <summary>
    /// Closes the shop by playing its tweens backward with no delay and 0.5 s durations (the
    /// buttons' fade keeps its duration). It reopens the checkpoint window when the shop came from
    /// there, then restores the opening timings 1 s later.
    /// </summary>
    void BackFromShop()
    {
        openWindow = OpenWindow.Menu;
        Camera.main.GetComponent<TweenPosition>().Play(false);

        TweenScale shopUItween = ShopUI.GetComponent<TweenScale>();
        shopUItween.delay = 0.0f;
        shopUItween.duration = 0.5f;
        shopUItween.Play(false);
        TweenScale bgTween = ShopBG.GetComponent<TweenScale>();
        bgTween.delay = 0.0f;
        bgTween.duration = 0.5f;
        bgTween.Play(false);
        TweenPosition bgPositionTween = ShopBG.GetComponent<TweenPosition>();
        bgPositionTween.delay = 0.0f;
        bgPositionTween.duration = 0.5f;
        bgPositionTween.Play(false);
        TweenAlpha shopButtonsTween = ShopButtons.GetComponent<TweenAlpha>();
        shopButtonsTween.delay = 0.0f;
        shopButtonsTween.Play(false);

        if (comingFromCheckpointWindow)
            CheckpointWindow.Play(true);

        Invoke("ResetAnimations", 1.0f);
    }

    /// <summary>
    /// Puts back the opening timings that BackFromShop shortened: the shop scale and position run
    /// from 2 s to 5 s after Play, and the buttons fade in from 3.5 s to 4 s.
    /// </summary>
    void ResetAnimations()
    {
        TweenScale shopUItween = ShopUI.GetComponent<TweenScale>();
        shopUItween.delay = 2.0f;
        shopUItween.duration = 3.0f;        
        TweenScale bgTween = ShopBG.GetComponent<TweenScale>();
        bgTween.delay = 2.0f;
        bgTween.duration = 3.0f;
        TweenPosition bgPositionTween = ShopBG.GetComponent<TweenPosition>();
        bgPositionTween.delay = 2.0f;
        bgPositionTween.duration = 3.0f;
        TweenAlpha shopButtonsTween = ShopButtons.GetComponent<TweenAlpha>();
        shopButtonsTween.delay = 3.5f;
        shopButtonsTween.duration = 0.5f;
    }

    void StopAnimation()
    {
        Camera.main.animation.Stop();
    }

    /// <summary>
    /// Opens the share feed dialog with a message that includes the current distance.
    /// </summary>
    void PostToFacebook()
    {
        FacebookSNS.Instance().PostStoryWithFeedDialog(null, "I've just scored " + distance.ToString() + " In Journeys of Muhawish", "Can you beat my score?", "Mhawish the camel herder is exhausted and has fallen asleep in the desert. In his dreams he is exploring a mystic valley full of treasure and riches, the valley is full of dangers as well, but in his dreams Mhawish is a fit and strong action hero that can take the challenges head on... and yes he also has a magic flying carpet", 
            "http://www.game-studio.example/",
            "http://www.game-studio.example/images/news/box_news_4.jpg", null);
    }

    /// <summary>
    /// Relies on the leaderboard object that Awake instantiates from the gameCenter prefab.
    /// </summary>
    void GameCenter()
    {
        GameCenterLeaderboard.instance.ShowLeaderBoard();
    }

    /// <summary>
    /// The sender's name is used as the coinsData key, so each buy button's object must be named
    /// after its package; the result arrives later through PurchaseSucceeded.
    /// </summary>
    void BuyCoins(GameObject sender)
    {
        SmartIAP.Instance().Purchase(coinsData[sender.name].SKU_ID);
    }

    public void BoughtCoins()
    {
        NGUITools.PlaySound(BuyCoinsAudio);
    }

    /// <summary>
    /// The billing plug-in reports each package bought or restored here: the no-ads package removes
    /// the ads, any other credits its coins.
    /// </summary>
    void PurchaseSucceeded(string sku)
    {
        if (coinsData[sku].name == "mhawish_noads")
            PlayerPrefs.SetInt("RemovedAds", 1);
        else
            CoinsCollected += coinsData[sku].amount;
        BoughtCoins();
    }

    /// <summary>
    /// Asks the billing plug-in to replay completed transactions.
    /// </summary>
    public void RestorePurchases()
    {
        SmartIAP.Instance().RestoreCompletedTransactions();
    }

    /// <summary>
    /// A single click buys one soul and ends any hold purchase in progress. For example, 2500 coins
    /// become 1500 with the button still enabled; a second click leaves 500 and disables the
    /// sender's collider. Without enough coins it only plays the not-enough-gold sound.
    /// </summary>
    void BuySouls(GameObject sender){
        holdingSoulsButton = false;
        soulsHoldTime = 0;
        if (UserData.user.Coins >= SOUL_PRICE)
        {
            CoinsCollected -= SOUL_PRICE;
            Souls++;
            if (UserData.user.Coins < SOUL_PRICE)
                sender.GetComponent<Collider>().enabled = false;
        }else
          NGUITools.PlaySound(NotEnoughGold);
    }

    /// <summary>
    /// Marks the button as held and adds this frame's time; Update keeps adding time each frame
    /// until the hold ends.
    /// </summary>
    void BuySoulsHold(GameObject sender)
    {
        holdingSoulsButton = true;
        soulsHoldTime += Time.deltaTime;
    }
    

    void Awake()
    {
        // Instance and the purchase callback are set first, before the label and skin setup below.
        Instance = this;
        SmartIAP.PurchaseSucceeded = PurchaseSucceeded;
        // Creates the leaderboard object only when none named "GameCenter" exists, so repeated
        // Awake calls do not stack copies.
        if (GameObject.Find("GameCenter") == null)
        {
            GameObject o = Instantiate(gameCenter) as GameObject;
            o.name = "GameCenter";
        }
        _MoPubAdUnitId = PlayerPrefs.GetString("MoPubAdUnitId", "YOUR_MOPUB_AD_UNIT_ID");
        coinsText.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
        coinsSkins.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
        coinsTextPause.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
        coinsTextMenu.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Coins.ToString()) : UserData.user.Coins.ToString();
        soulsTextMenu.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
        soulsTextPause.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
        soulsTextGameOver.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.Souls.ToString()) : UserData.user.Souls.ToString();
        bestDistance.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(UserData.user.BestDistance.ToString()) : UserData.user.BestDistance.ToString();

        // Same threshold rule as the CoinsCollected setter, applied to the loaded coin count.
        if (UserData.user.Coins < SOUL_PRICE)
            BuySoulsButton.enabled = false;
        else
            BuySoulsButton.enabled = true;


        // A stored 0 means muted; any other value turns sound on, matching SoundOnOff.
        if(UserData.user.Sounds == 0)
        {
            SoundsImage.GetComponent<UISprite>().spriteName = "Running-Setting-NoSound";
            AudioListener.volume = 0.0f;
        }
        else {
            SoundsImage.GetComponent<UISprite>().spriteName = "Running-Setting-Sound";
            AudioListener.volume = 1.0f;
        }
        
        // A missing key reads as the text "null", which marks a first launch: the current time is
        // stored and the bonus shows immediately.
        if (EncryptedPlayerPrefs.GetString("DailyBonusTime","null") == "null")
        {
            EncryptedPlayerPrefs.SetString("DailyBonusTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            DailyBonusPanel.SetActive(true);
        }
		else
		{
            // The time is saved and read back in the invariant culture, so a change of the device's
            // locale does not change how it reads; a time that does not read as one (as one saved in
            // a locale's own form) counts as long past. The bonus shows again once more than
            // DailyBonusHours have passed; for example, with 24 hours it shows after 25 hours but not
            // after exactly 24.
            DateTime bonusTime;
            DateTime.TryParse(EncryptedPlayerPrefs.GetString("DailyBonusTime"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out bonusTime);
            TimeSpan difference = DateTime.Now - bonusTime;
            if (difference.TotalHours > DailyBonusHours)
            {
                // Storing the current time starts the next wait, so the bonus shows at most once
                // per period.
                EncryptedPlayerPrefs.SetString("DailyBonusTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                DailyBonusPanel.SetActive(true);
            }
		}

        // Applies the saved skin to both the preview and the player at startup.
        Skin s = FindSelectedSkin();
        skinName.text = UserData.user.LanguageSelected == User.Languages.Arabic ? ArabicSupport.ArabicFixer.Fix(s.ArabicName) : s.EnglishName;
        SkinChar.renderer.material.mainTexture = s.Texture;
        MhawishMesh.renderer.material.mainTexture = s.Texture;
        SkinChar.GetComponent<SkinnedMeshRenderer>().sharedMesh = s.Mesh;
        MhawishMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh = s.Mesh;
        skinText.text = languageData.GetTextForID(1, UserData.user.LanguageSelected);
        if(UserData.user.LanguageSelected == User.Languages.Arabic)
            skinText.text = ArabicSupport.ArabicFixer.Fix(skinText.text);
    }
    void Update()
    {
        // The escape key (the back button on Android) quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidBackButton();
        }

        // check to buy souls
        if(holdingSoulsButton)
        {
            soulsHoldTime += Time.deltaTime;
            // After one second of holding, holdTimer gates purchases: at 60 fps each frame adds
            // about 0.0167 s, so it passes 0.075 s every 5 frames, buying about 12 souls per
            // second.
            if(soulsHoldTime > 1.0f)
            {
                holdTimer += Time.deltaTime;
                if(holdTimer > 0.075f)
                {
                    holdTimer = 0.0f;
                    // Without enough coins the hold continues but buys nothing and plays no sound.
                    if (UserData.user.Coins >= SOUL_PRICE)
                    {
                        CoinsCollected -= SOUL_PRICE;
                        Souls++;
                        // Running out disables the button and ends the hold, which stops further
                        // repeat purchases.
                        if (UserData.user.Coins < SOUL_PRICE)
                        {
                            BuySoulsButton.GetComponent<Collider>().enabled = false;
                            holdingSoulsButton = false;
                        }
                    }
                }
            }
        }
    }

    void AndroidBackButton()
    {
        Application.Quit();
    }


    void OnApplicationQuit()
    {        
        // Saves the user's progress on quit; OnApplicationPause below saves it the same way when
        // the app is paused.
        UserData.user.SaveOnQuit();
    }

    void OnApplicationPause()
    {        
        UserData.user.SaveOnQuit();
    }

    
}
