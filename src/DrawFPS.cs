/*
 * Counts frames over windows of about one second and draws the last count through OnGUI.
 */
using UnityEngine;
 
public class DrawFPS : MonoBehaviour
{
	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;

	void Start()
	{
		timeA = Time.timeSinceLevelLoad;
	}
 
	void Update()
	{
		if (Time.timeSinceLevelLoad - timeA <= 1)
		{
			fps++;
		}
		else
		{
			// This adds the current frame, so 59 counted frames plus this one report 60.
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}
	}
 
	void OnGUI()
	{
		GUI.Label(new Rect(450f, 5f, 30f, 30f), string.Empty + lastFPS, textStyle);
	}
}
