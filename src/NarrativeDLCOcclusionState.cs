/// <summary>
/// Area of the wardrobe that a bonus outfit's selection highlights; selected with UISelect like the
/// outfits themselves.
/// </summary>
public class NarrativeDLCOcclusionState : T_A8FCC1F5
{
}
