/*
 * Ends the round for whichever player's caterpillar end collides with this object, through the win
 * screen.
 */
using UnityEngine;

public class Cookie : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D coll)
	{
		var body = coll.gameObject.GetComponent<BodyGrabBehavior>();
		if (body == null)
		{
			return;
		}

		PlayerWon(body);
	}

	private void PlayerWon(BodyGrabBehavior player)
	{
		WinScreen.instance.PlayerWon(player);
	}
}
