/*
 * Makes a body segment float lightly while neither end grabs and go weightless once either end
 * does, and turns its circle sprite to face a target. LoadImage sets the segment's numbered
 * sprites and nests the joint sprite under the circle.
 */
using UnityEngine;

public class SegmentBehavior : MonoBehaviour
{
	public Rigidbody2D rigidbody;

	public BodyGrabBehavior headBehavior;
	public BodyGrabBehavior tailBehavior;

	public Transform target;

	public SpriteRenderer circle;
	public SpriteRenderer joint;
	protected Transform tSprite;

	void Update()
	{
		// Segments without a rigidbody skip the gravity change.
		if (this.rigidbody != null)
		{
			if (!this.headBehavior.IsGrabbing && !this.tailBehavior.IsGrabbing)
			{
				this.rigidbody.gravityScale = 0.2f;
			}
			else
			{
				this.rigidbody.gravityScale = 0f;
			}
		}

		circle.transform.right = target.position - circle.transform.position;
	}

	public void LoadImage(int num)
	{
		var jointStr = string.Format("Sprites/cat_body_{0:D2}_joint", num);
		joint.sprite = ResourceTools.Instantiate<Sprite>(jointStr);

		var mainStr = string.Format("Sprites/cat_body_{0:D2}_main", num);
		circle.sprite = ResourceTools.Instantiate<Sprite>(mainStr);
		circle.transform.localScale = Vector3.one * 60;
		circle.transform.localPosition = Vector3.zero;
		circle.transform.localPosition = Vector3.zero;

		// Parented under the circle, the joint follows its rotation, and a sorting order one lower
		// draws it behind the circle.
		joint.transform.SetParent(circle.transform);
		joint.transform.localPosition = Vector3.zero;
		joint.transform.localScale = Vector3.one * 3.1f;
		joint.sortingOrder = circle.sortingOrder - 1;
	}
}
