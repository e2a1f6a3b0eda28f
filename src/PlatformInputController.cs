/*
 * Drives a side-scrolling runner character. It feeds a CharacterMotor a rightward move direction
 * plus jump, second-jump and carpet-flight input, and it reacts to trigger contacts with
 * obstacles, coins and timed power-ups. Each timed power-up drains a UI icon while an Invoke, set
 * to the pickup's active time, undoes the effect; picking the same power-up again only restarts
 * that timer. Death schedules EndGame, which hands control to GameManager, and the restart methods
 * reset state through InitCharacter, whose countdown ends in StartRunning. Time.timeScale is
 * shared state: the value 0.0001 marks a tutorial freeze or a resume countdown, and Invoke delays
 * are multiplied by it so they last real seconds.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/Platform Input Controller")]

public class PlatformInputController : MonoBehaviour
{
	public GameObject Carpet;
	public GameObject Camel;
	public GameObject Magnet;
    public GameObject DoubleCoinsParticles;
    public GameObject Dust;
    public TweenScale ShopButton;
    public GameObject Map;
    public GameObject CarpetUI;
	public GameObject CountDown;
	public GameObject TutorialHand;
    public UISprite FeatherUI;
    public UISprite MagnetUI;
    public UISprite CamelUI;
    public UISprite DoubleUI;
    public AudioSource MusicSource;
	public ParticleSystem PickupParticle;
    public bool hitByCatapult;
	public TerrainGeneration3D TerrainGenerator;

	/// <summary>
	/// Radius of the coin-pulling sphere. Zero means the golden aura is off, and Update then skips
	/// the overlap test.
	/// </summary>
	public float RadarRadius;

	public LayerMask CollisionLayerMask;

    public bool autoRotate = true;
	public float maxRotationSpeed = 360;
	public float maximumCataputlTime = 0.8f;
	/// <summary>
	/// Jump base height while a feather aura runs. A motor jump height still equal to the original
	/// value is how the code tells that no feather is active.
	/// </summary>
	public int jumpBoost = 18;

    /// <summary>
    /// Index into Fibonacci for the next checkpoint restart cost. It starts at 1, so the first
    /// restart costs Fibonacci(1) = 1.
    /// </summary>
    private int numberOfRestarts = 1;
	
	private CharacterMotor motor;

	private bool SecondJumping;
	/// <summary>
	/// Zero while no jump is held. JumpPress makes it positive and Update keeps adding frame time,
	/// so carpet flight becomes possible after 0.5 s of holding.
	/// </summary>
	private float inputHoldTime;
	private Vector3 oldVelocity;
	private Vector3 directionVector;
	private bool doubleCoins;
	
	private float originalBaseHeight;
	
	private int distance;
	private int prevDistance;

	private bool tutorialDone;

	/// <summary>
	/// Grounded state from the previous frame, so the landing effects in Update run once per
	/// landing rather than every frame.
	/// </summary>
	private bool grounded = false;
	private bool flying = false;
	/// <summary>
	/// Makes the out-of-fuel sound play once per hold; JumpRelease clears it.
	/// </summary>
	private bool emptyFuel = false;

	public AudioClip CoinPickupSound;
    public AudioClip WalkSound;
    public AudioClip HitSound;
    public AudioClip CarpetFuelAudio;
    public AudioClip DoubleAuraAudio;
    public AudioClip GoldenAuraAudio;
    public AudioClip FeatherAuraAudio;
    public AudioClip JumpAudio;
    public AudioClip FeatherJumpAudio;
    public AudioClip JewelPickupAudio;
    public AudioClip JumpOnCarpetAudio;
    public AudioClip LandedAudio;
    public AudioClip OutOfFuelAudio;
    public AudioClip GamePlayMusic;
	public AudioClip CountDownAudio;
	
	bool rideCamel;
	bool dead;
	/// <summary>
	/// True during the short invulnerable window after a camel absorbs a hit, until StartTakingHits
	/// runs.
	/// </summary>
	bool notTakingHits;

	float cataputlTime;

	private bool gameStarted = false;

	private bool singleTap;
	private bool doubleTap;
	private bool tapAndHold;

	/// <summary>
	/// While true, JumpPress ignores input. PauseGame sets it; SetTimeScale or StartRunning clears
	/// it.
	/// </summary>
	private bool countingDown = false;

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;

	void Awake ()
	{
		motor = GetComponent<CharacterMotor>();
		// Saved so the feather, camel-hit and catapult boosts, which all overwrite the motor's
		// jump height, can be undone.
		originalBaseHeight = motor.jumping.baseHeight;
		// Any stored value other than 0 counts as done; the EndPoint trigger stores 1.
		tutorialDone = PlayerPrefs.GetInt("TutorialDone", 0) == 0 ? false : true;
	}
	
	/// <summary>
	/// Starts the run: music, dust, the run animation, and a rightward direction that Update hands
	/// to the motor every frame.
	/// </summary>
	public void StartGame()
	{
		MusicSource.clip = GamePlayMusic;
		MusicSource.Play();
		Map.SetActive(false);
		gameStarted = true;
		Dust.particleSystem.Play();
        NGUITools.PlaySound(WalkSound, 1f, true);
		motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.RunAfterDeath);
		directionVector = Vector3.right;
		GameManager.Instance.EnableInGameUI();
		GameManager.Instance.StartMovingParallax();
	}

	/// <summary>
	/// Ends the invulnerable window opened by a camel hit or a catapult launch; Invoke calls it
	/// after 0.5 s or 0.4 s.
	/// </summary>
	void StartTakingHits ()
	{
		notTakingHits = false;
		gameObject.layer = LayerMask.NameToLayer("Character");
		// A feather still running keeps its boost.
		motor.jumping.baseHeight = IsInvoking("RemoveFeatherAura") ? jumpBoost : originalBaseHeight;
		// Clears any jump or flight input left over from the boosted jump.
		JumpRelease();
	}

	void OnTriggerEnter (Collider Collider)
	{
		// Reaching EndPoint saves tutorial completion, so later restarts pass tutorialDone as true
		// to the terrain generator.
		if(Collider.gameObject.name == "EndPoint")
		{
			tutorialDone = true;
			PlayerPrefs.SetInt("TutorialDone", 1);
            TerrainGenerator.UpdateTerrain(GameManager.Instance.CoinsCollected, distance);
        }

		//Hit by an obstacle
		if(Collider.gameObject.layer == LayerMask.NameToLayer("Obstacle") || Collider.gameObject.layer == LayerMask.NameToLayer("Meteor"))
		{
			//if not riding camel, or platform collider, then die
			if((!rideCamel && !notTakingHits) || Collider.gameObject.name == "Obstacle")
			{
				Debug.Log("died from " + Collider.gameObject.name);
				// Setting dead makes JumpPress ignore all input from here on.
				dead = true;
				Dust.particleSystem.Stop();
				GameManager.Instance.StopMovingParallax();
                //hit audio
                NGUITools.PlaySound(HitSound);
				directionVector = Vector3.zero;

				// The sinking death is used for the collider named Obstacle, which kills even a
				// camel rider or an invulnerable player.
				if(Collider.gameObject.name == "Obstacle")
				{
					collider.enabled = false;
					motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.SinkDeath);
				}
				else
				{
					motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.Hit);
				}
				Carpet.SetActive(false);
				motor.movement.velocity = Vector3.zero;
				// Turning off the collider and moving to IgnoreLayer stop further triggers while
				// the death plays out.
				collider.enabled = false;
				gameObject.layer = LayerMask.NameToLayer("IgnoreLayer");
				// EndGame runs on a short Invoke delay instead of inside this trigger callback.
				Invoke("EndGame", 0.01f);
			}
			else
			{
				// The camel or the invulnerable window absorbs the hit. The camel is dropped, the
				// player moves to IgnoreLayer and is thrown up with base height 20, and half a
				// second later StartTakingHits restores the layer and the jump height.
				motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.Run);
				RemoveCamelPickup();
				gameObject.layer = LayerMask.NameToLayer("IgnoreLayer");
				notTakingHits = true;
				motor.jumping.baseHeight = 20;
				JumpPress(null);
				Invoke("StartTakingHits", 0.5f);
			}
		}
		//Picked up something
		else if(Collider.gameObject.layer == LayerMask.NameToLayer("Pickup"))
		{
			//it's a coin
			if(Collider.tag == "Coin")
			{
				Coin coin = Collider.GetComponent<Coin>();
				// Picked makes a coin count at most once; OnCollision also skips picked coins.
				if(coin != null && !coin.Picked) {
					coin.Picked = true;
                    NGUITools.PlaySound(CoinPickupSound, 0.2f);
					GameManager.Instance.CoinsCollected++;
					// With double coins active, each coin adds 2 instead of 1.
					if(doubleCoins)
					{
						GameManager.Instance.CoinsCollected++;
					}
					Collider.gameObject.SetActive(false);
				}
			}
			//it's a coin Pickup
			else if(Collider.tag == "CoinPickup")
			{
				CoinsPickup pickup = Collider.GetComponent<CoinsPickup>();
				Vector2 numberOfCoins = pickup.NumberOfCoins;

                NGUITools.PlaySound(JewelPickupAudio);
				// The int overload of Random.Range excludes its maximum, so NumberOfCoins (5, 10)
				// adds 5 to 9 coins.
				GameManager.Instance.CoinsCollected += Random.Range((int)numberOfCoins.x, (int)numberOfCoins.y);
				Collider.gameObject.SetActive(false);
			}
			//it's a carpet pickup
			else if(Collider.tag == "CarpetFuel")
			{
				RefillCarpet(Collider);
			}
			else if(Collider.tag == "TutorialPoint")
			{
				if(!tutorialDone)
				{
					TutorialHand.SetActive(true);
					// The characters from index 13 of the trigger's name on must parse as an int,
					// or int.Parse throws.
					int tutorialID = int.Parse(Collider.gameObject.name.Substring(13));

					GameManager.Instance.ActivateTutorialWithID(tutorialID);

					// Nearly freezes the game instead of stopping it, so Invoke still advances.
					// JumpPress checks for this exact value to close the tutorial and restore time
					// scale 1.
					Time.timeScale = 0.0001f;

					if(tutorialID == 1)
					{
						// At time scale 0.0001, a delay of 1 × 0.0001 game seconds is one real
						// second.
						Invoke("ChangeHandSpriteTap", 1 * Time.timeScale);
					}
					else if(tutorialID == 4)
					{
						Invoke("ChangeHandSpriteDoubleTap", 1 * Time.timeScale);
					}
					else if(tutorialID == 6)
					{
						Invoke("ChangeHandSpriteTapAndHold", 1 * Time.timeScale);
					}
				}
			}
				else if(Collider.tag == "GoldenAura")
			{
				// The pickup sets how many seconds the aura lasts.
				int radarActiveTime = Collider.GetComponent<Pickup>().PickupActiveTime;

                // Each timed pickup resets its icon to full and restarts its drain coroutine by
                // name. StopCoroutine with a string only stops coroutines that were started with a
                // string, so both calls use the name.
                MagnetUI.fillAmount = 1;
                StopCoroutine("FillMagnetUI");
                StartCoroutine("FillMagnetUI");
                MagnetUI.gameObject.SetActive(true);
                MagnetUI.transform.parent.GetComponent<UIGrid>().Reposition();

                // A zero radius means no golden aura is running, so it is switched on and its end
                // is scheduled. Otherwise only the timer is restarted.
                if (RadarRadius == 0)
				{
					RadarRadius = 40f;
					Magnet.SetActive(true);
					PickupParticle.Play();
					Invoke("RemoveGoldenAura", radarActiveTime);
				}
				else
				{
					CancelInvoke("RemoveGoldenAura");
					Invoke("RemoveGoldenAura", radarActiveTime);
				}
                Collider.gameObject.SetActive(false);
                NGUITools.PlaySound(GoldenAuraAudio);
			}
			else if(Collider.tag == "DoubleCoins")
			{
				int doubleCoinsActiveTime = Collider.GetComponent<Pickup>().PickupActiveTime;

                DoubleUI.fillAmount = 1;
                StopCoroutine("FillDoubleUI");
                StartCoroutine("FillDoubleUI");
                DoubleUI.gameObject.SetActive(true);
                DoubleUI.transform.parent.GetComponent<UIGrid>().Reposition();

				if(!doubleCoins)
				{
					doubleCoins = true;
					DoubleCoinsParticles.SetActive(true);
					PickupParticle.Play();
					Invoke("RemoveDoubleCoins", doubleCoinsActiveTime);
				}
				else
				{
					CancelInvoke("RemoveDoubleCoins");
					Invoke("RemoveDoubleCoins", doubleCoinsActiveTime);
				}
                Collider.gameObject.SetActive(false);
                NGUITools.PlaySound(DoubleAuraAudio);
            }
			else if(Collider.tag == "FeatherAura")
			{
				int featherActiveTime = Collider.GetComponent<Pickup>().PickupActiveTime;

                FeatherUI.fillAmount = 1;
                StopCoroutine("FillFeatherUI");
                StartCoroutine("FillFeatherUI");
                FeatherUI.gameObject.SetActive(true);
                FeatherUI.transform.parent.GetComponent<UIGrid>().Reposition();

                // A jump height still equal to the original means no feather is running.
                if (motor.jumping.baseHeight == originalBaseHeight)
				{
					motor.jumping.baseHeight = jumpBoost;
					PickupParticle.Play();
					Invoke("RemoveFeatherAura", featherActiveTime);
				}
				else
				{
					CancelInvoke("RemoveFeatherAura");
					Invoke("RemoveFeatherAura", featherActiveTime);
				}
                Collider.gameObject.SetActive(false);
                NGUITools.PlaySound(FeatherAuraAudio);
            }
			else if(Collider.tag == "CamelPickup")
			{
				// The camel has no expiry timer. It stays until a hit is absorbed or a restart
				// calls RemoveCamelPickup.
				int camelActiveTime = Collider.GetComponent<Pickup>().PickupActiveTime;

                CamelUI.fillAmount = 1;
                StopCoroutine("FillCamelUI");
                StartCoroutine("FillCamelUI");
                CamelUI.gameObject.SetActive(true);
                CamelUI.transform.parent.GetComponent<UIGrid>().Reposition();

                if (!rideCamel)
				{
					PickupParticle.Play();
					rideCamel = true;
					Camel.SetActive(true);
					motor.ridingCamel = true;
					motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.CamelRide);
				}
				Collider.gameObject.SetActive(false);
			}
			// Also runs the coin-pull step for the contacted pickup; it moves only coins that are
			// not yet picked.
			OnCollision(Collider);
		}
	}

    /// <summary>
    /// Drains the icon by 0.01 every 0.1 s of scaled time, so a full icon empties in about 10 s
    /// whatever the pickup's active time.
    /// </summary>
    IEnumerator FillFeatherUI()
    {
        while(FeatherUI.fillAmount > 0)
        {
            FeatherUI.fillAmount -= 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Same drain as FillFeatherUI, for the camel icon.
    /// </summary>
    IEnumerator FillCamelUI()
    {
        while (CamelUI.fillAmount > 0)
        {
            CamelUI.fillAmount -= 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FillMagnetUI()
    {
        while (MagnetUI.fillAmount > 0)
        {
            MagnetUI.fillAmount -= 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator FillDoubleUI()
    {
        while (DoubleUI.fillAmount > 0)
        {
            DoubleUI.fillAmount -= 0.01f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Fills carpet fuel to the full amount and plays the fuel UI tweens. Collider is null when the
    /// R key in Update calls this, so the pickup-disable step is skipped.
    /// </summary>
    void RefillCarpet(Collider Collider)
	{
		GameManager.Instance.CarpetFuel = GameManager.Instance.FullCarpetFuel;
        foreach (UITweener t in CarpetUI.GetComponents<UITweener>())
        {
            t.Play(true);
        }
        if (Collider != null)
        {
            Collider.gameObject.SetActive(false);
        }
        NGUITools.PlaySound(CarpetFuelAudio);
    }

	/// <summary>
	/// Pulls an unpicked coin toward a point 10 units above the player at 200 units per second.
	/// </summary>
	void OnCollision (Collider Collider)
	{
		if(Collider.tag == "Coin")
		{
			Coin coin = Collider.GetComponent<Coin>();
			if(coin != null && !coin.Picked) {
				Collider.transform.position = Vector3.MoveTowards(Collider.transform.position, transform.position + Vector3.up * 10, Time.deltaTime * 200);
			}
		}
	}

	/// <summary>
	/// Launches with base height 50. hitByCatapult is true only for the JumpPress call, which
	/// copies it into motor.catapultJump, and StartTakingHits restores the jump height 0.4 s later.
	/// </summary>
	public void HitByCatapult ()
	{
		hitByCatapult = true;
		motor.jumping.baseHeight = 50;
		JumpPress(null);

		Invoke("StartTakingHits", 0.4f);
		hitByCatapult = false;
	}

	/// <summary>
	/// Restores the on-foot controller radius and center, and clears the camel flag on both this
	/// component and the motor.
	/// </summary>
	void RemoveCamelPickup ()
	{
		rideCamel = false;
		GetComponent<CharacterController>().radius = 2f;
		GetComponent<CharacterController>().center = new Vector3(0.4f, 7.3f, 0);
		motor.ridingCamel = false;
		Camel.SetActive(false);
		motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.RunAfterCamel);
	}

	/// <summary>
	/// Zero radius also stops the radar pull in Update.
	/// </summary>
	void RemoveGoldenAura ()
	{
		Magnet.SetActive(false);
		RadarRadius = 0;
	}
	
	void RemoveDoubleCoins ()
	{
		DoubleCoinsParticles.SetActive(false);
		doubleCoins = false;
	}

	/// <summary>
	/// Called by Invoke when the feather's time runs out, undoing the jump boost.
	/// </summary>
	void RemoveFeatherAura ()
	{
		motor.jumping.baseHeight = originalBaseHeight;
	}
	
	void StartCamelMode ()
	{

	}

	void StopCamelMode ()
	{

	}

	/// <summary>
	/// Each hand-sprite helper scales its delays by the time scale at the moment of the call, so
	/// during the tutorial freeze they run in real seconds.
	/// </summary>
	void ChangeHandSpriteTap ()
	{
		Invoke("ChangeHandSpriteToTap", 0.5f * Time.timeScale);
		Invoke("ChangeHandSpriteToUnTap", 1f * Time.timeScale);
	}

	/// <summary>
	/// Two press-and-release cycles half a real second apart show a double tap.
	/// </summary>
	void ChangeHandSpriteDoubleTap ()
	{
		Invoke("ChangeHandSpriteToTap", 0.5f * Time.timeScale);
		Invoke("ChangeHandSpriteToUnTap", 1f * Time.timeScale);
		Invoke("ChangeHandSpriteToTap", 1.5f * Time.timeScale);
		Invoke("ChangeHandSpriteToUnTap", 2f * Time.timeScale);
	}

	/// <summary>
	/// Ends on the pressed sprite to show a held tap.
	/// </summary>
	void ChangeHandSpriteTapAndHold ()
	{
		Invoke("ChangeHandSpriteToTap", 0.5f * Time.timeScale);
		Invoke("ChangeHandSpriteToUnTap", 1f * Time.timeScale);
		Invoke("ChangeHandSpriteToTap", 1.5f * Time.timeScale);
	}

	void ChangeHandSpriteToTap ()
	{
		TutorialHand.GetComponent<UISprite>().spriteName = "Running-tutorial-HandB";
	}

	void ChangeHandSpriteToUnTap ()
	{
		TutorialHand.GetComponent<UISprite>().spriteName = "Running-tutorial-HandA";
	}

	/// <summary>
	/// Called 0.01 s after death. It loads an interstitial ad unless the RemovedAds pref is
	/// nonzero. If no checkpoint distance has been reached, or the restart cost exceeds MAX_SOULS,
	/// the game ends; otherwise the checkpoint screen is shown.
	/// </summary>
	void EndGame ()
	{
        if(PlayerPrefs.GetInt("RemovedAds",0) == 0)
        {
            ChartboostAd.Instance().LoadInterstitialAd();
        }

		if(TerrainGenerator.Checkpoint.DistanceReached == 0 || GameManager.Instance.RequiredSouls > GameManager.Instance.MAX_SOULS)
		{
			GameManager.Instance.PlayGameOver();
		}
		else
		{
			GameManager.Instance.PlayCheckpoint(true);
		}
		GameManager.Instance.DisableInGameUI();
	}

	/// <summary>
	/// Stops time completely; countingDown blocks JumpPress until SetTimeScale clears it.
	/// </summary>
	void PauseGame ()
	{
		GameManager.Instance.DisableInGameUI();
		GameManager.Instance.GamePaused = true;
		Time.timeScale = 0.0f;
		countingDown = true;
	}

	/// <summary>
	/// Resumes through a countdown at time scale 0.0001, with delays scaled to match: beeps at 0,
	/// 0.5 and 1 real seconds, and full speed at 1.5 s.
	/// </summary>
	void Unpause ()
	{
		Time.timeScale = 0.0001f;
		CountDown.SetActive(true);
		NGUITools.PlaySound(CountDownAudio);
		Invoke("PlayReadySet", 0.5f * Time.timeScale);
		Invoke("PlayReadySet", 1f * Time.timeScale);
		Invoke ("SetTimeScale", 1.5f * Time.timeScale);

		foreach(Transform child in CountDown.transform)
		{
			child.GetComponent<TweenScale>().Play(true);
		}
		GameManager.Instance.EnableInGameUI();
	}

	void PlayReadySet ()
	{
		NGUITools.PlaySound(CountDownAudio);
	}
	
	/// <summary>
	/// Ends the resume countdown. Time returns to full speed, the countdown digits are reset and
	/// shrunk to zero scale so the next countdown tween starts hidden, and the run restarts.
	/// </summary>
	void SetTimeScale ()
	{
		Time.timeScale = 1f;
		GameManager.Instance.GamePaused = false;
		countingDown = false;

		foreach(Transform child in CountDown.transform)
		{
			child.GetComponent<TweenScale>().Reset();
			child.localScale = Vector3.zero;
		}
		GameManager.Instance.StartMovingParallax();
		CountDown.SetActive(false);
		Dust.particleSystem.Play();
		motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.RunAfterDeath);
		directionVector = Vector3.right;
		gameObject.layer = LayerMask.NameToLayer("Character");
        collider.enabled = true;
    }

	/// <summary>
	/// Shows the radar sphere at the same center Update uses.
	/// </summary>
	void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position + transform.up * 5, RadarRadius);
    }

	/// <summary>
	/// Iterative Fibonacci with Fibonacci(1) = Fibonacci(2) = 1; an n of 0 or less returns 0. For n
	/// = 3, a takes the values 1, 1, 2 and the method returns 2.
	/// </summary>
	public int Fibonacci(int n)
    {
        int a = 0, b = 1, c, i;

        for (i = 0; i < n; i++)
        {
            c = a;

            a = b;
            b = c + b;
        }
        return a;
    }
	
	/// <summary>
	/// Restart costs grow along Fibonacci. The first restart costs 1 and sets RequiredSouls to
	/// Fibonacci(2) = 1; the second costs 1 and sets it to 2; later ones need 3, then 5. Without
	/// enough souls, the shop opens and nothing else changes.
	/// </summary>
	void RestartFromCheckpoint ()
	{
		if(GameManager.Instance.UserData.user.Souls < GameManager.Instance.RequiredSouls)
		{
			GameManager.Instance.ShopView(null);
			return;
		}
		GameManager.Instance.PlayCheckpoint(false);

		int restartCost = Fibonacci(numberOfRestarts);
		numberOfRestarts++;
        GameManager.Instance.RequiredSouls = Fibonacci(numberOfRestarts);

        RemoveCamelPickup();
		hitByCatapult = false;
		// Distance carries on from the checkpoint, because Update adds this value to the distance
		// run since the position reset.
		prevDistance = TerrainGenerator.Checkpoint.DistanceReached;
		GameManager.Instance.Distance = prevDistance;
        TerrainGenerator.RestartFromLastCheckpoint(true, tutorialDone);
        GameManager.Instance.Souls -= restartCost;
        GameManager.Instance.scoreAudioPlayed = false;
        InitCharacter();
	}

	/// <summary>
	/// A full restart resets the restart counter and sets RequiredSouls to 1, matching
	/// Fibonacci(1), and distance starts from zero.
	/// </summary>
	void RestartFromBegining ()
	{
		GameManager.Instance.PlayCheckpoint(false);
		collider.enabled = false;
		gameObject.layer = LayerMask.NameToLayer("IgnoreLayer");

        motor.movement.velocity = Vector3.zero;

        directionVector = Vector3.zero;
        numberOfRestarts = 1;
        GameManager.Instance.RequiredSouls = 1;
		prevDistance = 0;
		GameManager.Instance.Distance = prevDistance;
		RemoveCamelPickup();
		hitByCatapult = false;
        TerrainGenerator.RestartFromLastCheckpoint(false, tutorialDone);
        GameManager.Instance.scoreAudioPlayed = false;
        InitCharacter();
    }

	/// <summary>
	/// Shared reset for both restart paths. It clears death, input, flight, and the three timed
	/// auras with their pending Invokes and icons. It then refuels the carpet, puts the player idle
	/// at (0, 0.5, 0), and starts a 1.5 s countdown that ends in StartRunning.
	/// </summary>
	void InitCharacter ()
	{
		CountDown.SetActive(true);
		NGUITools.PlaySound(CountDownAudio);
		Invoke("PlayReadySet", 0.5f);
		Invoke("PlayReadySet", 1f);
		foreach(Transform child in CountDown.transform)
		{
			child.GetComponent<TweenScale>().Play(true);
		}
		GameManager.Instance.StopMovingParallax();
		
		dead = false;
		inputHoldTime = 0;
		motor.flying = false;
		Carpet.SetActive(false);
		motor.inputJump = false;
		motor.catapultJump = false;
		
		Dust.particleSystem.Stop();
		Magnet.SetActive(false);
		RadarRadius = 0;
		CancelInvoke("RemoveGoldenAura");
		CancelInvoke("RemoveDoubleCoins");
		CancelInvoke("RemoveFeatherAura");
        FeatherUI.gameObject.SetActive(false);
        CamelUI.gameObject.SetActive(false);
        DoubleUI.gameObject.SetActive(false);
        MagnetUI.gameObject.SetActive(false);
        DoubleCoinsParticles.SetActive(false);
		doubleCoins = false;
		motor.jumping.baseHeight = originalBaseHeight;
		// Time scale goes back to 1 in the same frame, so the unscaled countdown Invokes last
		// normal seconds.
		Time.timeScale = 1;
		GameManager.Instance.EnableInGameUI();
        GameManager.Instance.CarpetFuel = GameManager.Instance.FullCarpetFuel;
		motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.Idle);
		transform.position = new Vector3(0, 0.5f, 0);
		Invoke("StartRunning", 1.5f);
	}

	/// <summary>
	/// Ends the restart countdown the same way SetTimeScale ends a resume, except that it leaves
	/// time scale alone.
	/// </summary>
	void StartRunning ()
	{
		GameManager.Instance.GamePaused = false;
		countingDown = false;

		foreach(Transform child in CountDown.transform)
		{
			child.GetComponent<TweenScale>().Reset();
			child.localScale = Vector3.zero;
		}

		GameManager.Instance.StartMovingParallax();

		CountDown.SetActive(false);
		Dust.particleSystem.Play();

		motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.RunAfterDeath);
        directionVector = Vector3.right;
		collider.enabled = true;
		gameObject.layer = LayerMask.NameToLayer("Character");
	}

	/// <summary>
	/// Time.timeScale is global and survives a scene load, so it is reset before the current level
	/// reloads.
	/// </summary>
	void Restart()
	{
        Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevelName);
    }

	/// <summary>
	/// Ignored while dead or during a countdown; sender is not read.
	/// </summary>
	public void JumpPress (GameObject sender)
	{
		if(dead)
			return;
		if(countingDown)
			return;

		if(!rideCamel)
		{
			// A nonzero value starts the hold timer that Update grows toward the 0.5 s carpet
			// threshold. Camel riders never start it, so they cannot fly.
			inputHoldTime += Time.deltaTime;
		}
		// Pressing again during a second jump sets the hold to 0.3 s, so carpet flight needs only
		// 0.2 s more of holding.
		if(motor.jumping.jumping && motor.secondInputJump)
		{
			inputHoldTime = 0.3f;
		}
		// The first press while airborne becomes the second jump. While secondInputJump stays set,
		// further presses reach only the 0.3 s branch above.
		if(motor.jumping.jumping && !motor.secondInputJump)
		{
			motor.secondInputJump = true;
			motor.inputJump = true;
			motor.catapultJump = hitByCatapult;
            if (motor.jumping.baseHeight == originalBaseHeight)
            {
                NGUITools.PlaySound(JumpAudio);
            }
            else
            {
                NGUITools.PlaySound(FeatherJumpAudio);
            }
		}
		// On the ground with no second jump pending, this is a normal jump.
		if(!motor.jumping.jumping && !motor.secondInputJump)
		{
			motor.secondInputJump = false;
			motor.inputJump = true;
			motor.catapultJump = hitByCatapult;
            if (motor.jumping.baseHeight == originalBaseHeight)
            {
                NGUITools.PlaySound(JumpAudio);
            }
            else
            {
                NGUITools.PlaySound(FeatherJumpAudio);
            }
        }

        // A tutorial point sets this exact value, and a press then closes the tutorial and resumes
        // full speed. A resume countdown sets the same value, but countingDown has already
        // returned before this point.
        if (Time.timeScale == 0.0001f)
        {
            GameManager.Instance.DeactivateTutorial();
            TutorialHand.SetActive(false);
            Time.timeScale = 1;
        }
    }
	
	/// <summary>
	/// Ends any held jump. Flight, carpet and jump inputs go off, and the hold timer is zeroed so
	/// Update stops draining fuel. The out-of-fuel flag is also cleared for the next hold.
	/// </summary>
	public void JumpRelease ()
	{
		flying = false;
		emptyFuel = false;
		inputHoldTime = 0;
		motor.flying = false;
		Carpet.SetActive(false);
		motor.inputJump = false;
		motor.catapultJump = false;

		if(rideCamel)
		{
			motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.CamelRide);
		}
		else
		{
			motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.Run);
		}
    }

	void Update ()
	{
        // Keyboard shortcuts: R refuels the carpet, and Space presses and releases jump.
        if (Input.GetKeyDown(KeyCode.R))
        {
            RefillCarpet(null);
        }


        if (Input.GetKeyDown(KeyCode.Space))
        {
            JumpPress(null);
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            JumpRelease();
        }

        // Finds every collider on CollisionLayerMask within RadarRadius of a point 5 units up from
        // the player; OnCollision moves only unpicked coins.
        if (RadarRadius > 0)
		{
	        Collider[] hitColliders = Physics.OverlapSphere(transform.position + transform.up * 5, RadarRadius, CollisionLayerMask);
	        if(hitColliders.Length > 0)
			{
		        foreach (Collider c in hitColliders)
		        {
		            OnCollision(c);
		        }
	        }
		}

		if(directionVector != Vector3.zero)
		{
			// Caps the input length at 1 and squares it: a length of 0.5 becomes 0.25, and a
			// length of 1 stays 1.
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			directionLength = Mathf.Min(1.0f, directionLength);
			directionLength = directionLength * directionLength;
			directionVector = directionVector * directionLength;

			// The cast applies to position.x before the division, so integer division follows: x =
			// 123.7 gives 123 / 10 = 12, which is added to the checkpoint distance.
			distance = prevDistance + (int)transform.position.x / 10;
			GameManager.Instance.Distance = distance;
		}
		motor.inputMoveDirection = directionVector;

		if(inputHoldTime > 0)
		{
			inputHoldTime += Time.deltaTime;
			// Past 0.5 s of holding while airborne, with fuel left, not dead and not on a camel,
			// the carpet flies. Fuel drops by frame time, so FullCarpetFuel counts seconds of
			// flight.
			if(inputHoldTime > 0.5f && motor.jumping.jumping && GameManager.Instance.CarpetFuel > 0 && !dead && !rideCamel)
			{
				GameManager.Instance.CarpetFuel -= Time.deltaTime;
				motor.inputJump = true;
				motor.catapultJump = hitByCatapult;
				motor.flying = true;
				// Makes the carpet appear and its sound play once per hold.
				if(!flying)
				{
					Carpet.SetActive(true);
                    NGUITools.PlaySound(JumpOnCarpetAudio);
					flying = true;
				}
			}
			else if(inputHoldTime > 0.5f && GameManager.Instance.CarpetFuel <= 0 && !emptyFuel)
			{
                // Out of fuel after the threshold: the sound plays once and the carpet drops until
                // the jump is released.
                NGUITools.PlaySound(OutOfFuelAudio);
				emptyFuel = true;
				motor.flying = false;
				Carpet.SetActive(false);
			}
		}

		if (motor.grounded)
		{
			// Landing edge, which runs once when the motor becomes grounded after being airborne.
			// It releases jump input and resets the catapult and flight flags.
			if(!grounded)
			{
				if(rideCamel)
				{
					JumpRelease();
					motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.CamelRide);
				}
				else
				{
					JumpRelease();
					motor.characterAnimation.ChangeAnimationState(CharacterAnimationState.Run);
				}
				if(gameStarted)
				{
					Dust.particleSystem.Play();
				}
				hitByCatapult = false;
				SecondJumping = false;
				Carpet.SetActive(false);
                NGUITools.PlaySound(LandedAudio);
				grounded = true;
				flying = false;
			}
			// Keeps the dust emitter just behind the player at ground height.
			Dust.transform.position = new Vector3(transform.position.x - 1, 0, transform.position.z);
		}
		else
		{
			Dust.particleSystem.Stop();
			grounded = false;
		}

		if (Input.GetKeyDown(KeyCode.F12))
        {
            // F12 saves numbered screenshots; the counter is kept in PlayerPrefs so file names do
            // not repeat across sessions.
            int index = PlayerPrefs.GetInt("screenshotnumber", 0);
            Application.CaptureScreenshot("Screenshot" + index.ToString() + ".png");
            PlayerPrefs.SetInt("screenshotnumber", index + 1);
        }

		// A squared magnitude of 0.01 is a length of 0.1, so a zeroed direction after death or a
		// restart stops the turning.
		if (autoRotate && directionVector.sqrMagnitude > 0.01)
		{
			Vector3 newDir = ConstantSlerp(transform.forward, directionVector, maxRotationSpeed * Time.deltaTime);
			newDir = ProjectOntoPlane(newDir, transform.up);
			transform.rotation = Quaternion.LookRotation(newDir, transform.up);
		}
	}
	
	/// <summary>
	/// Removes the part of v along normal, leaving the vector in the plane that normal defines.
	/// </summary>
	Vector3 ProjectOntoPlane(Vector3 v, Vector3 normal)
	{
		return v - Vector3.Project(v, normal);
	}

	/// <summary>
	/// Turns from toward to by at most angle degrees. With maxRotationSpeed 360 and a 0.02 s frame,
	/// angle is 7.2, so vectors 90° apart slerp by 0.08; smaller gaps clamp to 1 and land exactly
	/// on the target.
	/// </summary>
	Vector3 ConstantSlerp (Vector3 from, Vector3 to, float angle)
	{
		float value = Mathf.Min(1, angle / Vector3.Angle(from, to));
		return Vector3.Slerp(from, to, value);
	}
}
