/*
 * Scrolls a column of objects upward without end, wrapping each one that passes the top back down
 * by the full height of the column. Start sorts the objects by y, restacks them objectHeight apart
 * from the lowest one, and records the top y and the total span. Update moves every object by a
 * step scaled by Game.speedMultiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreeScroller : MonoBehaviour
{
	public GameObject[] objects;
	public float objectHeight = 100f;
	public float scrollSpeed = 600f;

	private List<GameObject> sortedObjects;
	private float yMin;
	private float yMax;

	private float yDistance;

	// Use this for initialization
	void Start ()
	{
		if (objects != null && objects.Length > 0)
		{
			// Sort objects by y coordinate
			sortedObjects = new List<GameObject>(objects);
			sortedObjects.Sort((left, right) =>
			{
				// The int cast truncates, so objects less than one unit apart compare as equal.
				return (int)(left.transform.localPosition.y - right.transform.localPosition.y);
			});

			yDistance = objectHeight * sortedObjects.Count;
			yMin = sortedObjects[0].transform.localPosition.y;

			int i = 0;
			foreach (var obj in sortedObjects)
			{
				obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, yMin + (objectHeight * i), obj.transform.localPosition.z);
				++i;

			}

			yMax = sortedObjects[sortedObjects.Count - 1].transform.localPosition.y;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Camera cam = Camera.main;
		if (sortedObjects == null || sortedObjects.Count == 0 || cam == null)
		{
			return;
		}

		// Sort objects by y coordinate
		sortedObjects.Sort((left, right) =>
		{
			return (int)(left.transform.localPosition.y - right.transform.localPosition.y);
		});
		
		float deltaY = scrollSpeed * Time.deltaTime * Game.speedMultiplier;
		foreach (var obj in sortedObjects)
		{
			Vector3 pos = obj.transform.localPosition;
			
			if (pos.y > yMax)
			{
				// With three objects of height 100 starting at 0, yMax is 200 and yDistance is
				// 300, so an object at 205 moves to -95 before this frame's shift.
				pos.y -= yDistance;
			}
			pos.y += deltaY;
			
			obj.transform.localPosition = pos;
		}
	}
}
