/*
 * Tracks one heart's enabled and broken flags and animates its UI Image alpha through a small
 * state machine. Break, Fade and Heal set the flags at once and start a timed BlinkOut, FadeOut or
 * BlinkIn; Update advances the timer, lands on Hidden or Normal and writes white with that
 * opacity. Reset and Hide set the state directly without animating.
 */
using UnityEngine;

public class Heart : MonoBehaviour {
	public int group;
	public bool isPreconfigured;
	
	bool isEnabled = true;
	bool isBroken;
	public bool IsBroken {
		get {
			return isBroken;
		}
	}
	
	public enum State {
		Normal,
		Hidden,
		BlinkOut,
		BlinkIn,
		FadeOut
	}

	State state;
	
	float fadeTime;
	/// <summary>
	/// Overwritten by SetState: 0.15 s for FadeOut, 0.4 s for the blinks.
	/// </summary>
	float fadeTimeOut = 0.15f;
	
	public void Reset() {
		isEnabled = true;
		isBroken = false;
		state = State.Normal;
	}
	
	public void Hide() {
		isEnabled = true;
		isBroken = false;
		state = State.Hidden;
	}
	
	public void Heal() {
		isBroken = false;
		isEnabled = true;
		SetState(State.BlinkIn);
	}
	
	public void Break() {
		isBroken = true;
		isEnabled = false;
		SetState(State.BlinkOut);
	}
	
	public void Fade() {
		isBroken = true;
		isEnabled = false;
		SetState(State.FadeOut);
	}
	
	public void Enable(bool enable) {
		isEnabled = enable;
	}
	
	public bool IsEnabled {
		get {
			return isEnabled;
		}
	}
	
	/// <summary>
	/// A repeat state is ignored, so breaking during BlinkOut does not restart the blink.
	/// </summary>
	public void SetState(State state) {
		
		if(this.state==state)
			return;

		fadeTime = 0.0f;

		switch(state) {

			case State.FadeOut:
				fadeTimeOut = 0.15f;
				break;

			case State.BlinkOut:
			case State.BlinkIn:
				fadeTimeOut = 0.4f;
				break;
		}

		this.state = state;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(state==State.BlinkOut || state==State.BlinkIn || state==State.FadeOut) {
			fadeTime += Time.deltaTime;
			
			// Clamping lets the final frame show the end value before the state changes.
			if(fadeTime>fadeTimeOut) {
				fadeTime = fadeTimeOut;
				
				if(state==State.BlinkOut || state==State.FadeOut) {
					SetState(State.Hidden);
				}
				else if(state==State.BlinkIn) {
					SetState(State.Normal);				
				}
			}
		}

		float? alpha = null;
		
		switch(state) {
			case State.Normal:
				alpha = 1.0f;
				break;

			case State.Hidden:
				alpha = 0.0f;
				break;
				
			case State.FadeOut:
				alpha = Mathfx.Sinerp(1.0f, 0.0f, fadeTime/fadeTimeOut);
				break;
				
			case State.BlinkOut:
			case State.BlinkIn:
	            float progress = fadeTime/fadeTimeOut;
	
	            if(progress < 0.75f) {
	            	// Three blinks over the first 75%, then a linear fade to 0.
	            	alpha = 0.5f+0.5f*Mathf.Cos(progress / 0.75f * Mathf.PI * 2.0f * 3.0f);
	            }
	            else {
	            	alpha = 1.0f - (progress-0.75f) / 0.25f;
	            }
	            break;
		}
		
		// Inverted so BlinkIn ends opaque: the curve reaches 0 at progress 1, giving alpha 1.
		if(alpha!=null && state==State.BlinkIn)
			alpha = 1.0f - alpha;

		// If we have a image, try to set transparency based on state
		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image>();
		
		// Without an Image nothing is shown; with one, its color is forced to white.
		if(image!=null && alpha!=null) {
			Color c = Color.white;
			c.a = alpha.Value;

			image.color = c;
		}
	}
}
