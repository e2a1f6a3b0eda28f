/*
 * Cycles through the children of panels one at a time, with wrap-around in both directions; the
 * children must be named "1" to N.
 */
using UnityEngine;

public class HowTo : MonoBehaviour {
	
	int panelsNumber;

	public Transform panels;

	// Use this for initialization
	void Start () {
		panelsNumber = panels.transform.childCount;
		 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Left()
	{
		// Stays 0 if no child is active, so Left then shows panel N (0-1 is below 1) and Right
		// shows panel 1.
		int currentIndex=0;
		foreach(Transform child in panels)
		{
			if(child.gameObject.activeSelf)
			{
				currentIndex = int.Parse(child.gameObject.name);

			}

			// Every child is hidden here, so only the panel chosen below ends up active.
			child.gameObject.SetActive(false);
		}

		currentIndex--;

		if(currentIndex<1)
			currentIndex = panelsNumber;

		panels.FindChild(currentIndex.ToString()).gameObject.SetActive(true);
	}
	void Right()
	{
		int currentIndex=0;
		foreach(Transform child in panels)
		{
			if(child.gameObject.activeSelf)
			{
				currentIndex = int.Parse(child.gameObject.name);
				
			}
			
			child.gameObject.SetActive(false);
		}
		
		currentIndex++;
		
		if(currentIndex>panelsNumber)
			currentIndex = 1;
		
		panels.FindChild(currentIndex.ToString()).gameObject.SetActive(true);
	}
}
