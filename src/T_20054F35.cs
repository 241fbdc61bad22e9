/// <summary>
/// Font checks for text shown in bitmap fonts.
/// </summary>
public static class T_20054F35
{
	/// <summary>
	/// True when a character of the text that is not whitespace has no glyph in the font.
	/// </summary>
	public static bool HasMissingCharacters(UIFont font, string text)
	{
		if (font == null || string.IsNullOrEmpty(text))
		{
			return false;
		}
		for (int i = 0; i < text.Length; i++)
		{
			if (!char.IsWhiteSpace(text[i]) && font.bmFont.GetGlyph(text[i]) == null)
			{
				return true;
			}
		}
		return false;
	}
}
