/*
 * Runs a state machine command chosen by keywords anywhere in its flag list. The branches are
 * tested in a fixed order and the first keyword found wins, so a list holding both "open" and
 * "minorchoice" only opens. Inside the open branch, journal beats phone or sms, which beats the
 * tutorial keywords. A list with no known keyword fires an event callback named by its first flag,
 * and a null list acts only for STModeHeader.
 */
using StateMachine;
using Utilities;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class STGeneralCommand : STCommandBase
{
	/// <summary>
	/// Keywords are matched with List.Contains, which is an exact, case-sensitive string
	/// comparison.
	/// </summary>
	private const string c_ModeHeader = "modeheader";
	private const string c_TrigModeHeader = "triggermodeheader";
	private const string c_DialogUnlocked = "dialogunlocked";
	private const string c_RefreshFreeroam = "refreshfreeroam";
	private const string c_Journal = "journal";
	private const string c_SMS = "sms";
	private const string c_Open = "open";
	private const string c_Phone = "phone";
	private const string c_Show = "show";
	private const string c_Hide = "hide";
	private const string c_Burner = "burner";

	// invokes tutorial windows
	private const string c_LessonTutorial1 = "tutorial1";
	/// <summary>
	/// Each tutorial keyword maps to one lesson and episode pair in the open branch below; several
	/// keywords share a lesson across episodes.
	/// </summary>
	private const string c_LessonTutorial2 = "tutorial2";
	private const string c_LessonTutorial3 = "tutorial3";
	private const string c_LessonTutorial4 = "tutorial4";
	private const string c_LessonTutorial5 = "tutorial5";
	private const string c_LessonTutorial6 = "tutorial6";
	private const string c_LessonTutorial7 = "tutorial7";
	private const string c_LessonTutorial8 = "tutorial8";
	private const string c_LessonTutorial9 = "tutorial9";
	private const string c_LessonTutorial10 = "tutorial10";
	private const string c_LessonTutorial11 = "tutorial11";
	private const string c_LessonTutorialTelescope = "tutorial_telescope";
	private const string c_LessonTutorialClose = "tutorial_close";
	private const string c_MinorChoice = "minorchoice";

	private const string c_SetFlag = "setflag";

	private const string c_ResetHintTimer = "resethinttimer";
	/// <summary>
	/// Keyword tokens. Depending on the branch, the other tokens are arguments such as a hotspot
	/// name, a flag name and value, or callback text.
	/// </summary>
	public List<System.String> flags { get; set; }

	public override void Do(GameStateModel model)
	{
		if (flags != null)
		{
			// Check to see if this is a ModeHeader type
			if (flags.Contains(c_ModeHeader))
			{
				T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(true);
			}
			else if (flags.Contains(c_DialogUnlocked))
			{
				// Every other flag is appended with a trailing space, so flags "dialogunlocked"
				// and "cafe" give "New Dialog Unlockedcafe ".
				string message = "New Dialog Unlocked";

				for (int i = 0; i < flags.Count; ++i)
				{
					if (flags[i].Equals(c_DialogUnlocked) == false) {
						message += flags[i] + " ";
					}
				}

				T_A6E913D1.Instance.m_dawnUI.NewDialogAvailable(message);
			}
			else if (flags.Contains(c_RefreshFreeroam))
			{
				// Acts only when the current graph node's mode object is a T_A0855345; otherwise
				// the command does nothing.
				_169E4A3E._165972D5F.T_F21F6473 graphNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode;

				if (graphNode != null)
				{
					_15C6DD6D9.T_A0855345 freeroamMode = graphNode.modeObject as _15C6DD6D9.T_A0855345;

					if (freeroamMode != null)
					{
						// Exactly two flags means the second one names the single hotspot to
						// refresh, so "refreshfreeroam", "door" refreshes only door. With any
						// other count, all current hotspots are refreshed.
						if (flags.Count == 2)
							freeroamMode.RefreshSpecificHotspot(flags[1]);
						else
							freeroamMode.RefreshCurrentHotspots();
					}
				}
			}
			else if (flags.Contains(c_TrigModeHeader))
			{
				// Uses the same node and mode lookup as the refresh branch, but asks the mode to
				// evaluate its mode header.
				_169E4A3E._165972D5F.T_F21F6473 graphNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode;

				if (graphNode != null)
				{
					_15C6DD6D9.T_A0855345 freeroamMode = graphNode.modeObject as _15C6DD6D9.T_A0855345;

					if (freeroamMode != null)
					{
						freeroamMode.EvaluateModeHeader();
					}
				}
			}
			else if (flags.Contains(c_Open))
			{
				// Picks one target to open; "open" with no recognized target does nothing.
				if (flags.Contains(c_Journal))
				{
					if (T_A6E913D1.Instance != null)
					{
						T_A6E913D1.Instance.m_dawnUI.OpenJournal(null);
					}
				}
				else if (flags.Contains(c_Phone) || flags.Contains(c_SMS))
				{
					if(T_A6E913D1.Instance != null)
					{
						// "burner" selects the burner SMS view; otherwise the journal opens on
						// SMS.
						if (flags.Contains(c_Burner))
						{
							T_A6E913D1.Instance.m_dawnUI.OpenBurnerSMS();
						}
						else
						{
							T_A6E913D1.Instance.m_dawnUI.OpenJournalToSMS();
						}
					}
				}
				else if (flags.Contains(c_LessonTutorial1))
				{

					// Each tutorial branch first opens the shared TutorialWindow and then sets its
					// lesson and episode.
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kWalk, T_64B68373.eCurrentEpisode.kE1);
				}
				else if (flags.Contains(c_LessonTutorial2))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kObjective, T_64B68373.eCurrentEpisode.kE1);
				}
				else if (flags.Contains(c_LessonTutorial3))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kCamera, T_64B68373.eCurrentEpisode.kE2);
				}
				else if (flags.Contains(c_LessonTutorial4))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kWalk, T_64B68373.eCurrentEpisode.kE2);
				}
				else if (flags.Contains(c_LessonTutorial5))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kObjective, T_64B68373.eCurrentEpisode.kE2);
				}
				else if (flags.Contains(c_LessonTutorial6))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kWalk, T_64B68373.eCurrentEpisode.kE3);
				}
				else if (flags.Contains(c_LessonTutorial7))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kObjective, T_64B68373.eCurrentEpisode.kE3);
				}
				else if (flags.Contains(c_LessonTutorial8))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kRun, T_64B68373.eCurrentEpisode.kE3);
				}
				else if (flags.Contains(c_LessonTutorial9))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kCustomizationCamera, T_64B68373.eCurrentEpisode.kE1);
				}
				else if (flags.Contains(c_LessonTutorial10))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kCustomizationCamera, T_64B68373.eCurrentEpisode.kE2);
				}
				else if (flags.Contains(c_LessonTutorial11))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kCustomizationCamera, T_64B68373.eCurrentEpisode.kE3);
				}
				else if (flags.Contains(c_LessonTutorialTelescope))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kTelescope, T_64B68373.eCurrentEpisode.kE4);
				}
				else if (flags.Contains(c_LessonTutorialClose))
				{
					T_E7B3064D.Singleton.OpenWindow("TutorialWindow", true);
					T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow").SetTutorial(T_64B68373.eCurrentLesson.kCloseWindow, T_64B68373.eCurrentEpisode.kE4);
				}
			}
			else if (flags.Contains(c_MinorChoice))
			{
				if (T_A6E913D1.Instance != null)
				{
					T_A6E913D1.Instance.m_dawnUI.MinorChoiceMade();
				}
			}
			else if (flags.Contains(c_SetFlag))
			{
				// Needs a current model. The flag name and value are read from the two tokens
				// after the keyword.
				if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager.CurrentModelExists() == true)
				{
					var flagIndex = flags.IndexOf(c_SetFlag);
					bool result;

					// Both tokens must exist and the value must parse as a bool. For example,
					// "setflag", "doorOpen", "true" sets doorOpen to true, while "yes" or a
					// missing token leaves the model unchanged.
					if (flagIndex + 2 < flags.Count && bool.TryParse(flags[flagIndex + 2], out result) == true)
					{
						T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(flags[flagIndex + 1], result);
					}
				}
			}
			else if (flags.Contains(c_Show))
			{
				// Only the burner notification is handled; "show" without "burner" does nothing.
				if (flags.Contains(c_Burner)) {
					T_A6E913D1.Instance.m_dawnUI.ShowBurnerNotification();
				}
			}
			else if (flags.Contains(c_Hide))
			{
				if (flags.Contains(c_Burner)) {
					T_A6E913D1.Instance.m_dawnUI.HideBurnerNotification();
				}
			}
			else if (flags.Contains(c_ResetHintTimer))
			{
				// Resumes only when a hint ambient exists, is neither paused nor finished, and its
				// current triggerable is a T_754F058A.
				if (_15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient != null && !_15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient.isPaused && !_15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient.Finished)
				{
					_15C6DD6D9.T_754F058A temp = _15C6DD6D9.T_D5E5C3A6.CurrentHintAmbient.CurrentTriggerable as _15C6DD6D9.T_754F058A;
					if (temp != null) {
						temp.Resume();
					}
				}
			}
			else
			{
				// The first flag names the callback, the rest are joined into its argument
				System.String callbackArgs = string.Empty;

				// The remaining flags are joined by single spaces, so "onTalk", "a", "b" fires
				// onTalk with "a b"; a lone flag fires with an empty string.
				if (flags.Count > 1)
				{
					StringBuilder builder = new StringBuilder();

					for (var i = 1; i < flags.Count; ++i)
					{
						builder.Append(flags[i]);
						// The separator is skipped after the last token so the text has no
						// trailing space.
						if (i < flags.Count - 1)
						{
							builder.Append(" ");
						}
					}

					callbackArgs = builder.ToString();
				}

				T_A6E913D1.Instance.m_eventManager.FireCallbacks(flags[0], callbackArgs);
			}
		}
		else
		{
			// If we're a ModeHeader we'll have null flags, so check and execute
			if (this is STModeHeader)
			{
				// A null flag list acts only for STModeHeader, which starts mode header execution
				// just like the "modeheader" keyword.
				T_A6E913D1.Instance.m_gameModeManager.SetExecuteModeHeader(true);
			}
		}
	}
}

// We have a derived class to determine if it is a ModeHeader script at compile-time
public class STModeHeader : STGeneralCommand
{

}
