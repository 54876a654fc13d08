/*
 * Runs an obstacle's visibility as a small state machine and tints its sprite each frame with the
 * color-wheel segment color for its group. Reset, Break and Enable set the logical flags and pick
 * a state. SetState restarts the timer and sets the animation length, and Update advances the
 * timer, ends fades and turns the state into an alpha. Breaking lasts until Reset, and a broken
 * obstacle ignores Enable.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	public int group;
	public bool isPreconfigured;

	private bool isEnabled = true;
	private bool isBroken = false;

	public enum State
	{
		Normal,
		FadeOut,
		Disabled,
		FadeIn,
		BlinkOut,
	}

	private State state;
	private float fadeTime;

	private float fadeTimeOut = 0.15f;

	public void Reset()
	{
		isEnabled = true;
		isBroken = false;
		state = State.Normal;
	}

	public void Break()
	{
		if (isBroken)
		{
			return;
		}

		isBroken = true;
		// Clearing isEnabled means a later touch from the player no longer counts as a hit.
		isEnabled = false;
		SetState(State.BlinkOut);
	}

	public void Enable(bool enable)
	{
		if (isEnabled == enable || isBroken)
		{
			return;
		}

		isEnabled = enable;
		if (enable)
		{
			// Enabling runs FadeOut, which Update ends in Normal at full alpha. Disabling runs
			// FadeIn, which ends in Disabled at alpha 0.2.
			SetState(State.FadeOut);
		}
		else
		{
			SetState(State.FadeIn);
		}
	}

	public bool IsEnabled
	{
		get
		{
			return isEnabled;
		}
	}

	public void SetState(State state)
	{
		// Returning early keeps a running animation from restarting its timer.
		if (this.state == state)
		{
			return;
		}

		fadeTime = 0.0f;
		if (state == State.FadeIn || state == State.FadeOut)
		{
			if (fadeTime < 0f)
			{
				fadeTime = 0f;
			}
			if (fadeTime > 1f)
			{
				fadeTime = 1f;
			}

			fadeTimeOut = 0.15f;
		}
		else if (state == State.BlinkOut)
		{
			fadeTimeOut = 0.4f;
		}

		this.state = state;
	}

	void Start ()
	{
	
	}

	void Update ()
	{
		if (state == State.FadeIn || state == State.FadeOut || state == State.BlinkOut)
		{
			fadeTime += Time.deltaTime;

			if (fadeTime > fadeTimeOut)
			{
				fadeTime = fadeTimeOut;

				// BlinkOut has no next state: it stays clamped at its end, where relTime is 1 and
				// alpha is 0.
				if (state != State.BlinkOut)
				{
					SetState(state == State.FadeIn ? State.Disabled : State.Normal);
				}
			}
		}

		float? colorAlpha = null;

		switch (state)
		{
		case State.Normal:
			colorAlpha = 1f;
			break;
		case State.Disabled:
			colorAlpha = 0.2f;
			break;
		case State.FadeIn:
			colorAlpha = 0.2f + 0.8f * Mathfx.Sinerp(1f, 0f, fadeTime / fadeTimeOut);
			break;
		case State.FadeOut:
			colorAlpha = 0.2f + 0.8f * Mathfx.Sinerp(0f, 1f, fadeTime / fadeTimeOut);
			break;
		case State.BlinkOut:
			{
				float relTime = fadeTime / fadeTimeOut;
				if (relTime < 0.75f)
				{
					// Over the first 0.3 s (0.75 of 0.4) the cosine runs three full cycles, so
					// alpha swings between 1 and 0 three times. It then falls linearly to 0 over
					// the last 0.1 s.
					colorAlpha = 0.5f + 0.5f * Mathf.Cos(relTime / 0.75f * Mathf.PI * 2f * 3f);
				}
				else
				{
					colorAlpha = 1f - (relTime - 0.75f) / 0.25f;
				}
			}
			break;
		}

		SpriteRenderer renderer = this.GetComponent<SpriteRenderer>();
		if (renderer != null && colorAlpha.HasValue)
		{
			Color color = Game.instance.colorWheel.GetSegmentColor(this.group);
			color.a = colorAlpha.Value;
			renderer.color = color;
		}
	}
}
