/*
 * Forwards a camera's post-render callback so the wheel's GL drawing runs.
 */
using UnityEngine;

public class ColorWheelDrawer : MonoBehaviour {
	
	public ColorWheel colorWheel;
	
	void OnPostRender() {
		colorWheel.OnPostRender();
	}
}
