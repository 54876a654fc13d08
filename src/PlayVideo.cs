using UnityEngine;

/// <summary>
/// Behaviour with empty Start and Update hooks; attaching it has no effect on the scene.
/// </summary>
public class PlayVideo : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
