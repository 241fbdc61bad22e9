/*
 * Runs a step-by-step tutorial overlay on top of a Backtalk exchange, keyed by the ordinal of
 * m_currentStep. ShowStep fills in a step's text and picks one of four ways to reveal it: pause at
 * once, wait for the current voice line to end, wait for the choice buttons to fill in, or reveal
 * a failure on the next frame. Update polls each frame to finish that wait, pausing the game and
 * starting highlight callouts, then waits for the continue input. StepDone unpauses, stops the
 * pause effect and either advances through ShowNextStep or clears the UI. SetupCallout finds a
 * marked word in a label and places a highlight label over it, which DuplicateCallout copies onto
 * two more labels. The subtitle and dialog windows must be resolved by ResetUI or Start before any
 * step uses them.
 */
using System;
using UnityEngine;
using BacktalkTypes = JALVEVIA._19184704F;
using UnityStandardAssets.ImageEffects;

public class TutorialWindow : T_D25B278 {
	public static float s_tutorialStartValue = -1987f;
	public T_A243E23D m_topLabel;
	public UISprite m_topIcon;
	public T_A243E23D m_bottomLabel;
	public UISprite m_bottomIcon;
	public UITable m_bottomTable;
	public T_A243E23D[] m_callouts;
	public T_4609CBAE[] m_calloutTweens;
	public UISprite[] m_timerSprites;
	public T_4609CBAE[] m_timerTweens;
	public T_A243E23D m_subtitle;
	public CriAudioManager.PlayToken m_token;
	public uint m_tokenID;
	public UILabel m_playerLabel;
	public UILabel m_oppLabel;
	public UILabel m_timerLabel;
	public UIWidget m_alphaWidget;
	public UIWidget m_nameAlphaWidget;

	/// <summary>
	/// Set once a step's content is actually on screen and cleared by StepDone; Update's last
	/// branch closes the window only while this is false.
	/// </summary>
	private bool m_stepShowing;
	/// <summary>
	/// True when the continue input ends the step; choice steps set it false because picking a
	/// choice ends them through EndStep instead.
	/// </summary>
	private bool m_needsContinue;
	/// <summary>
	/// Steps are compared and advanced by enum ordinal, so the enum's order is the tutorial's
	/// order.
	/// </summary>
	private BacktalkTypes.eBTTutorialStep m_currentStep;

	/// <summary>
	/// Update checks these waits in a fixed priority (pending failure, then voice, then choices),
	/// and only one branch runs per frame.
	/// </summary>
	private bool m_waitingForVoice;
	private bool m_waitingForChoices;
	/// <summary>
	/// Slot 1 of the Backtalk choice UI; it counts as populated once it is enabled, active and has
	/// label text.
	/// </summary>
	private T_B611E532 m_watchedChoice;
	private bool m_pendingFailure;
	/// <summary>
	/// Language changes only mark this flag, so callout re-layout runs once in the next Update
	/// rather than inside the change callback.
	/// </summary>
	private bool m_languageDirty;

	private DialogWindow m_dialogWindow;
	private T_2F0DA2D9 m_subtitleWindow;

	/// <summary>
	/// Position tweens run from a callout's placed position to 48 units above it.
	/// </summary>
	private static Vector3 s_calloutTweenOffset = new Vector3(0f, 48f);

	/// <summary>
	/// Bottom label widths: the narrower one fits the "Continue" prompt, the wider one fits "Choose
	/// now.".
	/// </summary>
	private const int c_continueLabelWidth = 155;
	private const int c_chooseLabelWidth = 227;
	/// <summary>
	/// Passed to m_pointsTimer.Init during the timed choice steps; StepDone passes
	/// backtalkManager.DrainRate instead when those steps end.
	/// </summary>
	private const float c_tutorialTimerDuration = 20f;
	/// <summary>
	/// Seen-step flags are this prefix plus the enum name, e.g. kE2Reminder gives
	/// "BTTUTORIAL_kE2Reminder"; only the reminder steps set one, in StepDone.
	/// </summary>
	private const string c_flagPrefix = "BTTUTORIAL_";

	BacktalkManager backtalkManager {
		get { return T_A6E913D1.Instance.m_backtalkManager; }
	}

	/// <summary>
	/// True for any step after kNone that is not one of the three done markers, so ShowNextStep
	/// stops once a done step is reached.
	/// </summary>
	public bool InTutorial {
		get {
			return m_currentStep > BacktalkTypes.eBTTutorialStep.kNone && 
				m_currentStep != BacktalkTypes.eBTTutorialStep.kDone &&
				m_currentStep != BacktalkTypes.eBTTutorialStep.kE2Done &&
				m_currentStep != BacktalkTypes.eBTTutorialStep.kE3Done;
		}
	}

	public BacktalkTypes.eBTTutorialStep CurrentStep {
		get { return m_currentStep; }
	}

	// Use this for initialization
	public override void Awake() {
		base.Awake();

		// Keeps the continue icon in step with the input scheme; OnDestroy removes this handler.
		UICamera.onSchemeChange += UpdateControlType;
		T_A7F32A9D.RegisterLanguageChanged(LanguageChanged);
		UpdateControlType();

		// Tweens start disabled so callouts and timer sprites stay still until Update calls
		// ResetTweens(true) on them.
		for (int i = 0; i < m_calloutTweens.Length; i++) {
			m_calloutTweens[i].EnableTweens(false);
		}
		for (int i = 0; i < m_timerTweens.Length; i++) {
			m_timerTweens[i].EnableTweens(false);
		}

		// ResetWindow runs ResetUI(true), which also resolves the subtitle and dialog windows; at
		// first m_currentStep is kNone, so no StepDone runs.
		ResetWindow();
	}

	public override void Start() {
		base.Start();

		// Copies the subtitle window's font metrics so the overlay subtitle and its callouts line
		// up with the real subtitle text.
		T_2F0DA2D9 subtitle = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
		if (subtitle != null) {
			UpdateSubtitleSize(subtitle);
		}
	}

	/// <summary>
	/// ResetUI runs first so the current step is finished with skipAdvance; setting kNone
	/// afterwards lets any later step pass ShowStep's "already past" check.
	/// </summary>
	public void Restart() {
		ResetWindow();
		m_currentStep = BacktalkTypes.eBTTutorialStep.kNone;
	}

	public void UpdateControlType() {
		T_408CFC35.SetSprite(m_bottomIcon, eGameInput.kBTTutorialContinue, true);
		m_bottomIcon.gameObject.SetActive(m_needsContinue);
		m_bottomTable.Reposition();
	}

	public void ShowNextStep() {
		if (InTutorial) {
			// The next step is the next ordinal; the enum must have a defined step there, or the
			// switch in ShowStep matches nothing.
			ShowStep((BacktalkTypes.eBTTutorialStep)((int)m_currentStep + 1));
		}
	}

	public void ShowStep(BacktalkTypes.eBTTutorialStep step) {
		// Done markers skip the seen check so they always reach CloseWindow.
		if (step != BacktalkTypes.eBTTutorialStep.kDone && step != BacktalkTypes.eBTTutorialStep.kE2Done && step != BacktalkTypes.eBTTutorialStep.kE3Done) {
			// continue until unseen step
			if (step <= m_currentStep || T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(c_flagPrefix + step.ToString())) {
				// current/seen step recieved so don't show
				return;
			}
		}

		// Clears the previous step's texts, callouts and wait flags before the new step is set up.
		ResetUI();

		m_currentStep = step;
		bool pauseAndShow = false;
		bool waitForVoice = false;
		bool waitForChoices = false;
		bool showFailure = false;
		bool showNames = false;

		switch (step) {
			case BacktalkTypes.eBTTutorialStep.kStarted:
				m_topLabel.text = "You've started a Backtalk challenge.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_START_BT";
				m_topIcon.gameObject.SetActive(true);
				pauseAndShow = true;
				// Detaches ChosenTweenFinished from the first choice's chosen tween so its finish
				// handling waits; StepDone for kStarted reattaches it and calls it directly.
				if (m_dialogWindow.m_choiceUI.m_choices[0].m_chosenTween.m_tweens.Length > 0) {
					m_dialogWindow.m_choiceUI.m_choices[0].m_chosenTween.m_tweens[0].RemoveOnFinished(m_dialogWindow.m_choiceUI.m_choices[0].ChosenTweenFinished);
				}
				break;
			case BacktalkTypes.eBTTutorialStep.kDescription:
				m_topLabel.text = "In Backtalk, you use argument and insult to get someone to do what you want.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_DESCRIPTION";
				m_topIcon.gameObject.SetActive(true);
				waitForVoice = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kBedtime:
				m_topLabel.text = "To succeed, pay attention to what your opponent says...";
				m_topLabel.textKey = "BTTUTORIAL_CODE_PAY_ATTENTION";
				m_topIcon.gameObject.SetActive(true);
				// Highlights the marked word of the current subtitle with callout 0, mirrors the
				// subtitle into the overlay at the same spot, then copies the highlight to
				// callouts 1 and 2.
				SetupCallout(m_subtitleWindow.m_speech, m_callouts[0], m_calloutTweens[0], m_subtitleWindow.transform);
				m_subtitle.text = m_subtitleWindow.m_speech.text;
				m_subtitle.textSheet = m_subtitleWindow.m_speech.textSheet;
				m_subtitle.textKey = m_subtitleWindow.m_speech.textKey;
				m_subtitle.transform.localPosition = m_subtitleWindow.m_speech.transform.localPosition;
				DuplicateCallout(0, 1, 2);
				waitForVoice = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kBedtimeChoices:
				m_topLabel.text = "Then pick a comeback that reflects their words back at them.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_COMEBACK";
				m_topIcon.gameObject.SetActive(true);
				waitForChoices = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kCute:
				m_topLabel.text = "Again, listen to the opponent's words.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_LISTEN";
				m_topIcon.gameObject.SetActive(true);
				SetupCallout(m_subtitleWindow.m_speech, m_callouts[0], m_calloutTweens[0], m_subtitleWindow.transform);
				m_subtitle.text = m_subtitleWindow.m_speech.text;
				m_subtitle.textSheet = m_subtitleWindow.m_speech.textSheet;
				m_subtitle.textKey = m_subtitleWindow.m_speech.textKey;
				m_subtitle.transform.localPosition = m_subtitleWindow.m_speech.transform.localPosition;
				DuplicateCallout(0, 1, 2);
				waitForVoice = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kCuteChoices:
				m_topLabel.text = "Respond before the timer runs out.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_TIMER";
				m_topIcon.gameObject.SetActive(true);
				waitForChoices = true;
				// Only this step shows the timer label; Update mirrors the dialog's timer into
				// m_timerSprites while this step is current.
				backtalkManager.m_pointsTimer.Init(c_tutorialTimerDuration);
				m_timerLabel.gameObject.SetActive(true);
				break;
			case BacktalkTypes.eBTTutorialStep.kPlayground:
				m_topLabel.text = "Sometimes the right choices are more difficult to pick out. Here, 'playground' is a good response to 'kid'.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_RESPONSE";
				m_topIcon.gameObject.SetActive(true);
				waitForChoices = true;
				backtalkManager.m_pointsTimer.Init(c_tutorialTimerDuration);
				break;
			case BacktalkTypes.eBTTutorialStep.kFailure:
				m_topLabel.text = "The biker got the upper hand, but don't worry. Chloe's story will just take a slightly different direction.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_FAIL";
				m_topIcon.gameObject.SetActive(true);
				showFailure = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kE2Reminder:
				m_topLabel.text = "To succeed in Backtalk, listen to your opponent and choose a related comeback.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_REMINDER";
				m_topIcon.gameObject.SetActive(true);
				// Reminder steps hide the player and opponent labels; ResetUI shows them again.
				m_playerLabel.gameObject.SetActive(false);
				m_oppLabel.gameObject.SetActive(false);
				waitForVoice = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kE3Reminder:
				m_topLabel.text = "To succeed in Backtalk, listen to your opponent and choose a related comeback.";
				m_topLabel.textKey = "BTTUTORIAL_CODE_REMINDER";
				m_topIcon.gameObject.SetActive(true);
				m_playerLabel.gameObject.SetActive(false);
				m_oppLabel.gameObject.SetActive(false);
				waitForVoice = true;
				break;
			case BacktalkTypes.eBTTutorialStep.kDone:
			case BacktalkTypes.eBTTutorialStep.kE2Done:
			case BacktalkTypes.eBTTutorialStep.kE3Done:
				// m_currentStep already holds the done marker here, so InTutorial is false after
				// closing.
				CloseWindow();
				break;
		}

		// The failure step opens hidden (alpha 0); Update reveals it on the next frame, pausing
		// the game and clearing subtitles.
		if (showFailure) {
			m_pendingFailure = true;
			m_alphaWidget.alpha = 0f;
			m_needsContinue = true;
			OpenWindow();
		}
		// Only kStarted pauses immediately, before any voice or choice wait.
		if (pauseAndShow) {
			T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kTutorial, true);
			UnityStandardAssets._1CC59503E.T_9DE30DF7 music = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
			if (music != null) {
				music.StartEffect(new CriAudioManager.CriPlayParams("TutorialPause", "Global", null, CriAudioManager.ePriorityLevel.High));
			}

			m_needsContinue = true;
			m_stepShowing = true;
			OpenWindow();
		}
		// Captures the voice playing now so Update can wait for it, and keeps the subtitle up so
		// its text stays while the step is shown.
		if (waitForVoice) {
			m_token = m_subtitleWindow.GetCurrentVoice();
			m_tokenID = m_subtitleWindow.GetCurrentVoiceID();
			m_subtitleWindow.m_keepSubtitleUp = true;
			m_waitingForVoice = true;
			m_alphaWidget.alpha = 0f;
			m_needsContinue = true;
			OpenWindow();
		}
		// Opens hidden until the watched choice fills in; no continue prompt, since picking a
		// choice ends these steps through EndStep.
		if (waitForChoices) {
			m_waitingForChoices = true;
			m_watchedChoice = m_dialogWindow.m_btChoiceUI.m_choices[1];
			m_alphaWidget.alpha = 0f;
			m_needsContinue = false;
			OpenWindow();
		}

		// Chosen after the modes above because they set m_needsContinue.
		if (m_needsContinue) {
			m_bottomIcon.gameObject.SetActive(true);
			m_bottomLabel.maxWidth = c_continueLabelWidth;
			m_bottomLabel.text = "Continue";
			m_bottomLabel.textKey = "BTTUTORIAL_UI_CONTINUE";
		}
		else {
			m_bottomIcon.gameObject.SetActive(false);
			m_bottomLabel.maxWidth = c_chooseLabelWidth;
			m_bottomLabel.text = "Choose now.";
			m_bottomLabel.textKey = "BTTUTORIAL_UI_CHOOSENOW";
		}

		// Update overrides this every frame from whether the Backtalk parent is active.
		m_nameAlphaWidget.gameObject.SetActive(showNames);

		m_bottomTable.Reposition();
	}

	/// <summary>
	/// Mirrors the dialog's fade onto the name labels, then runs at most one step branch this
	/// frame.
	/// </summary>
	public void Update() {
		bool btVisible = m_dialogWindow.m_btParent.gameObject.activeInHierarchy;
		m_nameAlphaWidget.gameObject.SetActive(btVisible);
		m_nameAlphaWidget.alpha = m_dialogWindow.m_fadingWidget.alpha;

		if (m_languageDirty) {
			UpdateLanguage();
		}

		// Delayed reveal of the failure step that ShowStep opened hidden.
		if (m_pendingFailure) {
			m_pendingFailure = false;
			T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kTutorial, true);
			m_alphaWidget.alpha = 1f;
			
			UnityStandardAssets._1CC59503E.T_9DE30DF7 music = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
			if (music != null) {
				music.StartEffect(new CriAudioManager.CriPlayParams("TutorialPause", "Global", null, CriAudioManager.ePriorityLevel.High));
			}
			m_subtitleWindow.ClearSubtitles();
			m_stepShowing = true;
		}
		else if (m_waitingForVoice) {
			// A null token means no voice was captured, so the step is revealed at once.
			if (m_token == null || CriSoundInstance.isDonePlaying(m_token.GetVoice(m_tokenID))) {
				m_waitingForVoice = false;
				T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kTutorial, true);
				m_alphaWidget.alpha = 1f;

				// Starts the three subtitle-highlight callouts rising.
				m_calloutTweens[0].ResetTweens(true);
				m_calloutTweens[1].ResetTweens(true);
				m_calloutTweens[2].ResetTweens(true);
				UnityStandardAssets._1CC59503E.T_9DE30DF7 music = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
				if (music != null) {
					music.StartEffect(new CriAudioManager.CriPlayParams("TutorialPause", "Global", null, CriAudioManager.ePriorityLevel.High));
				}
				// Places this panel above the subtitle window by half a window's depth step; e.g.
				// if c_depthPerWindow were 10, the depth is subtitle depth + 5.
				m_panel.depth = m_subtitleWindow.m_panel.depth + (int)(T_E7B3064D.c_depthPerWindow * 0.5f);
				m_bottomTable.Reposition();

				m_stepShowing = true;
			}
		}
		else if (m_waitingForChoices) {
			// Choices count as ready once the watched slot is enabled, active and labelled.
			if (m_watchedChoice.enabled && m_watchedChoice.gameObject.activeInHierarchy && !string.IsNullOrEmpty(m_watchedChoice.m_label.text)) {
				m_waitingForChoices = false;
				m_alphaWidget.alpha = 1f;

					// Bedtime choices pause the game and highlight choices 3 and 0; cute choices
					// highlight 0 and 1 without pausing, so the timer keeps running; playground
					// highlights only choice 3.
					if (m_currentStep == BacktalkTypes.eBTTutorialStep.kBedtimeChoices) {
					T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kTutorial, true);
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[3].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[0].m_label, m_callouts[6], m_calloutTweens[6], m_dialogWindow.transform);
					UnityStandardAssets._1CC59503E.T_9DE30DF7 music = MainCameraUtility.main.gameObject.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();
					if (music != null) {
						music.StartEffect(new CriAudioManager.CriPlayParams("TutorialPause", "Global", null, CriAudioManager.ePriorityLevel.High));
					}
					DuplicateCallout(3, 4, 5);
					DuplicateCallout(6, 7, 8);
				}
				else if (m_currentStep == BacktalkTypes.eBTTutorialStep.kCuteChoices) {
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[0].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[1].m_label, m_callouts[6], m_calloutTweens[6], m_dialogWindow.transform);
					DuplicateCallout(3, 4, 5);
					DuplicateCallout(6, 7, 8);
				}
				else if (m_currentStep == BacktalkTypes.eBTTutorialStep.kPlayground) {
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[3].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					DuplicateCallout(3, 4, 5);
				}

				// Starts every choice callout from index 3 on; those left empty by ResetUI (6 to 8
				// in kPlayground) animate blank text.
				for (int i = 3; i < m_calloutTweens.Length; i++) {
					m_calloutTweens[i].ResetTweens(true);
				}

				m_bottomTable.Reposition();
				m_stepShowing = true;
				m_panel.depth = m_dialogWindow.m_panel.depth + (int)(T_E7B3064D.c_depthPerWindow * 0.5f);
			}
		}
		else if (m_isOpen && m_needsContinue && T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kBTTutorialContinue, true, true, true) == eInputState.kDown) {
			StepDone();
		}
		else if (m_currentStep == BacktalkTypes.eBTTutorialStep.kCuteChoices) {
			float timerValue = m_dialogWindow.m_btTimer.value;
			for (int i = 0; i < m_timerSprites.Length; i++) {
				m_timerSprites[i].fillAmount = timerValue;
			}

			if (!T_A6E913D1.Instance.m_backtalkManager.BacktalkRunning) {
				StepDone();
			}
		}
		else if (m_currentStep == BacktalkTypes.eBTTutorialStep.kPlayground) {
			// When Backtalk stops, the playground step ends and the window closes.
			if (!T_A6E913D1.Instance.m_backtalkManager.BacktalkRunning) {
				StepDone();
				CloseWindow();
			}
		}
		else if (!btVisible && !m_stepShowing && m_currentStep > BacktalkTypes.eBTTutorialStep.kPlayground) {
			CloseWindow();
		}
	}

	public void SetupCallout(T_A243E23D source, T_A243E23D callout, T_4609CBAE tweens, Transform root) {
		// store localized text
		string text = "";
		// Measures the localized string when localization is on, otherwise the label's current
		// text.
		if (T_A7F32A9D.s_useLocalization) {
			text = T_A7F32A9D.Get(source.textKey, source.textSheet);
		}
		else {
			text = source.text;
		}

		int lastClose = text.LastIndexOf(']');
		int start = text.IndexOf(']') + 1;
		int end = text.LastIndexOf('[');

		// if we don't have the marked text, blank out the callout
		if (start < 0 || end < 0 || lastClose < 0) {
			callout.text = string.Empty;
			return;
		}

		callout.text = text.Substring(start, end - start);
		// Removes the markers so the measured widths match the text as displayed.
		text = text.Replace("[*]", string.Empty);
		text = text.Replace("[/*]", string.Empty);
		source.UpdateIdolNguiText();

		string text__ = string.Empty;
		int lineCount;
		int line_num = 0;
		// WrapText writes the wrapped text, lines split by '\n', into text__ and reports how many
		// lines it made.
		IdolNguiText.WrapText(text, ref text__, out lineCount, false);
		string final_line = text;  // set the default to the whole text
		// Walks the wrapped lines to the first one containing the callout word; line_num keeps its
		// index and final_line keeps its text, while a single-line text keeps the whole string.
		if (lineCount > 1) {
			for (int i = 0; i < lineCount; i++) {
				int num__ = text__.IndexOf("\n");
				if (num__ >= 0) {
					final_line = text__.Substring(0, num__);
				}
				else {
					final_line = text__;
				}

				if (final_line.Contains(callout.text)) {
					line_num = i;
					break;
				}

				// Drops the checked line and its newline before testing the next one.
				text__ = text__.Substring(num__ + 1);
			}
		}

		// the size of the original callout textarea
	    var nguiTextAreaSize = source.CalculatePrintedSize(text);
	    var textPreHighlightSize = source.CalculatePrintedSize(final_line);

		// This measures the part of the matched line after the highlighted word, used to step back
		// from the line's right edge. If the callout text is not on final_line, IndexOf returns -1
		// and nothing after the word is measured.
		int calloutIndex = final_line.IndexOf(callout.text);
		var finalLinePreCalloutSize = source.CalculatePrintedSize(calloutIndex < 0 ? string.Empty : final_line.Substring(calloutIndex + callout.text.Length));

		callout.UpdateIdolNguiText();
		var highlightedTextSize = source.CalculatePrintedSize(callout.text);

		// determine the upper-left coordinate of the next highlight's pos, adjusted
		Vector3 offset = Vector3.one;
		// With line width 200, 40 after the word and a word 30 wide, the x offset is 100-40-15=45
		// for centred pivots, 200-40-15=145 for left pivots and -40-15=-55 for right pivots.
		switch (source.pivot) {
			case UIWidget.Pivot.Center:
				offset.x = textPreHighlightSize.x * 0.5f - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -(nguiTextAreaSize.y * 0.5f);
				break;
			case UIWidget.Pivot.Bottom:
				offset.x = textPreHighlightSize.x * 0.5f - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = nguiTextAreaSize.y / lineCount * (lineCount - (line_num + 1));
				break;
			case UIWidget.Pivot.Top:
				offset.x = textPreHighlightSize.x * 0.5f - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -nguiTextAreaSize.y;
				break;

			case UIWidget.Pivot.Left:
				offset.x = textPreHighlightSize.x - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -(nguiTextAreaSize.y * 0.5f);
				break;
			case UIWidget.Pivot.BottomLeft:
				offset.x = textPreHighlightSize.x - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = nguiTextAreaSize.y / lineCount * (lineCount - (line_num + 1));
				break;
			case UIWidget.Pivot.TopLeft:
				offset.x = textPreHighlightSize.x - finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -nguiTextAreaSize.y;
				break;

			case UIWidget.Pivot.Right:
				offset.x = -finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -(nguiTextAreaSize.y * 0.5f);
				break;
			case UIWidget.Pivot.BottomRight:
				offset.x = -finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = nguiTextAreaSize.y / lineCount * (lineCount - (line_num + 1));
				break;
			case UIWidget.Pivot.TopRight:
				offset.x = -finalLinePreCalloutSize.x - highlightedTextSize.x * 0.5f;
				offset.y = -nguiTextAreaSize.y;
				break;
		}

		// Adds parent local positions up to root, stopping at the first anchored widget, so the
		// callout is placed relative to that level.
		Vector3 position = source.transform.localPosition;
		for(Transform parent = source.transform.parent; parent != null && parent != root; parent = parent.parent) {
			UIWidget widget = parent.GetComponent<UIWidget>();
			if (widget != null && widget.isAnchored) {
				break;
			}
			position += parent.localPosition;
		}

		callout.transform.localPosition = offset + position;

		// Re-aims each position tween at the new spot so the rise starts from the placed callout.
		for (int i = 0; i < tweens.m_tweens.Length; i++) {
			if (tweens.m_tweens[i] is TweenPosition) {
				TweenPosition tween = tweens.m_tweens[i] as TweenPosition;
				tween.from = callout.transform.localPosition;
				tween.to = callout.transform.localPosition + s_calloutTweenOffset;
			}
		}
	}

	/// <summary>
	/// Copies text, position and position-tween endpoints from one callout to two others, matching
	/// tweens by index, so each copy's tween array must line up with the source's.
	/// </summary>
	public void DuplicateCallout(int source, int firstCopy, int secondCopy) {
		m_callouts[firstCopy].text = m_callouts[source].text;
		m_callouts[secondCopy].text = m_callouts[source].text;
		m_callouts[firstCopy].transform.localPosition = m_callouts[source].transform.localPosition;
		m_callouts[secondCopy].transform.localPosition = m_callouts[source].transform.localPosition;

		for (int i = 0; i < m_calloutTweens[source].m_tweens.Length; i++) {
			if (m_calloutTweens[source].m_tweens[i] is TweenPosition) {
				TweenPosition sourceTween = m_calloutTweens[source].m_tweens[i] as TweenPosition;
				TweenPosition firstTween = m_calloutTweens[firstCopy].m_tweens[i] as TweenPosition;
				firstTween.from = sourceTween.from;
				firstTween.to = sourceTween.to;
				TweenPosition secondTween = m_calloutTweens[secondCopy].m_tweens[i] as TweenPosition;
				secondTween.from = sourceTween.from;
				secondTween.to = sourceTween.to;
			}
		}
	}

	/// <summary>
	/// Called from outside when a choice is picked; only the three choice steps end this way.
	/// </summary>
	public void EndStep() {
		if (m_currentStep == BacktalkTypes.eBTTutorialStep.kBedtimeChoices || m_currentStep == BacktalkTypes.eBTTutorialStep.kCuteChoices || m_currentStep == BacktalkTypes.eBTTutorialStep.kPlayground) {
			StepDone();
		}
	}

	/// <summary>
	/// skipAdvance comes from ResetUI(true): it finishes the step without advancing or setting
	/// flags.
	/// </summary>
	public void StepDone(bool skipAdvance = false) {
		m_subtitleWindow.m_keepSubtitleUp = false;
		UnityStandardAssets._1CC59503E.T_9DE30DF7 music = MainCameraUtility.main.GetComponent<UnityStandardAssets._1CC59503E.T_9DE30DF7>();

		switch (m_currentStep) {
			case BacktalkTypes.eBTTutorialStep.kStarted:
				// Restores and fires the first choice's finish handling that ShowStep detached for
				// kStarted.
				if (m_dialogWindow.m_choiceUI.m_choices[0].m_chosenTween.m_tweens.Length > 0) {
					m_dialogWindow.m_choiceUI.m_choices[0].m_chosenTween.m_tweens[0].AddOnFinished(m_dialogWindow.m_choiceUI.m_choices[0].ChosenTweenFinished);
				}
				m_dialogWindow.m_choiceUI.m_choices[0].ChosenTweenFinished();
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				CloseWindow();
				break;
			case BacktalkTypes.eBTTutorialStep.kBedtime:
				m_subtitleWindow.ClearSubtitles();
				m_subtitle.text = string.Empty;
				// Shows the next choices before advancing, so kBedtimeChoices finds the choice
				// slots being filled.
				T_A6E913D1.Instance.m_backtalkManager.ShowNextChoices();
				if (!skipAdvance) {
					ShowNextStep();
				}
				else {
					T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
					if (music != null) {
						music.StopEffect();
					}
					ResetUI();
				}
				break;
			case BacktalkTypes.eBTTutorialStep.kBedtimeChoices:
				if (!skipAdvance) {
					// On a normal finish, moves the narrative graph on to the next
					// CustomizationNode.
					Narrative.Flow.CustomizationNode nextNode = T_A6E913D1.Instance.m_graphManager.GetNextOfType<Narrative.Flow.CustomizationNode>();
					T_A6E913D1.Instance.m_graphManager.SetNextAndExitCurrent(nextNode);
				}
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				ResetUI();
				break;
			case BacktalkTypes.eBTTutorialStep.kCute:
				m_subtitleWindow.ClearSubtitles();
				m_subtitle.text = string.Empty;
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				if (!skipAdvance) {
					ShowNextStep();
				}
				else {
					ResetUI();
				}
				break;
			case BacktalkTypes.eBTTutorialStep.kFailure:
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				if (!skipAdvance) {
					ShowNextStep();
				}
				break;
			case BacktalkTypes.eBTTutorialStep.kCuteChoices:
				// Puts the points timer back on the normal drain rate after the 20-unit tutorial
				// setting.
				backtalkManager.m_pointsTimer.Init(backtalkManager.DrainRate);
				m_dialogWindow.m_btTimerSprite.alpha = 1f;
				if (music != null) {
					music.StopEffect();
				}
				m_timerLabel.gameObject.SetActive(false);
				ResetUI();
				break;
			case BacktalkTypes.eBTTutorialStep.kPlayground:
				backtalkManager.m_pointsTimer.Init(backtalkManager.DrainRate);
				m_dialogWindow.m_btTimerSprite.alpha = 1f;
				if (music != null) {
					music.StopEffect();
				}
				ResetUI();
				break;
			case BacktalkTypes.eBTTutorialStep.kE2Reminder:
			case BacktalkTypes.eBTTutorialStep.kE3Reminder:
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				if (!skipAdvance) {
					// Marks the reminder as seen so ShowStep skips it later.
					T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(c_flagPrefix + m_currentStep.ToString(), true);
					ShowNextStep();
				}
				break;
			default:
				T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kTutorial, false);
				if (music != null) {
					music.StopEffect();
				}
				ResetUI();
				break;
		}

		m_bottomTable.Reposition();
		// Lets Update's last branch close the window once the Backtalk UI hides.
		m_stepShowing = false;
	}

	/// <summary>
	/// Copies the subtitle's font metrics to the overlay subtitle and callouts 0 to 2, and
	/// re-places the highlight if Backtalk is already running.
	/// </summary>
	public void UpdateSubtitleSize(T_2F0DA2D9 subtitleWindow) {
		m_subtitleWindow = subtitleWindow;
		m_subtitle.transform.localPosition = m_subtitleWindow.m_speech.transform.localPosition;
		m_subtitle.fontSize = m_subtitleWindow.m_speech.fontSize;
		m_subtitle.floatSpacingX = m_subtitleWindow.m_speech.floatSpacingX;
		m_subtitle.floatSpacingY = m_subtitleWindow.m_speech.floatSpacingY;
		m_subtitle.useFloatSpacing = m_subtitleWindow.m_speech.useFloatSpacing;
		m_subtitle.outlineWidth = m_subtitleWindow.m_speech.outlineWidth;
		for (int i = 0; i < 3; i++) {
			m_callouts[i].fontSize = m_subtitle.fontSize;
			m_callouts[i].floatSpacingX = m_subtitle.floatSpacingX;
			m_callouts[i].floatSpacingY = m_subtitle.floatSpacingY;
			m_callouts[i].useFloatSpacing = m_subtitle.useFloatSpacing;
			m_callouts[i].outlineWidth = m_subtitle.outlineWidth;
		}
		if (T_A6E913D1.Instance.m_backtalkManager != null && T_A6E913D1.Instance.m_backtalkManager.BacktalkRunning) {
			SetupCallout(subtitleWindow.m_speech, m_callouts[0], m_calloutTweens[0], subtitleWindow.transform);
			DuplicateCallout(0, 1, 2);
		}
	}

	public void LanguageChanged() {
		m_languageDirty = true;
	}

	public void UpdateLanguage() {
		m_languageDirty = false;
		// A non-empty overlay subtitle means a subtitle-highlight step; otherwise text in callout
		// 4 means choice callouts are showing.
		if (!string.IsNullOrEmpty(m_subtitle.text)) {
			SetupCallout(m_subtitleWindow.m_speech, m_callouts[0], m_calloutTweens[0], m_subtitleWindow.transform);
			DuplicateCallout(0, 1, 2);
		}
		else if (!string.IsNullOrEmpty(m_callouts[4].text)) {
			switch (m_currentStep) {
				case BacktalkTypes.eBTTutorialStep.kBedtimeChoices:
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[3].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					// The second choice callout is placed only if the first one found a marked
					// word.
					if (!string.IsNullOrEmpty(m_callouts[3].text)) {
						SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[0].m_label, m_callouts[6], m_calloutTweens[6], m_dialogWindow.transform);
						DuplicateCallout(3, 4, 5);
						DuplicateCallout(6, 7, 8);
					}
					break;
				case BacktalkTypes.eBTTutorialStep.kCuteChoices:
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[0].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					if (!string.IsNullOrEmpty(m_callouts[3].text)) {
						SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[1].m_label, m_callouts[6], m_calloutTweens[6], m_dialogWindow.transform);
						DuplicateCallout(3, 4, 5);
						DuplicateCallout(6, 7, 8);
					}
					break;
				case BacktalkTypes.eBTTutorialStep.kPlayground:
					SetupCallout(m_dialogWindow.m_btChoiceUI.m_choices[3].m_label, m_callouts[3], m_calloutTweens[3], m_dialogWindow.transform);
					if (!string.IsNullOrEmpty(m_callouts[3].text)) {
						DuplicateCallout(3, 4, 5);
					}
					break;
			}
		}
	}

	/// <summary>
	/// Resolves the subtitle and dialog windows on first use; with finishStep it first ends the
	/// current step without advancing.
	/// </summary>
	public void ResetUI(bool finishStep = false) {
		if (m_subtitleWindow == null) {
			m_subtitleWindow = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
		}
		if (m_dialogWindow == null) {
			m_dialogWindow = T_E7B3064D.Singleton.GetWindow<DialogWindow>("DialogWindow");
		}
		if (finishStep && CurrentStep != BacktalkTypes.eBTTutorialStep.kNone) {
			StepDone(true);
		}
		m_waitingForVoice = false;
		m_waitingForChoices = false;
		m_pendingFailure = false;
		m_needsContinue = false;
		m_alphaWidget.alpha = 1f;
		m_topLabel.text = string.Empty;
		m_topIcon.gameObject.SetActive(false);
		m_bottomLabel.text = string.Empty;
		m_bottomLabel.textKey = string.Empty;
		m_bottomIcon.gameObject.SetActive(false);
		m_subtitle.text = string.Empty;
		m_timerLabel.gameObject.SetActive(false);
		m_playerLabel.gameObject.SetActive(true);
		m_oppLabel.gameObject.SetActive(true);
		for (int i = 0; i < m_callouts.Length; i++) {
			m_callouts[i].text = string.Empty;
		}
		for (int i = 0; i < m_calloutTweens.Length; i++) {
			m_calloutTweens[i].ResetTweens(false);
		}
		for (int i = 0; i < m_timerTweens.Length; i++) {
			m_timerTweens[i].ResetTweens(false);
			m_timerTweens[i].gameObject.SetActive(false);
		}
		if (m_dialogWindow != null) {
			m_dialogWindow.m_btTimerSprite.alpha = 1f;
		}
		m_bottomTable.Reposition();
	}

	/// <summary>
	/// Ends any running step and clears the overlay; the name labels stay hidden until Update shows
	/// them.
	/// </summary>
	public override void ResetWindow() {
		base.ResetWindow();
		ResetUI(true);
		m_nameAlphaWidget.gameObject.SetActive(false);
	}

	void OnDestroy() {
		UICamera.onSchemeChange -= UpdateControlType;
	}
}
