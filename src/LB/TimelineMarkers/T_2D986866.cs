using UnityEngine;
using System;

namespace LB.TimelineMarkers {

	/// <summary>Plays a monologue voice-over during cutscenes.</summary>
	[Serializable]
	public class T_2D986866 : _169E4A3E.T_5CE5BCCD
	{
		/// <summary>The VoiceOver audio clip for the monolgone.</summary>
		public DialogNodes.DialogLineNode voClip {get;set;}

		/// <summary>
		/// Shared by every monologue marker, so only one voice-over handle is tracked at a time.
		/// </summary>
		private static CriAudioManager.PlayToken	currHandle = null;
		private static uint soundIdx = 0;
        public override void Started()
		{
			base.Started();		

			T_A6E913D1.Instance.m_dawnUI.OpenBurnerSMS();
			T_A6E913D1.Instance.m_dawnUI.ShowBurnerNotification();
			PlayVoiceOver();
		}


		/// <summary>
		/// Frees the shared handle of the most recent voice-over; does nothing if none was started.
		/// </summary>
		public static void Stop()
		{
			if( currHandle != null )
			{
				CriAudioManager.FreeToken( ref currHandle, soundIdx );
			}
		}
		

		/// <summary>Starts a all for playing the voice-overs related to the monologues.</summary>
		protected bool PlayVoiceOver()
		{
			if (this.voClip != null)
			{
				CriAudioManager.CriPlayParams param = CriAudioManager.CriPlayParams.DefaultPerams();
				param.ClipName = this.voClip.nodeName;
				param.cueSheet = GetVoiceOverCueSheet();
				// An empty node name aborts before PlaySound, so currHandle and soundIdx are left
				// unchanged.
				if(string.IsNullOrEmpty(param.ClipName)){
					_1A25B0A83.T_EF48DC26.ErrorMsg("Error in AudioObject.PlayAudio - Audio clip was null.");
					return false;
				}	
				param.FollowObject = null;
				param.SpatialBlend = false;
				param.AudioClip = this.voClip;
				// The returned index replaces soundIdx so Stop frees the same sound this call
				// started.
				soundIdx = CriAudioManager.Singleton.PlaySound(param, ref currHandle ,soundIdx);

				return true;
			}
			// A marker without a clip still opens the SMS view and notification in Started, but
			// plays no audio.
			return false;
		}

		/// <summary>Looks up the VO sound effect name.</summary>
		/// <returns>The vo cue sheet.</returns>
		protected string GetVoiceOverCueSheet()
		{
			return "Monologue";
		}
	}
}
