/*
 * Holds the level's size, which Game uses for pass length, and applies group operations to every
 * Obstacle beneath it: random color groups, enabling or disabling a group, or resetting all.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	
	public float width = 500.0f;
	public float height = 5000.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.matrix = transform.localToWorldMatrix;
		
		// The outline hangs downward from the origin by height.
		float x0 = -width/2;
		float x1 = +width/2;
		
		float y0 = 0;
		float y1 = -height;
		
		Gizmos.DrawLine(new Vector3(x0, y0), new Vector3(x1, y0));
		Gizmos.DrawLine(new Vector3(x0, y1), new Vector3(x1, y1));
		
		Gizmos.DrawLine(new Vector3(x0, y0), new Vector3(x0, y1));
		Gizmos.DrawLine(new Vector3(x1, y0), new Vector3(x1, y1));
	}
	
	public void RandomizeGroups(int groups) {
		
		Obstacle[] obstacles = transform.GetComponentsInChildren<Obstacle>();
		
		foreach(Obstacle o in obstacles) {
			if(!o.isPreconfigured) {
				// Random.Range with ints excludes the maximum, so groups fall in 0 to groups-1.
				o.group = Random.Range(0, groups);
			}

			SpriteRenderer sr = o.GetComponent<SpriteRenderer>();
			if(sr!=null) {
				// Colors come from the wheel through Game.instance, which Game.Start sets;
				// preconfigured obstacles keep their group but are still recolored.
				sr.color = Game.instance.colorWheel.GetSegmentColor(o.group);
			}
		}
	}
	
	public void EnableObstacles(int group, bool enable) {
		
		Obstacle[] obstacles = transform.GetComponentsInChildren<Obstacle>();
		
		foreach(Obstacle o in obstacles) {
			if(o.group==group) {
				o.Enable(enable);
			}
		}
	}
	
	public void Reset() {
		
		Obstacle[] obstacles = transform.GetComponentsInChildren<Obstacle>();
		
		foreach(Obstacle o in obstacles) {
			o.Reset();
		}
	}
}
