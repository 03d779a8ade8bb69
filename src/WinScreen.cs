using UnityEngine;

/// <summary>
/// Ends the game once a caterpillar reaches the cookie: the music gives way to applause and the
/// winning pad is shown.
/// </summary>
public class WinScreen : Singleton<WinScreen>
{
	public bool isPlaying;

	public void PlayerWon(BodyGrabBehavior player)
	{
		if (isPlaying)
		{
			return;
		}

		isPlaying = true;
		SoundManager.instance.StopAll();
		SoundManager.instance.PlayApplause();
		SoundManager.instance.PlayEnding();

		// Players 0 and 1 share the first pad, 2 and 3 the second.
		Debug.Log(string.Format("Pad {0} wins!", player.playerNumber / 2 + 1));
	}
}
