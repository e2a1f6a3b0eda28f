/*
 * Runs a four-chest gift screen. Each click on a button moves its camel sprite up one stage until
 * the sixth stage. After that, timed Invoke calls open the chest, reveal a random bonus and fade
 * the panel out. lastSender and randomGift carry state between these delayed steps, so the chain
 * has to run in order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyBonus : MonoBehaviour {

	public GameObject Button1;
	public GameObject Button2;
	public GameObject Button3;
	public GameObject Button4;
	
	public GameObject Gold50;
	public GameObject Gold200;
	public GameObject Gold1000;
	public GameObject Soul;

	public GameObject Gold1Label;
	public GameObject Gold2Label;

	List<GameObject> buttons;
	List<GameObject> bonuses;
	
	int randomGift;

	GameObject lastSender;

	void Start () 
	{
		buttons = new List<GameObject>();
		buttons.Add(Button1);
		buttons.Add(Button2);
		buttons.Add(Button3);
		buttons.Add(Button4);

		bonuses = new List<GameObject>();
		bonuses.Add(Gold50);
		bonuses.Add(Gold200);
		bonuses.Add(Gold1000);
		bonuses.Add(Soul);
	}
	
	void Update () {
	
	}

	void ChestChosen(GameObject sender)
	{
		lastSender = sender;

		UISprite sprite = sender.transform.FindChild("Background").GetComponent<UISprite>();

		// The prefix "Running-DailyBonus-Camel" is 24 characters long, so Substring(24) is the
		// trailing number. For example, Camel3 gives stage 4. Camel5 gives 6, which opens the
		// chest without changing the sprite.
		int openStage = int.Parse(sprite.spriteName.Substring(24)) + 1;

		if(openStage < 6)
			sprite.spriteName = "Running-DailyBonus-Camel" + openStage.ToString();
		else if (openStage == 6)
		{
			sender.GetComponent<TweenScale>().Play(true);
			foreach(GameObject obj in buttons)
			{
				if(obj != lastSender) {
					obj.SetActive(false);
				} 
				// Every button, the chosen one included, loses its collider, so no further click
				// reaches ChestChosen while the chain runs.
				obj.collider.enabled = false;
			}
			Invoke("OpenChest", 1);
		}
	}

	void OpenChest()
	{
		UISprite sprite = lastSender.transform.FindChild("Background").GetComponent<UISprite>();
		sprite.spriteName = "Running-DailyBonus-Bubble";
		sprite.transform.localScale = new Vector3(177,177,1);

		Invoke("ShowBonus", 1);
	}

	void ShowBonus()
	{
		// Integer Random.Range excludes its upper bound, so this picks an index from 0 to 3.
		randomGift = Random.Range(0, bonuses.Count);
		bonuses[randomGift].GetComponent<TweenAlpha>().Play(true);
		bonuses[randomGift].transform.position = lastSender.transform.position + Vector3.up/10;

		// A bonus whose type has no case here is shown but awards nothing.
		switch (bonuses[randomGift].GetComponent<Bonus>().bonusType)
		{
		case BonusType.Gold100:
			GameManager.Instance.CoinsCollected += 100;
			Gold1Label.GetComponent<TweenAlpha>().Play(true);
			Gold1Label.transform.position = lastSender.transform.position - Vector3.up/20;
			break;
		case BonusType.Gold500:
			GameManager.Instance.CoinsCollected += 500;
			Gold2Label.GetComponent<TweenAlpha>().Play(true);
			Gold2Label.transform.position = lastSender.transform.position - Vector3.up/8;
			break;
		case BonusType.Souls3:
			GameManager.Instance.Souls += 3;
			break;
		case BonusType.Souls1:
			GameManager.Instance.Souls ++;
			break;
		}

		Invoke("RemoveSelf", 3);

	}

	void RemoveSelf()
	{
		bonuses[randomGift].GetComponent<TweenAlpha>().Play(false);
		gameObject.GetComponent<TweenAlpha>().Play(true);
	}
}
