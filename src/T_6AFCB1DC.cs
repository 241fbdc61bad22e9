using UnityEngine;

/// <summary>
/// One panel of scrolling credits: header, subheader, title, body and image stacked from the top,
/// with an end marker under the last of them. Activated under the credits' active holder, it
/// starts below the previous panel's end and rises at s_CreditsSpeed until it is deactivated back
/// into the queue holder (which keeps it out of view; it stays active there).
/// </summary>
public class T_6AFCB1DC : MonoBehaviour
{
	public static float s_CreditsSpeed = 50f;
	// Divides the screen height into the gap between panels: a smaller value gives a larger gap.
	public static float s_offset = 4f;
	public static UIFont s_HeaderFont;
	public static UIFont s_SubHeaderFont;
	public static UIFont s_TitleFont;
	public static UIFont s_BodyFont;

	public UILabel m_header;
	public UILabel m_subHeader;
	public UILabel m_title;
	public UILabel m_body;
	public UITexture m_image;
	public GameObject m_end;

	private bool m_scrolling = false;

	private void Awake()
	{
		s_HeaderFont = m_header.bitmapFont;
		s_SubHeaderFont = m_subHeader.bitmapFont;
		s_TitleFont = m_title.bitmapFont;
		s_BodyFont = m_body.bitmapFont;
	}

	public void activate(Transform activeParent, string header, string subHeader, string title, string body, Texture image, GameObject previousCredit)
	{
		transform.SetParent(activeParent, false);
		float y = 0f;
		y = Place(m_header, header, y);
		y = Place(m_subHeader, subHeader, y);
		y = Place(m_title, title, y);
		y = Place(m_body, body, y);
		m_image.gameObject.SetActive(image != null);
		if (image != null)
		{
			m_image.mainTexture = image;
			m_image.MakePixelPerfect();
			m_image.transform.localPosition = new Vector3(0f, y - m_image.height * 0.5f, 0f);
			y -= m_image.height;
		}
		m_end.transform.localPosition = new Vector3(0f, y, 0f);

		float start = 0f;
		if (previousCredit != null)
		{
			T_6AFCB1DC previous = previousCredit.GetComponentInChildren<T_6AFCB1DC>();
			float gap = s_offset > 0f ? Screen.height / s_offset : 0f;
			start = activeParent.InverseTransformPoint(previous.getEnd().transform.position).y - gap;
		}
		transform.localPosition = new Vector3(0f, start, 0f);
		m_scrolling = true;
	}

	public void deactivate(Transform queue)
	{
		m_scrolling = false;
		transform.SetParent(queue, false);
		transform.localPosition = Vector3.zero;
	}

	public GameObject getEnd()
	{
		return m_end;
	}

	private void Update()
	{
		if (m_scrolling)
		{
			transform.localPosition += Vector3.up * (s_CreditsSpeed * Time.deltaTime);
		}
	}

	private static float Place(UILabel label, string text, float y)
	{
		bool show = !string.IsNullOrEmpty(text);
		label.gameObject.SetActive(show);
		if (!show)
		{
			return y;
		}
		label.text = text;
		Vector2 size = label.CalculatePrintedSize(text);
		label.transform.localPosition = new Vector3(0f, y - size.y * 0.5f, 0f);
		return y - size.y;
	}
}
