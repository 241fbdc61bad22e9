using UnityEngine;

namespace UnityStandardAssets._1CC59503E
{
	/// <summary>
	/// Camera effect shown with a sound (major choices, tutorial pauses): StartEffect turns it on
	/// and plays the sound, StopEffect turns it off and fades the sound out. The sound's token is
	/// kept statically so the pause and journal windows can pause and resume it.
	/// </summary>
	[RequireComponent(typeof(Camera))]
	public class T_9DE30DF7 : MonoBehaviour
	{
		public static CriAudioManager.PlayToken s_MajorChoicetoken;

		public static uint s_MajorChoiceTokenID;

		public void StartEffect(CriAudioManager.CriPlayParams playParams)
		{
			enabled = true;
			if (CriAudioManager.Singleton != null)
			{
				s_MajorChoiceTokenID = CriAudioManager.Singleton.PlaySound(playParams, ref s_MajorChoicetoken, s_MajorChoiceTokenID, 0L, CriAudioManager.DEFAULT_FADE, false);
			}
		}

		public void StopEffect()
		{
			enabled = false;
			if (s_MajorChoicetoken != null && s_MajorChoicetoken.GetVoice(s_MajorChoiceTokenID) != null)
			{
				s_MajorChoicetoken.GetVoice(s_MajorChoiceTokenID).Stop(s_MajorChoiceTokenID, CriAudioManager.DEFAULT_FADE);
			}
		}
	}
}
