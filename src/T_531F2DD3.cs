using System.Globalization;
using UnityEngine;

/// <summary>
/// UI helpers for sprites, textures, text case and copies of widgets.
/// </summary>
public static class T_531F2DD3
{
	/// <summary>
	/// Shows the named sprite of the sprite's atlas; adjustSize gives the widget the sprite's size.
	/// </summary>
	public static void SetSprite(UISprite sprite, string spriteName, bool adjustSize)
	{
		if (sprite == null)
		{
			return;
		}
		sprite.spriteName = spriteName;
		if (adjustSize)
		{
			sprite.MakePixelPerfect();
		}
	}

	public static void SetUITexture(UITexture uiTexture, Texture texture, bool adjustSize)
	{
		if (uiTexture == null)
		{
			return;
		}
		uiTexture.mainTexture = texture;
		if (adjustSize && texture != null)
		{
			uiTexture.MakePixelPerfect();
		}
	}

	/// <summary>
	/// "JANE DOE" and "jane doe" both give "Jane Doe".
	/// </summary>
	public static string ToTitleCase(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
	}

	/// <summary>
	/// A copy of the object under the same parent, with the original's local position, rotation
	/// and scale.
	/// </summary>
	public static GameObject InstantiateSharedParent(GameObject original)
	{
		Transform parent = original.transform.parent;
		GameObject copy = (GameObject)Object.Instantiate(original, parent);
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		copy.transform.localScale = original.transform.localScale;
		return copy;
	}
}
