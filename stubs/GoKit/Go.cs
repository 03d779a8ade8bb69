// Stand-in for the GoKit tween library, not the library itself: only the position shake that the
// game asks for.
using UnityEngine;

public enum GoShakeType
{
	Position,
}

public class GoTweenConfig
{
	internal Vector3 shakeMagnitude;

	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType)
	{
		this.shakeMagnitude = shakeMagnitude;
		return this;
	}
}

public static class Go
{
	/// <summary>Shakes the transform's position by up to the magnitude each frame for the duration, then puts it back.</summary>
	public static void to(Transform target, float duration, GoTweenConfig config)
	{
		var tween = new GameObject("GoTween").AddComponent<GoTween>();
		tween.target = target;
		tween.duration = duration;
		tween.magnitude = config.shakeMagnitude;
		tween.origin = target.localPosition;
	}
}

class GoTween : MonoBehaviour
{
	internal Transform target;
	internal float duration;
	internal Vector3 magnitude;
	internal Vector3 origin;
	float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			target.localPosition = origin;
			enabled = false;
			return;
		}
		target.localPosition = origin + new Vector3(Random.Range(-magnitude.x, magnitude.x), Random.Range(-magnitude.y, magnitude.y), Random.Range(-magnitude.z, magnitude.z));
	}
}
