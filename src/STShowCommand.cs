/*
 * Acts on a named story item according to its group type. Journal pages and character bios are
 * marked unlocked, a journal can be opened to a page, and SMS or any unhandled type shows an SMS
 * notification. Video plays a single movie, posters do nothing, and an empty name only logs a
 * warning.
 */
using StateMachine;
using Utilities;

// Show Commands share the common trait of firing off an event callback.  The only difference?  The event that's fired off and registered.
public class STShowCommand : STCommandBase
{
	public string dataScriptName { get; set; }
    public enum eStoryGroupType
    {
		kOther,
		kJournal,
		kOpenJournal,
		kPoster,
		kSMS,
		kCharBio,
		kVideo,
    };

    public eStoryGroupType groupType { get; set; }

    public bool hideNotification { get; set; }

    public override void Do(GameStateModel model)
	{
		if(!string.IsNullOrEmpty(dataScriptName)) {
			switch(groupType) {
				case eStoryGroupType.kJournal:
					DiaryTab.JournalPageUnlocked(dataScriptName);
				break;
				case eStoryGroupType.kOpenJournal:
					T_A6E913D1.Instance.m_dawnUI.OpenJournal(dataScriptName);
				break;
				case eStoryGroupType.kPoster:
				break;
				case eStoryGroupType.kSMS:
					T_A6E913D1.Instance.m_dawnUI.ShowSMSNotification(dataScriptName, hideNotification);
				break;
				case eStoryGroupType.kCharBio:
					T_FA42AEAB.CharBioUnlocked(dataScriptName);
				break;
				case eStoryGroupType.kVideo:
					string movieName = dataScriptName;
					MovieWindow movieWindow = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
					System.Collections.Generic.Queue<CriMovieManager.CriMoviePeram> movieQueue = new System.Collections.Generic.Queue<CriMovieManager.CriMoviePeram>();
					// The movie is wrapped as the only entry of a queue, with both timing values
					// set to 3 and both colors opaque black, then played through MovieWindow.
					CriMovieManager.CriMoviePeram movieParams = new CriMovieManager.CriMoviePeram(movieName, 3f, 3f, new UnityEngine.Color32(0, 0, 0, 255),
						new UnityEngine.Color32(0, 0, 0, 255), CriAudioManager.CriPlayParams.DefaultPerams());

					movieQueue.Enqueue(movieParams);
					movieWindow.PlayMovie(movieQueue, false, true);
				break;
				// kOther lands here as well, since it has no case of its own.
				default:
					T_A6E913D1.Instance.m_dawnUI.ShowSMSNotification(dataScriptName, hideNotification);
				break;
			}
		} else {
			_1A25B0A83.T_EF48DC26.WarningMsg("STShowCommand.Do - Has no dataScriptName to fire off.");
		}
		
	}
}
