/*
 * Runs a ring of colored segments that reads a two-axis stick, reports which segment the stick
 * points at, and draws itself with immediate-mode GL. Update reads the WheelHorizontal and
 * WheelVertical axes, advances whichever animation the state is in (Merging, Trim or Hit), then
 * tests the normalized input direction against each segment's angular half-width. AddColor, Trim
 * and Hit only store a target and switch state; Update does the animation work and, for Merging
 * and Trim, drives the scale field that both the hit test and OnPostRender use as the segment
 * width. GetSegmentAngle advances the shared rotation on each call, so drawing, gizmos and hit
 * testing all move the wheel.
 */
using UnityEngine;

public class ColorWheel : MonoBehaviour {
	
	public enum State {
		Normal,
		Merging,
		Trim,
		Hit
	}
	
	/// <summary>
	/// Number of segments; Merging raises it by one halfway through. Angles are divided by it, so
	/// it must stay above zero.
	/// </summary>
	public int dividers = 3;
	
	public float radius = 100.0f;
	/// <summary>
	/// Fraction of each segment's full arc that is drawn and hittable; with 3 dividers and 0.3 a
	/// segment spans 2π/3*0.3 ≈ 0.63 rad.
	/// </summary>
	public float tolerance = 0.3f;
	/// <summary>
	/// Base rotation in degrees, added to the spin accumulated in localStart.
	/// </summary>
	public float start;
	
	public Material material;
	/// <summary>
	/// Shifts only the drawing in OnPostRender; hit testing ignores it.
	/// </summary>
	public float screenOffset;
	
	/// <summary>
	/// Accumulated spin rotation in radians, wrapped to one turn in GetSegmentAngle.
	/// </summary>
	float localStart;
	
	bool hasHit = true;
	/// <summary>
	/// False until the first deflected input, since hasInput starts false even though hasHit starts
	/// true.
	/// </summary>
	public bool HasHit {
		get {
			return hasInput && hasHit;
		}
	}
	
    int hitSegment;
    /// <summary>
    /// Set to -1 when there is no input, but a deflected stick that misses every segment leaves the
    /// previous value, so check HasHit first.
    /// </summary>
    public int HitSegment {
		get {
			return hitSegment;
		}
	}
	
	State state;
	
	bool hasInput;
	
	Vector2 inputDirection;
	float inputMagnitude;
	
	float animationTime;
	float animationTimeOut;
	
	/// <summary>
	/// Radians per second added to localStart; SetState zeroes it on every state change.
	/// </summary>
	float spin;
	
	/// <summary>
	/// Width fraction used in place of tolerance while Merging or Trim.
	/// </summary>
	float scale;
	
	float newTolerance;

    public void AddColor() {
		SetState(State.Merging);
	}
	
    public void Trim(float newTolerance) {
		this.newTolerance = newTolerance;
		SetState(State.Trim);
	}
	
	public void Hit() {
		SetState(State.Hit);
	}
	
	/// <summary>
	/// A repeat of the current state returns early, so calling Trim during a Trim stores the new
	/// tolerance but does not restart the animation.
	/// </summary>
	void SetState(State state) {
		
		if(this.state==state)
			return;

        // Reset properties
		spin = 0.0f;

		switch(state) {
			case State.Normal:
				break;
				
			case State.Merging:
				animationTime = 0.0f;
				animationTimeOut = 1.2f;
				
				// Starting from tolerance keeps the drawn width continuous when the merge begins.
				scale = tolerance;
				break;
				
			case State.Trim:
				animationTime = 0.0f;
				animationTimeOut = 0.19f;
				
				scale = tolerance;
				break;
				
			case State.Hit:
				animationTime = 0.0f;
				// A negative timeout encodes the spin direction; Update takes the absolute
				// progress and flips spin when the timeout is negative.
				animationTimeOut = 0.45f * (Random.value > 0.5f ? -1.0f : 1.0f);
				break;
		}
		
		this.state = state;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// mag stays 0 in the Hit state, so the stick is ignored and the no-input branch below
		// clears hasInput and hitSegment.
		float mag = 0.0f;
		float x = 0, y = 0; 
		
        // Check for manual input
		if(state!=State.Hit) {
		    x = Input.GetAxis("WheelHorizontal");
		    y = Input.GetAxis("WheelVertical");
		
		    // Used to determine if we're hitting the control.
		    mag = Mathf.Sqrt(x*x + y*y);
		}

        // Handle animation
		if(state==State.Merging) {
			float lastAnimationTime = animationTime;
			
			animationTime += Time.deltaTime;
			
			// True on exactly one frame, when the merge crosses half its time, so dividers grows
			// by one per merge.
			bool changed = (lastAnimationTime<0.5f*animationTimeOut) && (animationTime>=0.5f*animationTimeOut);
			
			// Over the 1.2 s merge, the first half raises spin 0→4 and widens scale from tolerance
			// to 1, the second half reverses both; at 0.3 s, progress 0.25 feeds 0.5 into the
			// first-half curves.
			float progress = animationTime/animationTimeOut;

			if(changed) {
                dividers++;
			}

            // Returning to Normal also zeroes spin through SetState.
            if(progress>=1.0f) {
				SetState(State.Normal);
			}
			else if(progress>=0.5f) {
				spin = Mathfx.Coserp(4.0f, 0.0f, (progress-0.5f)/0.5f);
				
				if(progress>0.5f)
					scale = Mathfx.Coserp(1.0f, tolerance, (progress-0.5f)/0.5f);
				else
					scale = 1.0f;
			}
			else {
				spin = Mathfx.Coserp(0.0f, 4.0f, progress/0.5f);
				
				if(progress<0.5f)
					scale = Mathfx.Coserp(tolerance, 1.0f, progress/0.5f);
				else
					scale = 1.0f;
			}
		}

		if(state==State.Trim) {
			animationTime += Time.deltaTime;
			
			float progress = animationTime/animationTimeOut;
										
            if(progress < 0.75f) {
            	// For the first 75% of the 0.19 s, three cosine cycles swing between 1 and 0
            	// (progress 0.125 gives cos π, so 0); the last 25% falls linearly from 1 to 0.
            	scale = 0.5f+0.5f*Mathf.Cos(progress / 0.75f * Mathf.PI * 2.0f * 3.0f);
            }
            else {
			    scale = 1.0f - (progress-0.75f) / 0.25f;
            }
			
			// Weight 1 shows the old tolerance and 0 the new one, so the width flickers three
			// times and settles on newTolerance.
			scale = Mathf.Lerp(newTolerance, tolerance, scale);
						
			if(progress >= 1.0f) {
				// tolerance is committed only when the animation ends, so hit tests use scale
				// until then.
				tolerance = newTolerance;
				SetState(State.Normal);
			}
		}

		if(state==State.Hit) {
			animationTime += Time.deltaTime;
			
			// Absolute value because the Hit timeout may be negative.
			float progress = Mathf.Abs(animationTime/animationTimeOut);
			
			spin = Mathfx.Sinerp(5.0f, 0.0f, progress);
			
			if(animationTimeOut<0.0f)
				spin = -spin;
						
			if(progress > 1.0f) {
				SetState(State.Normal);
			}
		}
		

	    // If we hit the control..
	    if(mag>0.01f) {
			hasInput = true;
			hasHit = false;
	    	
			// Normalized to unit length with the vertical axis inverted before comparison with
			// segment directions.
			inputDirection.x = x/mag;
	    	inputDirection.y = -y/mag;
	    	inputMagnitude = mag;
	
	        // ..check to see which segment we hit
	        float hitMagnitude = Mathf.PI/dividers*tolerance;
	        
	        if(state==State.Merging || state==State.Trim) {
	        	hitMagnitude = Mathf.PI/dividers*scale;
	        }
	         
	        // The first segment within range wins; each direction lookup also advances the
	        // rotation.
	        for(int i=0; i<dividers; i++) {
	            Vector2 segmentDirection = GetSegmentDirection(i);
	
	            // Check direction both ways because Unity's Vector2.Angle only returns positive values
				float angle = Mathf.Min(Vector2.Angle(inputDirection, segmentDirection)*Mathf.Deg2Rad, Vector2.Angle(segmentDirection, inputDirection)*Mathf.Deg2Rad);
				
				if(angle<=hitMagnitude) {
					hasHit = true;
	                hitSegment = i;
	                break;
	            }
	        }
	    }
	    else {
			// Stick magnitude of 0.01 or less counts as no input.
			hasInput = false;
			hasHit = false;
            inputMagnitude = 0.0f;
			hitSegment = -1;
	    }
	}
	
	/// <summary>
	/// Draws a ring sector from radius r0 to r1 between angles a0 and a1 as quads; points are (sin
	/// a, cos a), so angles run from +y toward +x. Passing r1 = 0 collapses one edge to the centre
	/// and fills a disc, as the hub call does.
	/// </summary>
	void DrawArc(float r0, float r1, float a0, float a1, Color color, int segments) {
		GL.Begin(GL.QUADS);

        float sa = Mathf.Sin(a0);
        float ca = Mathf.Cos(a0);

        for(int i=1; i<=segments; i++) {
			// Each quad reuses the previous end angle's sin and cos as its start, so each edge is
			// computed once.
			float a = (a1-a0)/segments*i + a0;
			
			float sb = Mathf.Sin(a);
			float cb = Mathf.Cos(a);
			
			GL.Color(color);
			GL.Vertex3(sa*r1, ca*r1, 0);

			GL.Color(color);
			GL.Vertex3(sa*r0, ca*r0, 0);
			
			GL.Color(color);
			GL.Vertex3(sb*r0, cb*r0, 0);
			
			GL.Color(color);
			GL.Vertex3(sb*r1, cb*r1, 0);
			
			sa = sb;
			ca = cb;
        }

		GL.End();
	}
	
	/// <summary>
	/// Returns a segment's centre angle in radians: start in radians plus localStart plus
	/// segment*2π/dividers, so with 3 dividers and no rotation segment 2 sits at 4.19 rad. Every
	/// call first advances localStart by spin*deltaTime. Later segments can exceed 2π; callers only
	/// take sin and cos.
	/// </summary>
	public float GetSegmentAngle(int segment) {
		
		// Offset from start that was specified
		float baseAngle = Mathf.Deg2Rad * start;

		// Local rotation		
		localStart += spin*Time.deltaTime;
		localStart %= Mathf.PI*2.0f;
																			
		// Total start angle
		float s = (localStart+baseAngle)%(Mathf.PI*2.0f);
		
		// Calculate segment angle
		float angle = s + segment * Mathf.PI * 2.0f / dividers;
		
		return angle;
	}
	
	public Vector2 GetSegmentDirection(int segment) {
		
		// Calculate segment angle
		float angle = GetSegmentAngle(segment);

		// Calculate unit vector for angle
		return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
	}
	
	/// <summary>
	/// Out-of-range indices, including -1, give white; otherwise hues spread evenly, so with 3
	/// dividers segment 1 gets hue 1/3.
	/// </summary>
	public Color GetSegmentColor(int segment) {
		
		if(segment<0 || segment>=dividers)
			return Color.white;
		
		return UtilsColor.HSVToRGB((float)segment/dividers, 0.6f, 1.0f);
	}
	
	/// <summary>
	/// GL calls draw into the current camera, so this runs from a camera's post-render callback; it
	/// does nothing without a material or while the object is inactive.
	/// </summary>
	public void OnPostRender() {

		if(material==null)
			return;
		
		if(!gameObject.activeSelf)
			return;
		
		GL.PushMatrix();

		material.SetPass(0);

		GL.MultMatrix(transform.localToWorldMatrix);
		// Multiplying on the left applies the shift after the object transform, moving the wheel
		// down the view by screenOffset.
		GL.modelview = Matrix4x4.TRS(new Vector3(0,-screenOffset,0), Quaternion.identity, Vector3.one) * GL.modelview;

		// Draw ring segments
		float r0 = radius*0.65f;
		// Full drawn width, twice the hit half-width used in Update.
		float segmentWidth = 2.0f*Mathf.PI/dividers*tolerance;
		
		if(state==State.Merging || state==State.Trim) {
			segmentWidth = 2.0f*Mathf.PI/dividers*scale;
		}
			
		for(int i=0; i<dividers; i++) {
				
			float segmentAngle = GetSegmentAngle(i);
			
			Color segmentColor = GetSegmentColor(i);
			
			// Angle : DrawArc
			DrawArc(r0, radius, segmentAngle - segmentWidth*0.5f, segmentAngle + segmentWidth*0.5f, segmentColor, 10);
		}
		
		// Draw arrow
		Color chevronColor = new Color(0.15f, 0.15f, 0.15f);
		
		// Solid hub disc at 7% of the radius.
		DrawArc(radius*0.07f, 0.0f, 0.0f, 2.0f*Mathf.PI, chevronColor, 10);
		
		// Draw arrow part
		if(hasInput) {
			Quaternion arrowRotation = Quaternion.FromToRotation(Vector3.up, inputDirection);
			Matrix4x4 arrowMatrix = Matrix4x4.TRS(Vector3.zero, arrowRotation, Vector3.one);
			
			GL.modelview = GL.modelview * arrowMatrix;
			
			// As deflection grows the shaft thickens and shortens: at magnitude 1 the base is
			// 0.06*radius wide and ends at 0.7*r0, and the tip triples that width and reaches r0.
			float arrowBaseWidth = radius*0.06f*(0.5f + 0.5f*inputMagnitude);
			float arrowY = r0*(0.8f-0.1f*inputMagnitude);
			
			// ..base
			GL.Begin(GL.QUADS);
			
			GL.Color(chevronColor);
			GL.Vertex3(-arrowBaseWidth*0.5f, 0.0f, 0);

			GL.Color(chevronColor);
			GL.Vertex3(+arrowBaseWidth*0.5f, 0, 0);

			GL.Color(chevronColor);
			GL.Vertex3(+arrowBaseWidth*0.5f, arrowY, 0);
			
			GL.Color(chevronColor);
			GL.Vertex3(-arrowBaseWidth*0.5f, arrowY, 0);
			
			GL.End();
					
			// ..tip
			arrowBaseWidth *= 2.0f + 1.0f*inputMagnitude;
			
			GL.Begin(GL.TRIANGLES);

			GL.Color(chevronColor);
			GL.Vertex3(-arrowBaseWidth*0.5f, arrowY, 0);

			GL.Color(chevronColor);
			GL.Vertex3(+arrowBaseWidth*0.5f, arrowY, 0);
			
			GL.Color(chevronColor);
			GL.Vertex3(0, r0, 0);
			
			GL.End();			
		}		
		
		// Restores the matrices pushed above, including the screen offset and arrow rotation.
		GL.PopMatrix();
	}
	
	/// <summary>
	/// Editor gizmos: outer and inner circles as 32-sided polylines, a line at each segment centre,
	/// and the input direction with its hit span. Segment lookups here advance the rotation too.
	/// </summary>
	void OnDrawGizmos() {
		
		Gizmos.color = Color.magenta;
		Gizmos.matrix = transform.localToWorldMatrix;
		
		float r0 = radius*0.65f;
		
		// Draw lines between segments
		int lines = 32;
		
		float lx = 1.0f;
		float ly = 0.0f;
		
		for(int i=1; i<=lines; i++) {
			float angle = i * Mathf.PI * 2f / lines;
			
			float x = Mathf.Cos(angle);
			float y = Mathf.Sin(angle);
			
			Gizmos.DrawLine(new Vector2(lx*radius, ly*radius), new Vector2(x*radius, y*radius));
			Gizmos.DrawLine(new Vector2(lx*r0, ly*r0), new Vector2(x*r0, y*r0));
			
			lx = x;
			ly = y;
		}
		
		// Draw segmentators
		for(int i=0; i<dividers; i++) {
            Vector2 d = GetSegmentDirection(i);

			Gizmos.DrawLine(d*radius, d*r0);
		}
		
		// Draw hit input
		if(hasInput) {
			float outerRadius = radius+5.0f;
			float innerRadius = r0-5.0f;
			
			Gizmos.color = Color.yellow;
            Gizmos.DrawLine(new Vector2(inputDirection.x*outerRadius, inputDirection.y*outerRadius), new Vector2(inputDirection.x*innerRadius, inputDirection.y*innerRadius));
			
            // Hit half-span in degrees, the same as Update's radians value; 3 dividers at 0.3 give
            // 18°. It uses tolerance, not the animated scale.
            float targetSpan = 0.5f*tolerance*360.0f/dividers;

            // Unity's Vector2.Angle only returns positive values so split the span in two parts
           	Quaternion q = Quaternion.AngleAxis(targetSpan, Vector3.forward);
            Vector3 inputL = q*inputDirection;
 
           	q = Quaternion.AngleAxis(-targetSpan, Vector3.forward);
            Vector3 inputR = q*inputDirection;
            
            Gizmos.DrawLine(new Vector2(inputL.x*outerRadius, inputL.y*outerRadius), new Vector2(inputL.x*innerRadius, inputL.y*innerRadius));
            Gizmos.DrawLine(new Vector2(inputR.x*outerRadius, inputR.y*outerRadius), new Vector2(inputR.x*innerRadius, inputR.y*innerRadius));
            
            Gizmos.DrawLine(new Vector2(inputL.x*outerRadius, inputL.y*outerRadius), new Vector2(inputDirection.x*outerRadius, inputDirection.y*outerRadius));
            Gizmos.DrawLine(new Vector2(inputL.x*innerRadius, inputL.y*innerRadius), new Vector2(inputDirection.x*innerRadius, inputDirection.y*innerRadius));
            Gizmos.DrawLine(new Vector2(inputR.x*outerRadius, inputR.y*outerRadius), new Vector2(inputDirection.x*outerRadius, inputDirection.y*outerRadius));
            Gizmos.DrawLine(new Vector2(inputR.x*innerRadius, inputR.y*innerRadius), new Vector2(inputDirection.x*innerRadius, inputDirection.y*innerRadius));
		}
	}
}
