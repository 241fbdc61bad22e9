using UnityEngine;

/// <summary>
/// Name label that hangs from a world object (an outfit in the wardrobe): the label sits at the
/// corner given by its pivot over the object's screen point, on a background sized to the text.
/// </summary>
public class HoverEffect : MonoBehaviour
{
	public WorldAnchor m_anchor;
	public T_A243E23D m_label;
	public UISprite m_background;
	public Vector2 m_padding = new Vector2(20f, 10f);
	public T_2C4BC087 m_chosenTween;

	public void Initialize(GameObject anchor, string text, string textKey, eUIPivot pivot)
	{
		m_anchor.m_anchorObj = anchor;
		m_label.text = text;
		m_label.textKey = textKey;
		m_label.pivot = ToPivot(pivot);
		m_background.pivot = m_label.pivot;
		UpdateSprite();
		m_anchor.UpdatePosition();
	}

	/// <summary>
	/// Fits the background around the label's current text.
	/// </summary>
	public void UpdateSprite()
	{
		Vector2 size = m_label.CalculatePrintedSize(m_label.text);
		m_background.width = Mathf.RoundToInt(size.x + m_padding.x * 2f);
		m_background.height = Mathf.RoundToInt(size.y + m_padding.y * 2f);
	}

	public void ClearHoverObject()
	{
		m_anchor.m_anchorObj = null;
		m_label.textKey = string.Empty;
		m_label.text = string.Empty;
	}

	/// <summary>
	/// Plays the chosen animation over the current label.
	/// </summary>
	public void Chosen()
	{
		if (m_chosenTween != null)
		{
			m_chosenTween.m_playForward = true;
			m_chosenTween.ResetTween(true);
		}
	}

	private static UIWidget.Pivot ToPivot(eUIPivot pivot)
	{
		switch (pivot)
		{
		case eUIPivot.kTopLeft:
			return UIWidget.Pivot.TopLeft;
		case eUIPivot.kTopRight:
			return UIWidget.Pivot.TopRight;
		case eUIPivot.kBottomLeft:
			return UIWidget.Pivot.BottomLeft;
		default:
			return UIWidget.Pivot.BottomRight;
		}
	}
}
