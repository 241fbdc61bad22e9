using System.Text;
using UnityEngine;

/// <summary>
/// Text wrapping with the settings of the last label that called UpdateIdolNguiText. A character
/// is taken as half the font size wide plus the spacing, as labels measure their printed size;
/// colour and style codes ([ff0000], [-], ...) take no room.
/// </summary>
public static class IdolNguiText
{
	public static int fontSize = 16;
	public static int rectWidth = 100;
	public static float spacingX = 0f;

	/// <summary>
	/// Breaks the text into lines no wider than rectWidth, at spaces where it can (the space becomes
	/// the line break), inside a word where the word alone is too wide. Existing line breaks stay.
	/// </summary>
	public static bool WrapText(string text, ref string finalText, out int lines, bool keepCharCount)
	{
		lines = 0;
		if (string.IsNullOrEmpty(text))
		{
			finalText = string.Empty;
			return true;
		}
		float advance = fontSize * 0.5f + spacingX;
		int maxChars = advance > 0f ? Mathf.Max(1, Mathf.FloorToInt(rectWidth / advance)) : int.MaxValue;
		StringBuilder result = new StringBuilder(text.Length + 8);
		string[] paragraphs = text.Replace("\r", string.Empty).Split('\n');
		for (int p = 0; p < paragraphs.Length; p++)
		{
			if (p > 0)
			{
				result.Append('\n');
			}
			string line = null;
			string[] words = paragraphs[p].Split(' ');
			for (int w = 0; w < words.Length; w++)
			{
				string word = words[w];
				string candidate = line == null ? word : line + " " + word;
				if (VisibleLength(candidate) <= maxChars)
				{
					line = candidate;
					continue;
				}
				if (line != null)
				{
					result.Append(line).Append('\n');
					lines++;
				}
				// A word wider than a line is cut where the line is full.
				while (VisibleLength(word) > maxChars)
				{
					result.Append(word.Substring(0, maxChars)).Append('\n');
					lines++;
					word = word.Substring(maxChars);
				}
				line = word;
			}
			result.Append(line);
			lines++;
		}
		finalText = result.ToString();
		return true;
	}

	private static int VisibleLength(string s)
	{
		if (s.IndexOf('[') < 0)
		{
			return s.Length;
		}
		int length = 0;
		for (int i = 0; i < s.Length; i++)
		{
			if (s[i] == '[')
			{
				int close = s.IndexOf(']', i);
				if (close > i && close - i <= 9)
				{
					i = close;
					continue;
				}
			}
			length++;
		}
		return length;
	}
}
