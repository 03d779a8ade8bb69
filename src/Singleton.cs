using UnityEngine;

/// <summary>
/// A behaviour that the scene holds once; waking makes it the static instance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	public static T instance;

	protected void Awake()
	{
		instance = (T)this;
	}
}
