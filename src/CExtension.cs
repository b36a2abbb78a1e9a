/*
 * Extension helpers. SetLocalScaleX changes a copy of localScale and assigns it back, because the
 * Vector3 property hands out a copy.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CExtension
{
	public static void SetText(this Text text, string value)
	{
		text.text = value;
	}

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}
}
