/*
 * Keeps one label showing an instruction prompt for a stored lesson and episode, worded for the
 * active input scheme. SetMessage stores the lesson and episode, then rebuilds the text at once.
 * Start hooks the same rebuild to scheme-change and language-change notifications, and OnDestroy
 * removes both hooks, so the label follows device and language switches without another SetMessage
 * call. RefreshMessage either loads a localized template by key or writes a fixed English
 * sentence, depending on a static flag. It then swaps bracketed placeholder tokens for device
 * tokens or for inline strings of bound game inputs.
 */
using System;
using UnityEngine;

public class ControlsController : MonoBehaviour
{
	/// <summary>
	/// Label whose text RefreshMessage overwrites. It is public and is never assigned in this
	/// class, so it must be set from outside before any rebuild runs, because every branch writes
	/// to it without a null check.
	/// </summary>
	public UILabel m_uiButtonLabel;

	/// <summary>
	/// Lesson from the last SetMessage call, and the first thing RefreshMessage branches on. Before
	/// SetMessage runs, it holds the enum's default value.
	/// </summary>
	private T_64B68373.eCurrentLesson m_currentLesson;

	/// <summary>
	/// Episode from the last SetMessage call. Only the interact, customization-camera,
	/// customization-interact and telescope lessons read it; walk, camera, run, objective and
	/// close-window ignore it in both halves of RefreshMessage.
	/// </summary>
	private T_64B68373.eCurrentEpisode m_currentEpisode;

	/// <summary>
	/// Start only subscribes and does not call RefreshMessage itself. The label therefore changes
	/// only after SetMessage or after one of these notifications fires, and a notification arriving
	/// first rebuilds from the default lesson and episode.
	/// </summary>
	private void Start()
	{
		// A scheme change re-runs the whole selection, so the placeholders are re-substituted for
		// the newly active device instead of keeping stale tokens.
		UICamera.onSchemeChange += RefreshMessage;
		// A language change re-runs the selection too, so localized templates are fetched again
		// with Get in the new language and the substitutions are re-applied.
		T_A7F32A9D.RegisterLanguageChanged(RefreshMessage);
	}

	/// <summary>
	/// Sole public way to change what is shown. Calling it again replaces the stored pair, and
	/// later scheme or language notifications rebuild from that newest pair.
	/// </summary>
	public void SetMessage(T_64B68373.eCurrentLesson lesson, T_64B68373.eCurrentEpisode episode)
	{
		m_currentLesson = lesson;
		m_currentEpisode = episode;
		// The rebuild runs synchronously here, so the label is correct as soon as SetMessage
		// returns, whatever scheme is active.
		RefreshMessage();
	}

	/// <summary>
	/// Rebuilds the label from the stored lesson and episode, the static localization flag and the
	/// current control scheme. Both halves test the lessons in the same order. Within each lesson,
	/// the Controller test that also requires a kPS3 or kPS4 control type comes before the plain
	/// Controller test; reversed, the plain test would catch those devices too. Any lesson, episode
	/// or scheme with no matching branch leaves the label's previous text in place.
	/// </summary>
	private void RefreshMessage()
	{
		// When the flag is set, the text starts from keyed templates fetched through Get.
		// Otherwise the else-if chain after this block writes hard-coded English, so a lesson
		// handled in only one half changes nothing in the other mode.
		if (T_A7F32A9D.s_useLocalization)
		{
			if (m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
			{
				// The template is loaded first and then edited in place. The [Button] token is
				// replaced according to the scheme, and for any scheme other than Controller or
				// KeyboardMouse the template is shown with [Button] left in it.
				m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_WALK");
				// GetControlType is queried through the instance's input manager and may be called
				// twice, once for kPS3 and once for kPS4. The && short-circuits, so it is not
				// called at all when the scheme is not Controller.
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					// String.Replace swaps every occurrence and returns the string unchanged when
					// the template has no [Button], so templates without that token pass through
					// untouched.
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PL]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					// Plain Controller branch, reached only for control types other than kPS3 and
					// kPS4, because the test above already took those.
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XL]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					// Keyboard uses the live bindings, concatenated with no separator in the order
					// YPositive, XNegative, YNegative, XPositive. Example: inline strings A, B, C
					// and D give the template with ABCD in place of [Button].
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", T_408CFC35.GetInlineString(eGameInput.kMovementYPositive) + T_408CFC35.GetInlineString(eGameInput.kMovementXNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementYNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementXPositive));
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
			{
				// Same three-way device pattern as walk, with its own key and its own device
				// tokens.
				m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_CAMERA");
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					// Keyboard-and-mouse gets the fixed [MOUSE] token here rather than a binding
					// lookup, unlike the walk and run lessons.
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[MOUSE]");
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kRun)
			{
				// Run follows the same pattern; only the keyboard case depends on a binding.
				m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_RUN");
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PR2]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XR2]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					// The single jog binding's inline string replaces [Button], so rebinding that
					// input changes the text on the next refresh.
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", T_408CFC35.GetInlineString(eGameInput.kJog));
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
			{
				// Interact picks the device first and then the episode, pairing each with its own
				// key. An episode other than kE1, kE2 or kE3 matches nothing and leaves the
				// previous text.
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
					{
						// Episode kE1 loads a key named for walking even though this is the
						// interact lesson. Only the [Button] token is then replaced.
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_WALK_CONSOLE");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PAD]");
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_CONSOLE");
						// Four device tokens are concatenated into one replacement for the single
						// [Button] placeholder.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PAU][PAD][PAL][PAR]");
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_CONSOLE_E3");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PAD]");
					}
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					// Non-kPS3/kPS4 controller branch. It mirrors the branch above key for key,
					// differing only in the token values.
					if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_WALK_CONSOLE");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XAD]");
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_CONSOLE");
						// Same four-token concatenation as the branch above, with this branch's
						// token set.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XAU][XAD][XAL][XAR]");
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_CONSOLE_E3");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XAD]");
					}
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					// Keyboard templates use two placeholders, [Button1] and [Button2], each
					// filled from a binding. A template missing either token is simply left as is
					// at that step.
					if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_WALK_PC");
						// [Button1] is always the interact binding in all three keyboard episodes;
						// only [Button2] varies.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", T_408CFC35.GetInlineString(eGameInput.kInteract));
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button2]", T_408CFC35.GetInlineString(eGameInput.kActionDown));
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_PC");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", T_408CFC35.GetInlineString(eGameInput.kInteract));
						// The four action bindings are joined with literal separators in Up, Down,
						// Left, Right order. Example: inline strings U, D, L and R make [Button2]
						// read "U,D,L, or R". These separators come from this code, not from the
						// template.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button2]", T_408CFC35.GetInlineString(eGameInput.kActionUp) + "," + T_408CFC35.GetInlineString(eGameInput.kActionDown) + "," + T_408CFC35.GetInlineString(eGameInput.kActionLeft) + ", or " + T_408CFC35.GetInlineString(eGameInput.kActionRight));
					}
					else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
					{
						// Episode kE3 repeats kE1's two bindings but loads its own key.
						m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_INTERACT_PC_E3");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", T_408CFC35.GetInlineString(eGameInput.kInteract));
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button2]", T_408CFC35.GetInlineString(eGameInput.kActionDown));
					}
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
			{
				// Objective follows the single-placeholder device pattern and ignores the episode.
				m_uiButtonLabel.text = T_A7F32A9D.Get("TUTORIAL_CODE_OBJECTIVE");
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[PL2]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", "[XL2]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					// The keyboard case shows the check-objective binding's inline string.
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", T_408CFC35.GetInlineString(eGameInput.kCheckObjective));
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
			{
				// Customization camera picks the episode first, and each episode loads its own
				// E1_, E2_ or E3_ prefixed key. The replacement target is [Button1], not [Button],
				// and the device tokens are identical across the three episodes.
				if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
				{
					// Inside each episode, the usual device order applies: Controller with kPS3 or
					// kPS4 first, then other Controller types, then KeyboardMouse.
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
					}
				}
				else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
				{
					// Episode kE2 differs from kE1 only in the key loaded.
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
					}
				}
				else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
				{
					// Episode kE3 is likewise identical apart from its key. Any other episode
					// leaves the label unchanged.
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_CAMERA");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
					}
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract)
			{
				// In customization interaction, every episode and scheme builds the same
				// four-binding string; only the key differs per episode. The scheme tests here
				// decide only whether anything is written, so a scheme other than Controller or
				// KeyboardMouse leaves the label unchanged.
				if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
				{
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						// string.Format with "{0}{1}{2}{3}" joins the inline strings in Up, Left,
						// Down, Right order with no separators. Example: inputs yielding U, L, D
						// and R give ULDR.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E1_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						// The keyboard case uses exactly the same bindings and order as the
						// controller cases, so the rendered text depends only on the inline
						// strings.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
				}
				else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
				{
					// Episode kE2 repeats the kE1 logic with its own key.
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E2_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
				}
				else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
				{
					// Episode kE3 repeats it again with its own key.
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						m_uiButtonLabel.text = T_A7F32A9D.Get("E3_TUTORIAL_CODE_CUSTOMIZATION_INTERACTION");
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
					}
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
			{
				// Telescope reacts only to episode kE4; for any other episode this lesson leaves
				// the label as it was.
				if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE4)
				{
					// The template is loaded before the window call below and before the scheme
					// test, so it is in place even when no scheme matches.
					m_uiButtonLabel.text = T_A7F32A9D.Get("E4_TUTORIAL_CODE_TELESCOPE");
					// Every refresh in this state also brings a window, fetched by name and type,
					// to the front. Because scheme and language notifications run the same method,
					// they repeat this call too.
					T_E7B3064D.Singleton.BringToFront(T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow"));
					if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
					{
						// Chained Replace: [Button1] gets a device token first, then [Button2]
						// gets the telescope-left and telescope-right inline strings joined with
						// no separator.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
					{
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
					}
					else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
					{
						// Keyboard fills [Button1] with the fixed [MOUSE] token, while [Button2]
						// still uses the two telescope bindings.
						m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
					}
				}
			}
			else if (m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
			{
				// Close-window blanks the label regardless of scheme or episode.
				m_uiButtonLabel.text = string.Empty;
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kWalk)
		{
			// Non-localized path. It uses the same lesson order, but each single-binding case
			// assigns a complete English sentence with the device token already written in, so
			// nothing is loaded or replaced.
			if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
			{
				// The bracketed token is embedded directly in the literal, matching what the
				// localized branch would substitute for [Button].
				m_uiButtonLabel.text = "Use [PL] to walk";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
			{
				m_uiButtonLabel.text = "Use [XL] to walk";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
			{
				// The keyboard sentence concatenates the four movement bindings in the same order
				// as the localized branch.
				m_uiButtonLabel.text = "Use " + T_408CFC35.GetInlineString(eGameInput.kMovementYPositive) + T_408CFC35.GetInlineString(eGameInput.kMovementXNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementYNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementXPositive) + " to walk";
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kCamera)
		{
			// Camera mirrors the walk structure, with fixed sentences per device.
			if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
			{
				m_uiButtonLabel.text = "Use [PR] to move camera";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
			{
				m_uiButtonLabel.text = "Use [XR] to move camera";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
			{
				// The keyboard sentence embeds [MOUSE] directly, with no binding lookup.
				m_uiButtonLabel.text = "Use [MOUSE] to move camera";
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kRun)
		{
			// Run uses the same device order, with a hold-down sentence.
			if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
			{
				m_uiButtonLabel.text = "Hold down [PR2] to move faster";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
			{
				m_uiButtonLabel.text = "Hold down [XR2] to move faster";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
			{
				// The jog binding's inline string is spliced into the fixed sentence.
				m_uiButtonLabel.text = "Hold down " + T_408CFC35.GetInlineString(eGameInput.kJog) + " to move faster";
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kInteract)
		{
			// Unlike the localized interact branch, this one ignores the episode. It always shows
			// the fence sentence for whichever device matches.
			if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
			{
				m_uiButtonLabel.text = "Approach the fence and press [PAD] to jump it.";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
			{
				m_uiButtonLabel.text = "Approach the fence and press [XAD] to jump it.";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
			{
				// The keyboard sentence splices in two bindings, interact and action-down, in that
				// order.
				m_uiButtonLabel.text = "Approach the fence, hold down " + T_408CFC35.GetInlineString(eGameInput.kInteract) + ", and press " + T_408CFC35.GetInlineString(eGameInput.kActionDown) + " to jump it.";
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kObjective)
		{
			// Objective uses fixed sentences per device.
			if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
			{
				m_uiButtonLabel.text = "Press and hold [PL2] to view your objective.";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
			{
				m_uiButtonLabel.text = "Press and hold [XL2] to view your objective.";
			}
			else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
			{
				// The check-objective binding's inline string is spliced into the sentence.
				m_uiButtonLabel.text = "Press and hold " + T_408CFC35.GetInlineString(eGameInput.kCheckObjective) + " to view your objective.";
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationCamera)
		{
			// Customization camera writes a literal containing [Button1] and then replaces it,
			// which gives the same result as writing the token directly. All three episodes
			// produce identical text for a given device.
			if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
			{
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					// The sentence is assigned first so the Replace on the next line has a
					// placeholder to work on.
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
				}
			}
			else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
			{
				// Episode kE2 produces exactly the same text as kE1.
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
				}
			}
			else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
			{
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]");
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					m_uiButtonLabel.text = "Use [Button1] to select an outfit.";
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]");
				}
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kCustomizationInteract)
		{
			// This branch never consults the control scheme. Each of the three episodes writes the
			// same sentence, with the four action bindings in Up, Left, Down, Right order; any
			// other episode leaves the label unchanged.
			if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE1)
			{
				m_uiButtonLabel.text = "Use [Button1] to try on an outfit";
				// The format call has no separators, so the four inline strings run together, just
				// as in the localized branch.
				m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
			}
			else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE2)
			{
				m_uiButtonLabel.text = "Use [Button1] to try on an outfit";
				m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
			}
			else if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE3)
			{
				m_uiButtonLabel.text = "Use [Button1] to try on an outfit";
				m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", string.Format("{0}{1}{2}{3}", T_408CFC35.GetInlineString(eGameInput.kActionUp), T_408CFC35.GetInlineString(eGameInput.kActionLeft), T_408CFC35.GetInlineString(eGameInput.kActionDown), T_408CFC35.GetInlineString(eGameInput.kActionRight)));
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kTelescope)
		{
			// Telescope again acts only in episode kE4.
			if (m_currentEpisode == T_64B68373.eCurrentEpisode.kE4)
			{
				// The fixed sentence carries both placeholders, which the scheme branches below
				// fill.
				m_uiButtonLabel.text = "Use [Button1] to move the telescope and [Button2] to spin the lens.";
				// The same bring-to-front call as in the localized branch, made on every refresh
				// before the scheme test.
				T_E7B3064D.Singleton.BringToFront(T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow"));
				if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller && (T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS3 || T_A6E913D1.Instance.m_inputManager.GetControlType() == eControlType.kPS4))
				{
					// [Button1] is replaced before [Button2]; each token is replaced
					// independently, so the order does not change the result unless an inline
					// string itself contains [Button2].
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[PR]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[XR]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
				}
				else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
				{
					m_uiButtonLabel.text = m_uiButtonLabel.text.Replace("[Button1]", "[MOUSE]").Replace("[Button2]", string.Format("{0}{1}", T_408CFC35.GetInlineString(eGameInput.kTelescopeLeft), T_408CFC35.GetInlineString(eGameInput.kTelescopeRight)));
				}
			}
		}
		else if (m_currentLesson == T_64B68373.eCurrentLesson.kCloseWindow)
		{
			// Close-window clears the label in this mode too.
			m_uiButtonLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Removes exactly the two handlers Start added, using the same method group, so the removal
	/// finds the matching delegate and the destroyed component is no longer called back.
	/// </summary>
	private void OnDestroy()
	{
		// Without this removal, a scheme change after destruction could still reach RefreshMessage
		// through this subscription.
		UICamera.onSchemeChange -= RefreshMessage;
		// The language registration is undone with the same method, mirroring the
		// RegisterLanguageChanged call in Start.
		T_A7F32A9D.UnregisterLanguageChanged(RefreshMessage);
	}
}
