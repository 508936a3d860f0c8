// Stand-in for the NGUI widgets the scripts use. A host presses a widget the way the UI would:
// it sets the widget's static `current` and calls the method wired to it, or sends OnClick.
// Widgets hold their values; tweens move their value over their duration in Update.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;
	public bool isEnabled = true;
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public bool value;
}

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public float value;
}

public class UISlider : UIProgressBar { }

public class UISprite : MonoBehaviour
{
	public string spriteName;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
}

/// <summary>Runs its factor from 0 to 1 (forward) or back over duration seconds while enabled;
/// at the end it disables itself and sends callWhenFinished to eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public float factor { get; private set; }
	bool forward = true;

	protected UITweener() { enabled = false; }

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	void Update()
	{
		factor = Mathf.Clamp01(factor + (forward ? 1f : -1f) * Time.deltaTime / Mathf.Max(duration, 1e-5f));
		Sample(factor);
		if (factor == (forward ? 1f : 0f))
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, this);
		}
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	public float value = 1f;
	protected override void Sample(float f) { value = from + (to - from) * f; }
}
