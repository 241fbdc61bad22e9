using UnityEngine;

/// <summary>
/// Localized label. While localization is in use, setting textKey (and textSheet) shows the text
/// T_A7F32A9D holds for that key; the text is looked up again when the language changes. An empty
/// key leaves the text as it was set.
/// </summary>
public class T_A243E23D : UILabel
{
	[SerializeField] private string m_textKey = string.Empty;
	[SerializeField] private string m_textSheet = string.Empty;

	// Index of the colour the label's inside is drawn with.
	public int insideColorIndex = 0;

	// A second label that shows the same localized text in a font of the current language.
	public T_A243E23D m_localizedLabel;

	private bool m_started = false;

	public T_A243E23D LocalizedLabel
	{
		get { return m_localizedLabel; }
	}

	public bool Started
	{
		get { return m_started; }
	}

	public string textKey
	{
		get { return m_textKey; }
		set
		{
			m_textKey = value ?? string.Empty;
			RefreshTextKey();
		}
	}

	public string textSheet
	{
		get { return m_textSheet; }
		set
		{
			m_textSheet = value ?? string.Empty;
			RefreshTextKey();
		}
	}

	private void Start()
	{
		m_started = true;
		RefreshTextKey();
		T_A7F32A9D.RegisterLanguageChanged(RefreshTextKey);
	}

	private void OnDestroy()
	{
		T_A7F32A9D.UnregisterLanguageChanged(RefreshTextKey);
	}

	public void RefreshTextKey()
	{
		if (string.IsNullOrEmpty(m_textKey) || !T_A7F32A9D.s_useLocalization)
		{
			return;
		}
		text = T_A7F32A9D.Get(m_textKey, m_textSheet);
		if (m_localizedLabel != null)
		{
			m_localizedLabel.text = text;
		}
	}

	/// <summary>
	/// Hands this label's font size, width and spacing to IdolNguiText, whose WrapText then wraps
	/// as this label prints.
	/// </summary>
	public void UpdateIdolNguiText()
	{
		IdolNguiText.fontSize = fontSize;
		IdolNguiText.rectWidth = width;
		IdolNguiText.spacingX = useFloatSpacing ? floatSpacingX : 0f;
	}

	public bool Wrap(string value, ref string finalText, out int lines)
	{
		UpdateIdolNguiText();
		return IdolNguiText.WrapText(value, ref finalText, out lines, false);
	}

	/// <summary>
	/// Fits the label's box collider to its rectangle.
	/// </summary>
	public void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}
		Vector2 po = pivotOffset;
		box.center = new Vector3((0.5f - po.x) * width, (0.5f - po.y) * height, box.center.z);
		box.size = new Vector3(width, height, box.size.z);
	}
}
