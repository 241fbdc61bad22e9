// Stand-in for NGUI (Tasharen's UI plugin): UILabel keeps its text, font, spacing and overflow rule, and sizes itself from an estimate of the printed text; nothing is drawn.
using System;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
	public UIFont bitmapFont;
	public bool useFloatSpacing;
	public float floatSpacingX;
	public float floatSpacingY;
	public float outlineWidth;
	public int maxWidth;
	public int overflowWidth;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			ProcessText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Max(1, value); ProcessText(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; ProcessText(); }
	}

	// Each character is taken as half the font size wide and each line as the font size high, plus
	// spacing; lines wrap at the label's width unless it resizes freely (then at maxWidth/overflowWidth if set).
	public Vector2 CalculatePrintedSize(string value)
	{
		if (string.IsNullOrEmpty(value)) return Vector2.zero;
		float advance = mFontSize * 0.5f + (useFloatSpacing ? floatSpacingX : 0f);
		float lineHeight = mFontSize + (useFloatSpacing ? floatSpacingY : 0f);
		float wrap = mOverflow == Overflow.ResizeFreely ? (maxWidth > 0 ? maxWidth : overflowWidth) : mWidth;
		float widest = 0f;
		int lines = 0;
		foreach (string line in value.Replace("\r", "").Split('\n'))
		{
			float w = StripEncoding(line).Length * advance;
			int wrapped = wrap > 0f && w > wrap ? Mathf.CeilToInt(w / wrap) : 1;
			lines += wrapped;
			widest = Mathf.Max(widest, wrapped > 1 ? wrap : w);
		}
		return new Vector2(Mathf.Ceil(widest), Mathf.Ceil(lines * lineHeight));
	}

	// NGUI colour and style codes ([ff0000], [-], [b]...) take no room.
	private static string StripEncoding(string s)
	{
		if (s.IndexOf('[') < 0) return s;
		var sb = new System.Text.StringBuilder(s.Length);
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				int close = s.IndexOf(']', i);
				if (close > i && close - i <= 9) { i = close; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	private void ProcessText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		Vector2 size = CalculatePrintedSize(mText);
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.RoundToInt(size.x));
		mHeight = Mathf.Max(2, Mathf.RoundToInt(size.y));
		SizeChanged();
	}
}
