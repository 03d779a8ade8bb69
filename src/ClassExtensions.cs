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
}
