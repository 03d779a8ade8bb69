/*
 * Records this point as the respawn spot when a caterpillar end enters its trigger.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		var body = other.GetComponent<BodyGrabBehavior>();
		if (body != null)
		{
			body.MarkSavePoint(transform);
		}
	}
}
