/*
 * Shows subtitle text for voice lines played through CriAudioManager play tokens, one voice at a
 * time. Callers pass a token and voice ID to SetupSubtitle, and the pair waits in two parallel
 * queues until ProcessQueue, which also runs on each Update, finds the current voice finished and
 * hands the next still-playing one to ShowSubtitle. ShowSubtitle picks the font, fetches plain or
 * localized text and measures it. Text wider than two label widths is cut by SplitIntoLines into
 * chunks with end times, and Update swaps chunks as playback time passes them. Static display
 * settings are pushed to the window registered as "SubtitleWindow" when they change, and a
 * non-empty ForceOverrideSubtitle pauses all of this.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class T_2F0DA2D9 : T_A67E7A0
{
	public T_A243E23D m_speech;
	public UISprite m_speechBG;
	public UISprite m_skipSprite;
	public T_A243E23D m_skipLabel;
	public GameObject m_cantSkip;

	public UIFont m_fontNormal;
	public UIFont m_fontItalic;

	/// <summary>
	/// Pending tokens, kept in step with m_possibleSubsIDs: both are enqueued together in
	/// QueueSubtitle and dequeued together in ProcessQueue, so the Nth token pairs with the Nth ID.
	/// </summary>
	private Queue<CriAudioManager.PlayToken> m_possibleSubs = new Queue<CriAudioManager.PlayToken>();
	private Queue<uint> m_possibleSubsIDs = new Queue<uint>();

	private CriAudioManager.PlayToken m_currentVoice;
	private uint m_currentVoiceID;
	/// <summary>
	/// Index into m_lines of the chunk now on screen. Update moves it forward; SplitIntoLines
	/// resets it to 0.
	/// </summary>
	private int m_currentLine;
	/// <summary>
	/// True when m_lines holds timed chunks that Update must cycle through, rather than one whole
	/// string set once.
	/// </summary>
	private bool m_isSplit;

	private Vector2 m_defaultPos = new Vector2(0f, 35f);
	private Vector2 m_backtalkPos = new Vector2(0f, 21f);
	private Vector2 m_underDialogPos = new Vector2(0f, 9f);

	/// <summary>
	/// When set, Update does not replace the label with an empty chunk, so the previous chunk stays
	/// visible over blank lines.
	/// </summary>
	[HideInInspector]
	public bool m_keepSubtitleUp;

	protected bool m_isUnderDialog;

	private List<string> m_lines = new List<string>();
	/// <summary>
	/// Cumulative end time in seconds of each chunk in m_lines, at the same index. It is compared
	/// against the voice's playback time.
	/// </summary>
	private List<float> m_lineEndTimes = new List<float>();

	/// <summary>
	/// Replaced in Start by the label's real size. MeasureText uses these values to restore the
	/// label after stretching it for measurement.
	/// </summary>
	private int m_speechWidth = 847;
	private int m_speechHeight = 102;
	private string m_forceOverrideSubtitle = string.Empty;

	private static bool s_showSubtitles = true;
	private static T_2F0DA2D9.eSubtitleSize s_subtitleSize = eSubtitleSize.kNormal;
	private static bool s_showSubtitleOverlay;
	private string m_currentText;

	private Regex m_newlineRegex = new Regex("(\n|\r|\r\n|\n\r)");

	/// <summary>
	/// Null when there is no current voice or its lookup fails. The as cast also gives null when
	/// the clip is not a dialog line.
	/// </summary>
	private DialogNodes.DialogLineNode CurrentClip
	{
		get
		{
			if (m_currentVoice == null || m_currentVoice.GetVoice(m_currentVoiceID) == null)
			{
				return null;
			}
			return m_currentVoice.GetVoice(m_currentVoiceID).audioClip as DialogNodes.DialogLineNode;
		}
	}

	public string ForceOverrideSubtitle
	{
		get
		{
			return m_forceOverrideSubtitle;
		}
		set
		{
			// Setting the same value again does nothing, so the window is not reopened or closed
			// each time it is assigned.
			if (!m_forceOverrideSubtitle.Equals(value))
			{
				m_forceOverrideSubtitle = value;
				if (!string.IsNullOrEmpty(m_forceOverrideSubtitle))
				{
					// While this is non-empty, Update skips queue processing and chunk timing, and
					// ShowSubtitle shows nothing. The override text stays up until it is cleared.
					m_speech.text = m_forceOverrideSubtitle;
					m_speech.textKey = m_forceOverrideSubtitle;
					UpdateSubtitlePos();
					OpenWindow(true);
				}
				else
				{
					m_speech.text = string.Empty;
					// CloseWindow only closes when no voice is current and the queue is empty.
					// Otherwise the queued subtitles take over.
					CloseWindow();
				}
			}
		}
	}

	public bool IsUnderDialog
	{
		get
		{
			return m_isUnderDialog;
		}
		set
		{
			m_isUnderDialog = value;
			UpdateSubtitlePos();
		}
	}

	public static bool ShowSubtitles
	{
		get
		{
			return s_showSubtitles;
		}
		// The three static settings setters share one pattern. They store the value, then apply it
		// to the "SubtitleWindow" instance only if the window manager and that window exist.
		set
		{
			s_showSubtitles = value;
			if (T_E7B3064D.Singleton != null)
			{
				T_2F0DA2D9 window = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
				if (window != null)
				{
					window.UpdateShowSubtitles();
				}
			}
		}
	}

	private static bool IsLoadingWindowOpen()
	{
		if (T_E7B3064D.Singleton.IsWindowOpen("LoadingWindow"))
		{
			return true;
		}
		return false;
	}

	public static T_2F0DA2D9.eSubtitleSize SubtitleSize
	{
		get
		{
			return s_subtitleSize;
		}
		set
		{
			s_subtitleSize = value;
			if (T_E7B3064D.Singleton != null)
			{
				T_2F0DA2D9 window = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
				if (window != null)
				{
					window.UpdateSubtitleSize();
				}
			}
		}
	}

	public static bool ShowSubtitleOverlay
	{
		get
		{
			return s_showSubtitleOverlay;
		}
		set
		{
			s_showSubtitleOverlay = value;
			if (T_E7B3064D.Singleton != null)
			{
				T_2F0DA2D9 window = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
				if (window != null)
				{
					window.UpdateSubtitleOverlay();
				}
			}
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Subscribed here and removed in OnDestroy, so a destroyed window does not receive scheme
		// or language callbacks.
		UICamera.onSchemeChange += SetControlType;
		SetControlType();

		m_speechBG.gameObject.SetActive(false);

		RefreshSubtitleSettings();

		T_A7F32A9D.RegisterLanguageChanged(OnLanguageChanged);
	}

	public override void Start()
	{
		base.Start();
		// Cached after layout so MeasureText can restore the label to this size after widening it
		// to 10000.
		m_speechWidth = m_speech.width;
		m_speechHeight = m_speech.height;
	}

	private void OnDestroy()
	{
		T_A7F32A9D.UnregisterLanguageChanged(OnLanguageChanged);
		UICamera.onSchemeChange -= SetControlType;
	}

	public void OnLanguageChanged()
	{
		// Only split subtitles are rebuilt. The language-change handling for unsplit text is not
		// in this method.
		if (m_isSplit)
		{
			string text = string.Empty;
			if (T_A7F32A9D.s_useLocalization)
			{
				DialogNodes.DialogLineNode clip = CurrentClip;
				_169E4A3E.T_1C4E8E29 project = clip.m_owningProject as _169E4A3E.T_1C4E8E29;
				if (T_A7F32A9D.Has(clip.localizationTextKey, (project != null) ? project.localizationSheet : string.Empty))
				{
					text = T_A7F32A9D.Get(clip.localizationTextKey, (project != null) ? project.localizationSheet : string.Empty);
				}
				else
				{
					// If the new language lacks the key, the old chunks and timing stay as they
					// are.
					return;
				}
			}
			else
			{
				DialogNodes.DialogLineNode currentClip = CurrentClip;
				if (currentClip != null)
				{
					text = CurrentClip.dialogText;
				}
			}
			// Re-splitting resets m_currentLine to 0. Update then steps forward one chunk per
			// frame through any chunks whose end time the playback has already passed.
			if (!text.Equals(m_currentText))
			{
				m_currentText = text;
				Vector2 size = MeasureText(m_currentText);
				SplitIntoLines(m_currentText, CurrentClip, size);
			}
			UpdateSubtitlePos();
		}
	}

	public void RefreshSubtitleSettings()
	{
		// The stored toggles count as on only when they equal 1. The size is cast straight to
		// eSubtitleSize.
		T_2F0DA2D9.s_showSubtitles = (Opt_GraphicsPrefs.Subtitles.GetSubtitlesToggled() == 1);
		UpdateShowSubtitles();
		T_2F0DA2D9.s_subtitleSize = (T_2F0DA2D9.eSubtitleSize)Opt_GraphicsPrefs.Subtitles.GetSubtitleSize();
		UpdateSubtitleSize();
		T_2F0DA2D9.s_showSubtitleOverlay = (Opt_GraphicsPrefs.Subtitles.GetSubtitleOverlayToggled() == 1);
		UpdateSubtitleOverlay();
	}

	private void Update()
	{
		if (string.IsNullOrEmpty(m_forceOverrideSubtitle))
		{
			ProcessQueue();
			if (m_isSplit && m_lines.Count > 0)
			{
				// Index guards keep the last chunk on screen once m_currentLine reaches
				// m_lines.Count. The text is only assigned when it differs, and never to an empty
				// chunk while m_keepSubtitleUp is set.
				if (m_currentLine < m_lines.Count && m_speech.text != m_lines[m_currentLine] && (!m_keepSubtitleUp || !string.IsNullOrEmpty(m_lines[m_currentLine])))
				{
					m_speech.text = m_lines[m_currentLine];
				}
				float playbackTime = 0f;
				if (m_currentVoice != null && m_currentVoice.GetVoice(m_currentVoiceID) != null)
				{
					// Playback time is in milliseconds and is converted to seconds to match
					// m_lineEndTimes. For example, 4500 becomes 4.5, which passes an end time of
					// 4.0.
					playbackTime = (float)m_currentVoice.GetVoice(m_currentVoiceID).playback.time / 1000f;
				}
				else
				{
					Debug.Log("T_2F0DA2D9 -- Update: voiceSheet is null? ");
				}
				if (m_currentLine < m_lineEndTimes.Count && m_currentLine < m_lines.Count && playbackTime >= m_lineEndTimes[m_currentLine])
				{
					// At most one chunk is advanced per frame.
					m_currentLine++;
				}
			}
		}
	}

	public void SetupSubtitle(CriAudioManager.PlayToken voiceSheet, uint voiceID)
	{
		if (voiceSheet != null && voiceSheet.GetVoice(voiceID) != null)
		{
			QueueSubtitle(voiceSheet, voiceID);
		}
	}

	private void QueueSubtitle(CriAudioManager.PlayToken voiceSheet, uint voiceID)
	{
		// Finished voices and voices with no audio clip are ignored. Duplicates are found by token
		// alone, so the same token queued again with another voice ID is dropped.
		if (voiceSheet != null && voiceSheet.GetVoice(voiceID) != null && !CriSoundInstance.isDonePlaying(voiceSheet.GetVoice(voiceID)))
		{
			DialogNodes.MediaAssetNode audioClip = voiceSheet.GetVoice(voiceID).audioClip;
			if (audioClip == null)
			{
				return;
			}
			if (!m_possibleSubs.Contains(voiceSheet))
			{
				m_possibleSubs.Enqueue(voiceSheet);
				m_possibleSubsIDs.Enqueue(voiceID);
				// Called at once so that, if nothing is playing, the subtitle appears without
				// waiting for the next Update.
				ProcessQueue();
			}
		}
	}

	private string GetLocalizationSheet(DialogNodes.DialogLineNode clip)
	{
		string text = string.Empty;
		if (clip == null)
		{
			return text;
		}
		_169E4A3E.T_1C4E8E29 project = clip.m_owningProject as _169E4A3E.T_1C4E8E29;
		if (project != null)
		{
			text = project.localizationSheet;
		}
		return text;
	}

	private bool IsBlank(string value)
	{
		if (value == null || value.Trim().Length == 0)
		{
			return true;
		}
		return false;
	}

	private string GetSubtitleText(DialogNodes.DialogLineNode clip)
	{
		string text = string.Empty;
		if (clip == null)
		{
			return text;
		}
		if (T_A7F32A9D.s_useLocalization)
		{
			_169E4A3E.T_1C4E8E29 project = clip.m_owningProject as _169E4A3E.T_1C4E8E29;
			// Localized text needs all four values to be non-blank: key, owning project, source
			// dialogText and sheet. Otherwise the empty result makes ShowSubtitle return early.
			if (!IsBlank(clip.localizationTextKey) && project != null && !IsBlank(clip.dialogText) && !IsBlank(project.localizationSheet))
			{
				text = T_A7F32A9D.Get(clip.localizationTextKey, GetLocalizationSheet(clip));
			}
		}
		else
		{
			text = ((!string.IsNullOrEmpty(clip.dialogText)) ? clip.dialogText : string.Empty);
		}
		return text;
	}

	private void ShowSubtitle(CriAudioManager.PlayToken voiceSheet, uint voiceID)
	{
		if (voiceSheet.GetVoice(voiceID) == null)
		{
			return;
		}
		DialogNodes.DialogLineNode clip = voiceSheet.GetVoice(voiceID).audioClip as DialogNodes.DialogLineNode;
		if (string.IsNullOrEmpty(m_forceOverrideSubtitle) && clip != null)
		{
			// Lines default to italic. Only prerecorded dialog lines use the normal font.
			T_2F0DA2D9.eFontType fontType = T_2F0DA2D9.eFontType.kItalic;
			if (clip is DialogNodes.PrerecordedDialogLineNode)
			{
				fontType = T_2F0DA2D9.eFontType.kNormal;
			}
			if (fontType != T_2F0DA2D9.eFontType.kItalic)
			{
				m_speech.bitmapFont = m_fontNormal;
			}
			else
			{
				m_speech.bitmapFont = m_fontItalic;
			}
			m_currentText = GetSubtitleText(clip);
			if (string.IsNullOrEmpty(m_currentText))
			{
				// With no text, the current voice is left unchanged, so the next Update's
				// ProcessQueue can move on once it finishes.
				return;
			}
			Vector2 vector = MeasureText(m_currentText);
			if (T_A7F32A9D.s_useLocalization && !string.IsNullOrEmpty(m_currentText))
			{
				string text = GetLocalizationSheet(clip);
				string localizationTextKey = clip.localizationTextKey;
				if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(localizationTextKey))
				{
					m_speech.textSheet = string.Empty;
					m_speech.textKey = string.Empty;
				}
				else
				{
					m_speech.textSheet = text;
					m_speech.textKey = localizationTextKey;
				}
			}
			else
			{
				m_speech.textSheet = string.Empty;
				m_speech.textKey = string.Empty;
			}
			// The split threshold is twice the label width. With width 847 it is 1694, so a
			// measured width of 1500 is shown whole and 1800 is chunked. m_currentVoice is set
			// before SplitIntoLines because chunk durations are read from it.
			if (m_currentText != null && vector.x > (float)(m_speech.width * 2))
			{
				// The text is split fresh each time, whether the sheet is new or repeated. textKey and
				// textSheet are cleared so localization does not overwrite the chunk text.
				if (m_currentVoice != voiceSheet)
				{
					m_currentVoice = voiceSheet;
					m_currentVoiceID = voiceID;
					m_speech.textKey = string.Empty;
					m_speech.textSheet = string.Empty;
					SplitIntoLines(m_currentText, CurrentClip, vector);
				}
				else
				{
					m_currentVoice = voiceSheet;
					m_currentVoiceID = voiceID;
					m_speech.textKey = string.Empty;
					m_speech.textSheet = string.Empty;
					SplitIntoLines(m_currentText, CurrentClip, vector);
					m_isSplit = true;
				}
			}
			else if (m_currentText != null && vector.x <= (float)(m_speech.width * 2))
			{
				m_speech.text = m_currentText;
				m_currentVoice = voiceSheet;
				m_currentVoiceID = voiceID;
				m_isSplit = false;
			}
			UpdateSubtitlePos();
			OpenWindow(true);
		}
	}

	private Vector2 MeasureText(string text)
	{
		// Both labels are switched to free resizing at width 10000 so the text measures as one
		// long row. Their overflow mode, width and height are restored afterwards.
		UILabel.Overflow overflow = UILabel.Overflow.ResizeHeight;
		T_A243E23D.Overflow overflow2 = T_A243E23D.Overflow.ResizeHeight;
		if (m_speech.m_localizedLabel != null)
		{
			overflow = m_speech.m_localizedLabel.overflowMethod;
			m_speech.m_localizedLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
			m_speech.m_localizedLabel.width = 10000;
		}
		overflow2 = m_speech.overflowMethod;
		m_speech.overflowMethod = T_A243E23D.Overflow.ResizeFreely;
		m_speech.width = 10000;
		Vector2 vector;
		// Newlines are removed before measuring so the width reflects all the text on one row.
		// Every caller passes m_currentText, which is the string measured here.
		if (m_newlineRegex.IsMatch(text))
		{
			string singleLine = m_newlineRegex.Replace(m_currentText, string.Empty);
			vector = m_speech.CalculatePrintedSize(singleLine);
		}
		else
		{
			vector = m_speech.CalculatePrintedSize(m_currentText);
		}
		if (m_speech.m_localizedLabel != null)
		{
			m_speech.m_localizedLabel.overflowMethod = overflow;
			m_speech.m_localizedLabel.width = m_speechWidth;
			m_speech.m_localizedLabel.overflowWidth = 847;
		}
		m_speech.overflowMethod = overflow2;
		m_speech.width = m_speechWidth;
		m_speech.height = m_speechHeight;
		// For Simplified Chinese the larger dimension is moved into x, so the width test and chunk
		// count use it.
		if (T_A7F32A9D.s_language == LanguageCode.ZH_HANS && vector.x < vector.y)
		{
			float x = vector.x;
			vector.x = vector.y;
			vector.y = x;
		}
		return vector;
	}

	private void SplitIntoLines(string text, DialogNodes.DialogLineNode clip, Vector2 size)
	{
		m_lines.Clear();
		m_lineEndTimes.Clear();
		m_currentLine = 0;
		if (text == null || clip == null)
		{
			return;
		}
		float ratio = 0f;
		int lineCount = 1;
		// Worked case: size.x 3400 and width 847 give ratio 3400/1694 ≈ 2.007, so lineCount is 3.
		// With 200 characters, charWidth is 17, charsPerLine is 1694/17 = 99, and the first chunk
		// length is 89.
		ratio = size.x / (float)(m_speech.width * 2);
		lineCount = (int)Mathf.Ceil(ratio);
		int charWidth = 0;
		int charsPerLine = 0;
		charWidth = (int)(size.x / (float)text.Length);
		charsPerLine = m_speech.width * 2 / charWidth;
		int start = 0;
		int length = charsPerLine - 10;
		if (m_newlineRegex.IsMatch(text))
		{
			string[] separator = new string[]
			{
				"\r",
				"\n"
			};
			// \r and \n split separately, so a \r\n pair yields an empty chunk between the two
			// texts. That chunk gets zero duration.
			string[] parts = text.Split(separator, System.StringSplitOptions.None);
			for (int i = 0; i < parts.Length; i++)
			{
				m_lines.Add(parts[i]);
			}
		}
		else if (T_A7F32A9D.s_language == LanguageCode.ZH_HANS)
		{
			// Chinese is cut into fixed-length slices with no break search. On the last pass, a
			// remainder longer than one slice raises lineCount so the loop runs again.
			for (int j = 0; j < lineCount; j++)
			{
				if (j != lineCount - 1)
				{
					m_lines.Add(text.Substring(start, length));
					start += length;
				}
				else if (text.Length - start > length)
				{
					m_lines.Add(text.Substring(start, length));
					lineCount++;
					start += length;
				}
				else
				{
					m_lines.Add(text.Substring(start, text.Length - start));
				}
			}
		}
		else
		{
			for (int k = 0; k < lineCount; k++)
			{
				if (k == lineCount - 1)
				{
					// On the last pass, the rest is taken whole if it fits. Otherwise the chunk is
					// stretched forward to the next whitespace and lineCount is raised for another
					// pass. That raise is undone if the stretch reaches the end of the text.
					if (text.Length - 1 > start)
					{
						if (text.Length - start <= length)
						{
							m_lines.Add(text.Substring(start, text.Length - start));
						}
						else
						{
							lineCount++;
							while (!char.IsWhiteSpace(text[start + length]))
							{
								length++;
								if (text.Length == start + length)
								{
									lineCount--;
									break;
								}
							}
							m_lines.Add(text.Substring(start, length));
							start += length;
						}
					}
				}
				else
				{
					int end = start + length;
					// Non-final chunks are shortened until they end on a break character. After
					// the first chunk, length becomes charsPerLine rather than charsPerLine - 10.
					while (end < text.Length && end < charsPerLine && !IsBreakChar(text[end]))
					{
						length--;
						end = start + length;
					}
					if (length == charsPerLine)
					{
						length--;
						end = start + length;
						for (int l = end - 1; l >= 0; l--)
						{
							if (end >= text.Length || IsBreakChar(text[end]))
							{
								break;
							}
							length--;
							end = start + length;
						}
					}
					length = Mathf.Min(length, text.Length - start);
					m_lines.Add(text.Substring(start, length));
					start += length;
					length = charsPerLine;
				}
			}
		}
		// A very short trailing chunk (under 5 characters, or under 3 for Chinese) is merged into
		// the previous one. This indexes Count - 2, so it only runs when at least two chunks exist.
		if (m_lines.Count > 1 && T_A7F32A9D.s_language != LanguageCode.ZH_HANS && m_lines[m_lines.Count - 1].Length < 5)
		{
			m_lines[m_lines.Count - 2] += m_lines[m_lines.Count - 1];
			m_lines.RemoveAt(m_lines.Count - 1);
		}
		else if (m_lines.Count > 1 && m_lines[m_lines.Count - 1].Length < 3)
		{
			m_lines[m_lines.Count - 2] += m_lines[m_lines.Count - 1];
			m_lines.RemoveAt(m_lines.Count - 1);
		}
		float elapsed = 0f;
		float duration = 0f;
		foreach (string line in m_lines)
		{
			// Each chunk gets the share of the cue length that its character count is of the whole
			// text. For example, 50 of 200 characters in an 8000 ms cue lasts 2 s. Newline
			// characters count in text.Length, so the chunk times can add up to slightly less than
			// the cue.
			duration = (float)line.Length / (float)text.Length * (m_currentVoice.GetVoice(m_currentVoiceID).cueInfo.length / 1000f);
			m_lineEndTimes.Add(elapsed + duration);
			elapsed += duration;
		}
		m_isSplit = true;
	}

	private static bool IsBreakChar(char c)
	{
		// No-break space and narrow no-break space count as whitespace to char.IsWhiteSpace but
		// are excluded, so chunks never split at them.
		return char.IsWhiteSpace(c) && c != '\u00A0' && c != '\u202F';
	}

	public void UpdateSubtitlePos()
	{
		// Backtalk takes priority over the under-dialog position. The y values come from the
		// preset chosen in UpdateSubtitleSize.
		if (T_A6E913D1.Instance.m_backtalkManager.InBacktalk)
		{
			m_speech.transform.localPosition = m_backtalkPos;
		}
		else if (m_isUnderDialog)
		{
			m_speech.transform.localPosition = m_underDialogPos;
		}
		else
		{
			m_speech.transform.localPosition = m_defaultPos;
		}
	}

	public CriAudioManager.PlayToken GetCurrentVoice()
	{
		return m_currentVoice;
	}

	public uint GetCurrentVoiceID()
	{
		return m_currentVoiceID;
	}

	private void ProcessQueue()
	{
		// A new subtitle is taken only when the current voice is missing or done. Dequeued entries
		// whose voice has already finished are dropped without being shown.
		if (m_currentVoice == null || m_currentVoice.GetVoice(m_currentVoiceID) == null || CriSoundInstance.isDonePlaying(m_currentVoice.GetVoice(m_currentVoiceID)))
		{
			if (m_possibleSubs.Count > 0)
			{
				CriAudioManager.PlayToken voiceSheet = null;
				uint id = 0u;
				if (m_possibleSubs.Count > 0)
				{
					voiceSheet = m_possibleSubs.Dequeue();
				}
				if (m_possibleSubsIDs.Count > 0)
				{
					id = m_possibleSubsIDs.Dequeue();
				}
				if (voiceSheet != null && voiceSheet.GetVoice(id) != null && !CriSoundInstance.isDonePlaying(voiceSheet.GetVoice(id)))
				{
					ShowSubtitle(voiceSheet, id);
				}
			}
			else
			{
				// With nothing left to show, the current voice is cleared first so CloseWindow's
				// full close-and-reset branch applies.
				m_currentVoice = null;
				CloseWindow();
			}
		}
	}

	public void UpdateShowSubtitles()
	{
		// The window is hidden through panel alpha rather than deactivation, and also while the
		// loading window is open.
		if (s_showSubtitles && !T_2F0DA2D9.IsLoadingWindowOpen())
		{
			m_panel.alpha = 1f;
		}
		else
		{
			m_panel.alpha = 0f;
		}
	}

	public void UpdateSubtitleSize()
	{
		switch (s_subtitleSize)
		{
		case eSubtitleSize.kLarge:
			m_speech.fontSize = 40;
			m_speech.floatSpacingX = 0.2f;
			m_speech.floatSpacingY = 9f;
			m_defaultPos.y = 35f;
			m_backtalkPos.y = 14f;
			m_underDialogPos.y = 9f;
			break;
		case eSubtitleSize.kHellaLarge:
			m_speech.fontSize = 52;
			m_speech.floatSpacingX = -0.25f;
			m_speech.floatSpacingY = 8.2f;
			m_defaultPos.y = 31f;
			m_backtalkPos.y = -7f;
			m_underDialogPos.y = -7f;
			break;
		// kNormal and kCount both take these defaults.
		default:
			m_speech.fontSize = 35;
			m_speech.floatSpacingX = 0f;
			m_speech.floatSpacingY = 9f;
			m_defaultPos.y = 35f;
			m_backtalkPos.y = 21f;
			m_underDialogPos.y = 9f;
			break;
		}
		m_speech.useFloatSpacing = true;
		UpdateSubtitlePos();
		// The tutorial window is notified so it can match the new size.
		TutorialWindow window = T_E7B3064D.Singleton.GetWindow<TutorialWindow>("BTTutorialWindow");
		if (window != null)
		{
			window.UpdateSubtitleSize(this);
		}
	}

	public void UpdateSubtitleOverlay()
	{
		if (T_2F0DA2D9.s_showSubtitleOverlay)
		{
			m_speechBG.gameObject.SetActive(true);
		}
		else
		{
			m_speechBG.gameObject.SetActive(false);
		}
	}

	public void SetControlType()
	{
		T_408CFC35.SetSprite(m_skipSprite, eGameInput.kSkipCutscene, false);
	}

	public void ShowSkip(bool show)
	{
		m_skipLabel.gameObject.SetActive(show);
	}

	public void EnableSkip(bool enable)
	{
		m_cantSkip.gameObject.SetActive(enable);
	}

	public void ClearSubtitles()
	{
		m_possibleSubs.Clear();
		m_possibleSubsIDs.Clear();
	}

	public override void ResetWindow()
	{
		base.ResetWindow();
		// m_currentVoice is not cleared here; CloseWindow and ProcessQueue manage it.
		m_currentText = string.Empty;
		m_speech.text = string.Empty;
		m_speech.textKey = string.Empty;
		m_speech.textSheet = string.Empty;
		m_lines.Clear();
		m_lineEndTimes.Clear();
		m_isSplit = false;
		m_keepSubtitleUp = false;
		ClearSubtitles();
		ShowSkip(false);
	}

	public override void CloseWindow()
	{
		// This closes only when idle. If the current voice is gone but subtitles are queued, the
		// next one is shown instead. If a voice is still current, nothing happens.
		if (m_currentVoice == null && m_possibleSubs.Count == 0)
		{
			base.CloseWindow();
			ResetWindow();
		}
		else if (m_currentVoice == null || m_currentVoice.GetVoice(m_currentVoiceID) == null)
		{
			m_currentVoice = null;
			ProcessQueue();
		}
	}

	public enum eSubtitleSize
	{
		kNormal,
		kLarge,
		kHellaLarge,
		kCount
	}

	private enum eFontType
	{
		kItalic,
		kNormal
	}
}
