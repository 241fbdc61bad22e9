/// <summary>
/// Label of the how-to-play pages and the inform message, whose text carries inline input glyph
/// tags ([PR], [MOUSE], ...); callers use only the label's text.
/// </summary>
public class T_5D6C057E : UILabel
{
}
