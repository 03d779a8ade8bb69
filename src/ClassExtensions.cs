using System.Collections.Generic;
using UnityEngine;

public static class ClassExtensions
{
	/// <summary>
	/// Color is a struct, so it must be copied, changed and assigned back.
	/// </summary>
	public static void setAlpha(this SpriteRenderer renderer, float alpha)
	{
		Color tempColor = renderer.color;
		tempColor.a = alpha;
		renderer.color = tempColor;
	}

	/// <summary>
	/// Removes a random element from the list and returns it.
	/// </summary>
	public static T PopRandom<T>(this List<T> list)
	{
		int index = Random.Range(0, list.Count);
		T element = list[index];
		list.RemoveAt(index);
		return element;
	}
}
