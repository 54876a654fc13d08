/*
 * Drives a round through a state machine of Enter, Playing, Leave and SlowDown, animating the
 * wheel, the player and the scroll speed in each. Playing scrolls a depth counter that sets camera
 * and level position, score and pass number; each new pass resets obstacles and makes the wheel
 * add a color or narrow its segments. The wheel's current hit segment disables obstacles of the
 * matching group. Start runs Reset then Play; Leave ends in Reset and SlowDown, which resets again
 * and either loads MainMenu or replays.
 */
using UnityEngine;

public class Game : MonoBehaviour {
	
	public enum State {
		Idle,
		Enter,
		Playing,
		Leave,
		SlowDown
	}
	
	/// <summary>
	/// A repeat state is ignored; otherwise the timer and speed multiplier are cleared. Idle and
	/// Playing keep a zero timeout, so Update's timer does nothing until the next SetState.
	/// </summary>
	void SetState(State state) {
		
		if(this.state==state)
			return;

		animationTime = 0.0f;
		animationTimeOut = 0.0f;
		
		speedMultiplier = 0.0f;

		switch(state) {
		
			case State.Enter:
				animationTimeOut = 0.8f;
				break;
				
			case State.Leave:
				animationTimeOut = 1.6f;
				
				// The centred position is read as the glide target, then the player is put back so
				// Leave can move it there smoothly.
				lastPlayerPosition = player.transform.position;
				
				player.CenterPosition();
				targetPlayerPosition = player.transform.position;
								
				player.transform.position = lastPlayerPosition;
				break;			
		
			case State.SlowDown:
				animationTimeOut = 1.8f;
				break;
		}
		
		this.state = state;
	}
	
	public static Game instance;
	
	/// <summary>
	/// Shared scroll speed factor; Playing forces it to 1 each frame.
	/// </summary>
	public static float speedMultiplier;
	
	/// <summary>
	/// The camera's orthographic size is set to center.y, so the whole 768-high area fits the view
	/// (size 384).
	/// </summary>
	public Rect gameplayArea = new Rect(0, 0, 1024.0f, 768.0f);
	public Rect playerArea = new Rect(112.0f, 500.0f, 800.0f, 200.0f);
	
	/// <summary>
	/// Vertical offset that parks the player away from its area before Enter and after Leave.
	/// </summary>
	float playerOffscreenPosition = 1000.0f;

	public Camera mainCamera;
	
	public ColorWheel colorWheel;
	
	public Player player;
	public Level level;
	
	public UnityEngine.UI.Text scoreLabel;
	
	Vector3 lastPlayerPosition;
	Vector3 targetPlayerPosition;
		
    State state;
    float animationTime;
    float animationTimeOut;
    /// <summary>
    /// Scrolled distance, 400 units per second while playing.
    /// </summary>
    float depth;
    
    /// <summary>
    /// -1 differs from pass 0, so the first Playing frame runs the new-pass setup: specialPass 0
    /// with pass 0 trims the wheel to 0.95.
    /// </summary>
    int lastPass = -1;
    int pass;
    int score;

    /// <summary>
    /// -1 means no obstacle group is disabled.
    /// </summary>
    int disabledGroup = -1;
    
    bool quit;
    
	/// <summary>
	/// Obstacles get groups 0 to dividers-1 from the wheel's count at this moment, 3 after Reset.
	/// </summary>
	void Play() {

		// Set camera position to the center of the level
		mainCamera.transform.position = new Vector3(gameplayArea.center.x, gameplayArea.center.y, mainCamera.transform.position.z);
		mainCamera.orthographicSize = gameplayArea.center.y;

		// Initialy play with center of the area
		player.SetArea(playerArea);
		player.CenterPosition();

        // Activate player
		player.gameObject.SetActive(true);
		player.Reset();
		player.ShowHearts(false);
		
		// Set initial positions
        transform.position = new Vector3(transform.position.x, 0);
        level.transform.position = new Vector3(gameplayArea.center.x, 0);
		
		// Randomize color groups
		level.RandomizeGroups(colorWheel.dividers);
		
		// Activate UI
	    colorWheel.gameObject.SetActive(true);
		
		// Initial positions for player animation
		SetPlayerPosition(playerOffscreenPosition);
		
		// Reset state
        depth = 0.0f;
        pass = 0;
        score = 0;
        lastPass = -1;
        disabledGroup = -1;

        SetState(State.Enter);
    }
    
    void Finish() {
        SetState(State.Leave);
    }
    
    /// <summary>
    /// Returns the scene to Idle with the player and wheel hidden and the wheel back to 3 colors.
    /// </summary>
    void Reset() {

		// Set camera position to the center of the level
		mainCamera.transform.position = new Vector3(gameplayArea.center.x, gameplayArea.center.y, mainCamera.transform.position.z);
		mainCamera.orthographicSize = gameplayArea.center.y;

		// Initial positions for player animation
		SetPlayerPosition(playerOffscreenPosition);

        // Set initial positions
        transform.position = new Vector3(transform.position.x, 0);
        level.transform.position = new Vector3(gameplayArea.center.x, 0);

		// Reset player
        level.Reset();
        ResetPlayerPosition();
        player.HideHearts(false);
        player.gameObject.SetActive(false);
        
		colorWheel.dividers = 3;
        colorWheel.gameObject.SetActive(false);

        // Reset state
        depth = 0.0f;
        pass = 0;
        score = 0;
        lastPass = -1;
        disabledGroup = -1;

        SetState(State.Idle);
    }
    
	void ResetPlayerPosition() {
		player.SetArea(playerArea);
		player.CenterPosition();
    }
    
	/// <summary>
	/// Centres the player in its area, then shifts it vertically by offset.
	/// </summary>
	void SetPlayerPosition(float offset) {
		ResetPlayerPosition();		
		player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + offset, player.transform.position.z);
	}
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		quit = false;
	
		Reset();

		Play();
	}
	
	/// <summary>
	/// Maps progress into 0–1 within [from, to], clamped outside it; RangeLerp(0.75, 1, 0.875)
	/// gives 0.5.
	/// </summary>
	float RangeLerp(float from, float to, float progress) {
		
		if(progress<from)
			return 0.0f;
		
		if(progress>to)
			return 1.0f;
		
		return (progress-from) / (to-from);
	}
	
	// Update is called once per frame
	void Update() {
		
        // Animation
	   	if(animationTimeOut>0.0f) {
	        // The timer runs only while a timeout is set; when it runs out, the state advances.
	        animationTime += Time.deltaTime;
	
	        if(animationTime>animationTimeOut) {

				switch(state) {
					case State.Enter:
						SetState(State.Playing);
						break;
						
					case State.Leave:
						// Reset leaves Idle, and SlowDown then eases the speed to zero.
						Reset();
						SetState(State.SlowDown);
						break;
						
					case State.SlowDown:
						Reset();

						if(quit) {
							Application.LoadLevel("MainMenu");
						}
						else {
							Play();
						}
						break;
				}			
			}
		}

		// Animation progress
		float animationProgress = (animationTimeOut<=0.0f) ? 1.0f : animationTime/animationTimeOut;

		player.enableControl = (state==State.Playing);
		
		if(state==State.Enter) {
			// Over 0.8 s the player slides in during the first 75% and the wheel rises in the last
			// 25%.
			colorWheel.screenOffset = Mathfx.Hermite(300.0f, 0.0f, RangeLerp(0.75f, 1.0f, animationProgress));
			
			SetPlayerPosition(Mathfx.Sinerp(playerOffscreenPosition, 0.0f, RangeLerp(0.0f, 0.75f, animationProgress)));		
			
			speedMultiplier = Mathfx.Hermite(0.0f, 1.0f, animationProgress);
		}

		if(state==State.Leave) {

			// Over 1.6 s the wheel drops away in the first 0.2 s; the player glides to centre by
			// 0.56 s, then exits.
			colorWheel.screenOffset = Mathfx.Hermite(0.0f, 300.0f, RangeLerp(0.0f, 0.125f, animationProgress));

			SetPlayerPosition(Mathfx.Coserp(0.0f, -playerOffscreenPosition, RangeLerp(0.35f, 1.0f, animationProgress)));		
			
			if(animationProgress<0.35f) {
				// Overrides the centred position just set, making the glide from the player's last
				// position.
				player.transform.position = new Vector3(Mathfx.Sinerp(lastPlayerPosition.x, targetPlayerPosition.x, RangeLerp(0.0f, 0.35f, animationProgress)), Mathfx.Sinerp(lastPlayerPosition.y, targetPlayerPosition.y, RangeLerp(0.0f, 0.35f, animationProgress)), Mathfx.Sinerp(lastPlayerPosition.z, targetPlayerPosition.z, RangeLerp(0.0f, 0.35f, animationProgress)));
			}

			speedMultiplier = 1.0f;
		}
		
		if(state==State.Idle) {
			colorWheel.screenOffset = 300.0f;
			
			SetPlayerPosition(playerOffscreenPosition);
			
			speedMultiplier = 0.0f;
		}
		
		if(state==State.SlowDown) {
			colorWheel.screenOffset = 300.0f;

			SetPlayerPosition(playerOffscreenPosition);
			
			speedMultiplier = Mathfx.Hermite(1.0f, 0.0f, animationProgress);
		}
		
		// Rotate color wheel
		colorWheel.start = 70.0f*(1.0f*Mathf.Sin(Time.time*0.51f) + 0.5f*Mathf.Sin(Time.time*0.42f) - 0.25f*Mathf.Sin(Time.time*0.33f) + 0.125f*Mathf.Sin(Time.time*0.24f) - 0.075f*Mathf.Sin(Time.time*0.15f));

		// Playing phase
	   	if(state==State.Playing) {
	        speedMultiplier = 1.0f;
			colorWheel.screenOffset = 0.0f;
	
	        // Move the level smoothly
            float levelSpeed = 400f;
            // Pass length is level.height plus gameplayArea.height; the defaults give 5768, about
            // 14.4 s per pass.
            depth += levelSpeed * Time.deltaTime * speedMultiplier;

            // Pass count
    	    pass = (int)(depth/(level.height + gameplayArea.height));

            // Score
            score = (int)(100.0f*depth/gameplayArea.height);
			// Score is 100 per gameplayArea height scrolled, so 768 units give 100.
			if(scoreLabel!=null)
	            scoreLabel.text = score.ToString();
    	
			// Move the level node with the depth
	        float d = depth%(level.height+gameplayArea.height);
	
			// d wraps each pass, so the camera and this object loop back over the same level.
			mainCamera.transform.position = new Vector3(gameplayArea.center.x, gameplayArea.center.y - d, mainCamera.transform.position.z);
	        transform.position = new Vector3(transform.position.x, -d);
	
	        // Check for settings changes
	        if(colorWheel.HasHit) {
	        	// A newly hit group re-enables the previously disabled one before disabling
	        	// itself.
	        	if(disabledGroup>=0 && disabledGroup!=colorWheel.HitSegment)
	        		level.EnableObstacles(disabledGroup, true);
	        	level.EnableObstacles(colorWheel.HitSegment, false);
	        	disabledGroup = colorWheel.HitSegment;
	        }
	
	        // Missing the wheel or starting a pass restores the disabled group.
	        if(lastPass!=pass || !colorWheel.HasHit) {
	        	if(disabledGroup>=0) {
	        		level.EnableObstacles(disabledGroup, true);
	        		disabledGroup = -1;
	        	}
	        }
	
	        // Check to trigger new changes
	        if(lastPass!=pass) {
		        // A level named Tutorial ends after its first pass.
		        if(level.name=="Tutorial" && pass>0) {
					SetState(State.Leave);
				}
				else {
		        	level.Reset();	        	
		        	disabledGroup = -1;

		        	// Special pass?
		        	int specialPass = pass % 4;

		        	// Passes cycle in fours at widths 0.95, 0.75, 0.65 and 0.55; every fourth pass
		        	// after the first adds a color until there are 5.
		        	float scale = 1.0f;

		        	switch(specialPass) {        		
						case 0:
							scale = 0.95f;

							if(pass>0 && colorWheel.dividers<5) {
								// Setting tolerance first makes the merge start from and return to
								// 0.95.
								colorWheel.tolerance = scale;
								colorWheel.AddColor();
						    }
						    else {
						    	colorWheel.Trim(scale);
						    }
				   			break;
				   			
						case 1:
							scale = 0.75f;
							colorWheel.Trim(scale);
							break;
							
						case 2:
							scale = 0.65f;							
							colorWheel.Trim(scale);
							break;
							
						case 3:
							scale = 0.55f;							
							colorWheel.Trim(scale);
							break;
		        	}
				}
	        }
	
	        lastPass = pass;
	    }
	
	    if(player.IsDead && state==State.Playing) {
	    	SetState(State.Leave);
	    }
	    
	    // quit makes SlowDown load MainMenu instead of replaying.
	    if(Input.GetButtonUp("Cancel")) {
	    	quit = true;
	    	SetState(State.Leave);
	    }
	}
	
	/// <summary>
	/// Editor outlines of the player area in green and gameplay area in blue.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.DrawLine(new Vector3(playerArea.xMin, playerArea.yMin), new Vector3(playerArea.xMax, playerArea.yMin));
		Gizmos.DrawLine(new Vector3(playerArea.xMin, playerArea.yMax), new Vector3(playerArea.xMax, playerArea.yMax));

		Gizmos.DrawLine(new Vector3(playerArea.xMin, playerArea.yMin), new Vector3(playerArea.xMin, playerArea.yMax));
		Gizmos.DrawLine(new Vector3(playerArea.xMax, playerArea.yMin), new Vector3(playerArea.xMax, playerArea.yMax));
		
		Gizmos.color = Color.blue;
		Gizmos.matrix = transform.localToWorldMatrix;
		
		Gizmos.DrawLine(new Vector3(gameplayArea.xMin, gameplayArea.yMin), new Vector3(gameplayArea.xMax, gameplayArea.yMin));
		Gizmos.DrawLine(new Vector3(gameplayArea.xMin, gameplayArea.yMax), new Vector3(gameplayArea.xMax, gameplayArea.yMax));

		Gizmos.DrawLine(new Vector3(gameplayArea.xMin, gameplayArea.yMin), new Vector3(gameplayArea.xMin, gameplayArea.yMax));
		Gizmos.DrawLine(new Vector3(gameplayArea.xMax, gameplayArea.yMin), new Vector3(gameplayArea.xMax, gameplayArea.yMax));
		
	}
	

}
