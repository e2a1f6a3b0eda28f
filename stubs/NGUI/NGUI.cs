// Stand-in for the NGUI plug-in: a small working replacement for the widgets, tweens, grid and sound helper the game calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

/// <summary>Runs on unscaled time from its start (0) to its end (1) over duration, after delay; it starts disabled and
/// runs once Play is called, backward for Play(false).</summary>
public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1;
	float factor, waiting;
	bool forward = true;

	protected UITweener() { enabled = false; }

	public void Play(bool forward)
	{
		this.forward = forward;
		waiting = delay;
		enabled = true;
	}

	public void Reset()
	{
		factor = 0;
		Sample(0);
	}

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (waiting > 0) { waiting -= dt; return; }
		factor = duration > 0 ? Mathf.Clamp01(factor + (forward ? dt : -dt) / duration) : forward ? 1 : 0;
		Sample(factor);
		if (factor == (forward ? 1 : 0)) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Fades its own widget, or the widgets under it where it has none.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;
	protected override void Sample(float factor)
	{
		UIWidget own = GetComponent<UIWidget>();
		foreach (UIWidget w in own != null ? new UIWidget[] { own } : GetComponentsInChildren<UIWidget>()) w.alpha = from + (to - from) * factor;
	}
}

/// <summary>Lays its active children out in a row, cellWidth apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100;
	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * i++, 0, 0);
	}
}

/// <summary>An NGUI button: sends functionName to target, with the button as its argument, on a click, press or release.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }
	public GameObject target;
	public string functionName;
	public Trigger trigger;

	public void Send() { target.SendMessage(functionName, gameObject); }
}

public static class NGUITools
{
	static AudioSource source;

	/// <summary>Plays the clip through the engine's audio; silent while AudioListener.volume is 0.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, bool loop = false)
	{
		if (clip == null || AudioListener.volume < 0.01f) return null;
		if (source == null) source = new GameObject("NGUITools sound").AddComponent<AudioSource>();
		if (loop) { source.clip = clip; source.loop = true; source.Play(); }
		else source.PlayOneShot(clip, volume);
		return source;
	}
}
