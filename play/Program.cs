// The start: does the host's part of Unity for the game. It registers the scenes (Scenes.cs), loads the first
// and turns the typed commands, one a line, into frames and input for the engine stand-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Main loads a scene, then hands each non-blank input line to Run until input ends or the game
/// quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Scenes.Register();
		// The first argument names the starting scene; with none, Loader starts.
		Host.LoadScene(args.Length > 0 ? args[0] : "Loader");
		Host.Frame();
		string line;
		// Reading stops at end of input or as soon as the host reports a quit.
		while (!Host.Quitted && (line = Console.ReadLine()) != null)
		{
			// Blank lines are skipped without an echo; every other line is echoed after "> " and
			// run trimmed.
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Run(line.Trim());
		}
		// Input ran out without a quit, so the game is quit here.
		if (!Host.Quitted) Application.Quit();
	}

	/// <summary>Carries out one command of the README.</summary>
	public static void Run(string command)
	{
		// Split at the first space only: the command word, then one argument that may itself hold
		// spaces.
		string[] words = command.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			// Parsed in the invariant culture, so 0.5 reads the same anywhere; a bad number or key
			// name throws out of Main.
			case "wait": Host.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
			case "down": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest), true); break;
			case "up": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest), false); break;
			case "axis":
				// The value is after the last space, so names may hold spaces: "axis Mouse X 0.5"
				// gives "Mouse X" and 0.5; with no space, cut is -1 and Substring throws.
				int cut = rest.LastIndexOf(' ');
				Host.Axis(rest.Substring(0, cut), float.Parse(rest.Substring(cut + 1), CultureInfo.InvariantCulture));
				break;
			// A click sends press, release, then click messages, in that order.
			case "click": Press(rest, UIButtonMessage.Trigger.OnPress, UIButtonMessage.Trigger.OnRelease, UIButtonMessage.Trigger.OnClick); break;
			case "press": Press(rest, UIButtonMessage.Trigger.OnPress); break;
			case "release": Press(rest, UIButtonMessage.Trigger.OnRelease); break;
			case "gui": Host.Click(rest); break;
			case "show": Show(); break;
			case "where": Where(rest); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + words[0]); break;
		}
	}

	/// <summary>As an NGUI button: an active button on the screen (960 x 640 around the origin, not scaled to nothing)
	/// whose collider is enabled sends its messages for these touches.</summary>
	public static void Press(string button, params UIButtonMessage.Trigger[] touches)
	{
		// Only the first object that passes every check is pressed; same-named objects after it
		// are left alone.
		foreach (GameObject go in Host.Objects)
		{
			Vector3 p = go.transform.position;
			if (go.name != button || !go.activeInHierarchy || (go.collider != null && !go.collider.enabled)) continue;
			// Screen bounds: |x| at most 480 and |y| at most 320; a zero x scale counts as hidden.
			if (Math.Abs(p.x) > 480 || Math.Abs(p.y) > 320 || go.transform.lossyScale.x == 0) continue;
			foreach (UIButtonMessage.Trigger touch in touches)
				foreach (UIButtonMessage m in go.GetComponents<UIButtonMessage>())
					if (m.trigger == touch) m.Send();
			return;
		}
		Console.WriteLine("no button " + button + " can be touched");
	}

	static void Show()
	{
		foreach (GameObject go in Host.Objects)
		{
			if (!go.activeInHierarchy) continue;
			UILabel label = go.GetComponent<UILabel>();
			UISprite sprite = go.GetComponent<UISprite>();
			Animator animator = go.GetComponent<Animator>();
			if (label != null && label.text.Length > 0) Console.WriteLine("label " + go.name + ": " + label.text + Alpha(label));
			// Fill and alpha print only when below 1, with two decimals: fillAmount 0.5 adds "
			// fill 0.50".
			if (sprite != null) Console.WriteLine("sprite " + go.name + ": " + sprite.spriteName + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.00") : "") + Alpha(sprite));
			if (animator != null) Console.WriteLine(animator.ToString());
		}
		foreach (string drawn in Host.Drawn) Console.WriteLine("gui " + drawn);
	}

	static string Alpha(UIWidget widget) { return widget.alpha < 1 ? " alpha " + widget.alpha.ToString("0.00") : ""; }

	static void Where(string name)
	{
		GameObject found = null;
		foreach (GameObject go in Host.Objects)
			if (go.name == name && (found == null || go.activeInHierarchy && !found.activeInHierarchy)) found = go;
		if (found == null) { Console.WriteLine("no object " + name); return; }
		Console.WriteLine(name + " at " + found.transform.position + " turned " + found.transform.eulerAngles + (found.activeInHierarchy ? " active" : " inactive"));
	}
}
