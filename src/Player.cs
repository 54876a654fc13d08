/*
 * Moves the player inside a rectangle from axis input and spends one heart for each enabled
 * obstacle it touches. Start and Reset both copy heartList into the live list and hide every heart
 * at once. The player counts as dead when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
	public bool enableControl;
	public float movementSpeed = 600f;
	public Heart[] heartList;

	private List<Heart> hearts;
	private Rect area;

	public bool IsDead
	{
		get
		{
			return hearts.Count == 0;
		}
	}

	public void SetArea(Rect area)
	{
		this.area = area;
	}

	public void CenterPosition()
	{
		Vector2 center = area.center;
		transform.localPosition = new Vector3(center.x, center.y);
	}

	public void Reset()
	{
		hearts = new List<Heart>();
		if (heartList != null)
		{
			hearts.AddRange(heartList);
		}

		HideHearts(true);
	}

	/// <summary>
	/// Only hearts still in the list are affected, so hearts lost to hits stay gone until Reset
	/// rebuilds the list.
	/// </summary>
	public void ShowHearts(bool immediate)
	{
		foreach (var heart in hearts)
		{
			if (immediate)
			{
				heart.Reset();
			}
			else
			{
				heart.Heal();
			}
		}
	}

	public void HideHearts(bool immediate)
	{
		foreach (var heart in hearts)
		{
			if (immediate)
			{
				heart.Hide();
			}
			else
			{
				heart.Fade();
			}
		}
	} 

	// Use this for initialization
	void Start ()
	{
		hearts = new List<Heart>();
		if (heartList != null)
		{
			hearts.AddRange(heartList);
		}

		HideHearts(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!enableControl)
		{
			return;
		}
		
		Vector3 pos = transform.localPosition;
		float hor = Input.GetAxis("Horizontal");
		float ver = Input.GetAxis("Vertical");

		
		pos.x += hor * movementSpeed * Time.deltaTime;
		pos.y += ver * movementSpeed * Time.deltaTime;

		float r = 0f;
		if (collider2D is CircleCollider2D)
		{
			r = (collider2D as CircleCollider2D).radius;
		}

		// The area shrinks by the collider radius on each side so the whole circle stays inside.
		// For example, x 0, width 100 and r 10 clamp x to 10..90.
		Rect area = this.area;
		area.x += r;
		area.y += r;
		area.width -= r * 2;
		area.height -= r * 2;

		if (pos.x < area.xMin)
		{
			pos.x = area.xMin;
		}
		if (pos.x > area.xMax)
		{
			pos.x = area.xMax;
		}
		if (pos.y < area.yMin)
		{
			pos.y = area.yMin;
		}
		if (pos.y > area.yMax)
		{
			pos.y = area.yMax;
		}

		transform.localPosition = pos;
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		Obstacle obs = coll.GetComponent<Obstacle>();
		// Break clears IsEnabled, so staying in or re-entering the same obstacle cannot cost a
		// second heart.
		if (obs != null && obs.IsEnabled)
		{
			obs.Break();
			Game.instance.colorWheel.Hit();

			if (hearts.Count > 0)
			{
				// Hearts are spent from the end of the list.
				hearts[hearts.Count - 1].Break();
				hearts.RemoveAt(hearts.Count - 1);
			}
		}
	}

	void OnDrawGizmos()
	{
	}
}
