// Stand-in for NGUI (Tasharen's UI plugin): UIFont and its bitmap font data (BMFont, BMGlyph), holding the glyphs it was given; nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] private BMFont mFont = new BMFont();

	public BMFont bmFont { get { return mFont; } set { mFont = value; } }
}

[System.Serializable]
public class BMFont
{
	public int charSize = 16;
	public int baseOffset;
	public List<BMGlyph> glyphs = new List<BMGlyph>();

	public BMGlyph GetGlyph(int index)
	{
		foreach (BMGlyph g in glyphs)
			if (g != null && g.index == index) return g;
		return null;
	}

	public BMGlyph GetGlyph(int index, bool createIfMissing)
	{
		BMGlyph g = GetGlyph(index);
		if (g == null && createIfMissing) { g = new BMGlyph { index = index }; glyphs.Add(g); }
		return g;
	}
}

[System.Serializable]
public class BMGlyph
{
	public int index;
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
}
