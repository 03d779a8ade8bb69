using UnityEngine;

public static class ResourceTools
{
	/// <summary>
	/// The asset of type T at the path under Resources/, or null when there is none.
	/// </summary>
	public static T Instantiate<T>(string path) where T : Object
	{
		return Resources.Load<T>(path);
	}
}
