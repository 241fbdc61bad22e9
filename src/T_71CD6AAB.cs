/*
 * Keeps a list of timed rumble events and running left and right strength totals, and turns them
 * into calls on abstract hooks that a subclass maps to hardware. Callers add events with
 * CreateRumble and advance them with Update(delta) each frame. Update walks the list backwards,
 * steps each event through fade-in, fade-out and pulsing, calls DoRumble, ChangeRumble or
 * RemoveRumble with the current totals, and drops finished events. The totals are adjusted by
 * deltas rather than recomputed, so each add, fade step, pulse toggle and removal must keep them
 * in step.
 */
using UnityEngine;
using System.Collections.Generic;
using _1A25B0A83;
 
public abstract class T_71CD6AAB {
	
	/// <summary>
	/// Update iterates this list from the end so that rumbleDone can RemoveAt(i) without skipping
	/// the next entry.
	/// </summary>
	protected List<T_5E6EF0BE> activeRumbles = new List<T_5E6EF0BE>();
	protected abstract void DoRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR );
	protected abstract void ChangeRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR );
	protected abstract void CheckForAnyOtherMsgs();
	protected abstract void StopRumbles();
	protected abstract void RemoveRumble( T_5E6EF0BE rumble, float overallStrL, float overallStrR );
	public abstract void ControllerChanged( ulong steamHandle );
	
	private bool m_PauseRumbles = false;
	public bool PauseRumbles {
		get { return m_PauseRumbles; }
		set {
			// Pausing stops output but keeps events, whose timers freeze because Update returns
			// early; clearing the flag lets the next Update resume them.
			m_PauseRumbles = value;
			if ( m_PauseRumbles )  StopRumbles(); }
	}
	
	private bool m_Disable = false;
	public bool Disable {
		get { return m_Disable; }
		set {
			m_Disable = value;
			// Disabling drops every event at once, and CreateRumble ignores new ones while the
			// flag is set.
			if ( m_Disable ) ClearAllRumbles();
		}
	}
	
	/// <summary>
	/// Running sums of event strengths, floored at zero on subtraction; the subclass hooks clamp
	/// them to 0..1 before output.
	/// </summary>
	float overallStrL = 0f;
	float overallStrR = 0f;
    
	public void CreateRumble( float time, 
                             float strengthL, 
                             float strengthR,
                             float fadeOutDuration,
                             float fadeInDuration,
	                          bool pulse,
	                          float pulsePauseDuration, 
	                          float pulseDuration, 
	                          bool continuous) 
	{
		
		if ( Disable ) return;

		T_5E6EF0BE e = new T_5E6EF0BE( time, 
                                    Mathf.Clamp( strengthL, 0f, 1f ), 
                                    Mathf.Clamp( strengthR, 0f, 1f ),
                                    fadeOutDuration,
                                    fadeInDuration,
		                            pulse, pulsePauseDuration, 
		                            pulseDuration, 
		                            continuous );
		
		activeRumbles.Add( e );
		
		// A fade-in event starts at zero strength and adds to the totals step by step in Update,
		// so only events without fade-in add their full strength here.
		if ( !(e.FadeIn) ) {
			overallStrL += strengthL;
			overallStrR += strengthR;
		}
	}
	
	public void Update( float delta ) {
		
		if ( PauseRumbles )
			return;
		
		if ( activeRumbles.Count > 0 ) {
			
			// Gives the subclass a chance to poll its device before any hook is called; skipped
			// when the list is empty.
			CheckForAnyOtherMsgs();

			for ( int i = activeRumbles.Count-1; i > -1; --i ) {
				
				// Lifetime does not count down during fade-in, so fade-in lengthens the event:
				// time 2 with a 0.5 fade-in gives about 2.5 seconds before Time reaches zero.
				if ( !activeRumbles[i].FadeIn )
					activeRumbles[i].Time = activeRumbles[i].Time - delta;
				if ( activeRumbles[i].Time < 0f )
					activeRumbles[i].Time = 0f;

                if (activeRumbles[i].FadeIn)
                {
                    activeRumbles[i].TimeFadeIn -= delta;
                    if (activeRumbles[i].TimeFadeIn < 0f)
                    {
                        activeRumbles[i].TimeFadeIn = 0f;
                        activeRumbles[i].FadeIn = false;
                    }

                    // The lerp gives the target strength for the remaining fade fraction, and
                    // subtracting the current strength yields a delta applied to both the event
                    // and the totals. Example: original 0.8, duration 0.5, remaining 0.25 gives
                    // target 0.4; at current 0.2 the delta is 0.2.
                    float fadedStrL = Mathf.Lerp(activeRumbles[i].OriginalStrengthL, 0f, (activeRumbles[i].TimeFadeIn / activeRumbles[i].FadeInDuration)) - activeRumbles[i].StrengthL;
                    float fadedStrR = Mathf.Lerp(activeRumbles[i].OriginalStrengthR, 0f, (activeRumbles[i].TimeFadeIn / activeRumbles[i].FadeInDuration)) - activeRumbles[i].StrengthR;
                    activeRumbles[i].StrengthL += fadedStrL;
                    activeRumbles[i].StrengthR += fadedStrR;
                    overallStrL += fadedStrL;
                    overallStrR += fadedStrR;
                }
                else if (activeRumbles[i].FadeOut &&
                        (activeRumbles[i].Pulse || activeRumbles[i].Time <= 0))
				{
					float fadedStrL = 0f;
					float fadedStrR = 0f;
					// A pulsing event enters this branch every frame, but its fade-out timer runs
					// only once Time reaches zero; until then its strength follows the pulse phase
					// timer.
					if ( !activeRumbles[i].Pulse || activeRumbles[i].Time <= 0f ) 
					{
                        activeRumbles[i].TimeFadeOut -= delta;
                        if (activeRumbles[i].TimeFadeOut < 0f) {
                            // Pulse takes the Continuous flag, which StartFadeOut clears, so a
                            // faded-out event normally stops pulsing.
                            activeRumbles[i].Pulse = activeRumbles[i].Continuous;
                            activeRumbles[i].TimeFadeOut = 0f;
                        }

                        // Target is the fade start strength times the remaining fraction: start
                        // 0.6, duration 1, remaining 0.25 gives 0.15.
                        fadedStrL = Mathf.Lerp(0f, activeRumbles[i].StartFadeStrL, (activeRumbles[i].TimeFadeOut / activeRumbles[i].FadeOutDuration)) - activeRumbles[i].StrengthL;
                        fadedStrR = Mathf.Lerp(0f, activeRumbles[i].StartFadeStrR, (activeRumbles[i].TimeFadeOut / activeRumbles[i].FadeOutDuration)) - activeRumbles[i].StrengthR;
					}
					else
					{
						activeRumbles[i].TimePulse -= delta;
						if ( activeRumbles[i].TimePulse < 0f )
							activeRumbles[i].TimePulse = 0f;
						
						// Scales the fade start strength by the part of the current phase left,
						// using the active or pause length as the denominator.
						float pulseDuration = activeRumbles[i].PulseActive ? activeRumbles[i].PulseDuration : activeRumbles[i].PulsePauseDuration;
						fadedStrL = Mathf.Lerp( 0f, activeRumbles[i].StartFadeStrL, (activeRumbles[i].TimePulse / pulseDuration)) - activeRumbles[i].StrengthL;
						fadedStrR = Mathf.Lerp( 0f, activeRumbles[i].StartFadeStrR, (activeRumbles[i].TimePulse / pulseDuration)) - activeRumbles[i].StrengthR;
					}
					
					activeRumbles[i].StrengthL += fadedStrL;
					activeRumbles[i].StrengthR += fadedStrR;
					overallStrL += fadedStrL;
					overallStrR += fadedStrR;
					
				} else if ( activeRumbles[i].Pulse ) {
					activeRumbles[i].TimePulse -= delta;
					if ( activeRumbles[i].TimePulse < 0f )
						activeRumbles[i].TimePulse = 0f;
				}
				
				
				// ChangeRumble is sent each frame while the phase is active. The phase flips when
				// its clamped timer hits exactly zero: entering active reloads PulseDuration and
				// adds the strength back, while entering pause reloads the pause length, subtracts
				// the strength and calls RemoveRumble.
				if ( activeRumbles[i].Pulse ) {
					if ( activeRumbles[i].PulseActive ) {
						ChangeRumble( activeRumbles[i], overallStrL, overallStrR );
					} 
					if ( activeRumbles[i].TimePulse == 0f ) {
						activeRumbles[i].PulseActive = !activeRumbles[i].PulseActive;
						if ( activeRumbles[i].PulseActive ) {
							activeRumbles[i].TimePulse = activeRumbles[i].PulseDuration;
							overallStrL += activeRumbles[i].StrengthL;
							overallStrR += activeRumbles[i].StrengthR;
						} else {
							activeRumbles[i].TimePulse = activeRumbles[i].PulsePauseDuration;
							
							overallStrL -= activeRumbles[i].StrengthL;
							if ( overallStrL < 0f )
								overallStrL = 0f;
							overallStrR -= activeRumbles[i].StrengthR;
							if ( overallStrR < 0f )
								overallStrR = 0f;
							
							RemoveRumble( activeRumbles[i], overallStrL, overallStrR );
						}
					}
					
				} else if ( activeRumbles[i].Time > 0f || activeRumbles[i].Continuous ||
				            (activeRumbles[i].TimeFadeOut < activeRumbles[i].FadeOutDuration && activeRumbles[i].TimeFadeOut > 0f)) {	
					// Non-pulsing events keep outputting while lifetime remains, while continuous,
					// or while part way through a fade-out.
					DoRumble( activeRumbles[i], overallStrL, overallStrR );

                } else if (!activeRumbles[i].FadeOut || activeRumbles[i].TimeFadeOut <= 0f) {
					// Reached once time is up; an event with a fade-out stays until its fade timer
					// reaches zero.
					rumbleDone( i );
				}
			}
		}
	}

	/// <summary>
	/// Subtracts the event's strength from the totals, floored at zero, reports the new totals,
	/// then removes the entry; callers must iterate backwards.
	/// </summary>
	void rumbleDone( int i ) {
		
		overallStrL -= activeRumbles[i].StrengthL;
		if ( overallStrL < 0f )  overallStrL = 0f;
        overallStrR -= activeRumbles[i].StrengthR;
		if ( overallStrR < 0f )  overallStrR = 0f;

		RemoveRumble( activeRumbles[i], overallStrL, overallStrR );
		activeRumbles.RemoveAt( i );
	}
	
	public void ClearAllRumbles( float time = 0f ) {  // time is fade out time.

        // Zero or negative time stops output and drops everything now; a positive time instead
        // starts a fade-out on each event, and Update removes each one when its fade ends.
        if (time <= 0f)
        {
            overallStrL = 0f;
            overallStrR = 0f;

            StopRumbles();

            activeRumbles.Clear();
        }
        else
        {
            foreach (T_5E6EF0BE rumble in activeRumbles)
                rumble.StartFadeOut(time);
        }
	}
	
	public void OnEnterFreeroam() {
		// Continuous events are left running; all others fade out over one second.
		for ( int i = activeRumbles.Count-1; i > -1; --i ) {
			if ( !activeRumbles[i].Continuous )
				activeRumbles[i].StartFadeOut( 1f );
		}
		
	}

    /// <summary>
    /// Per-event state. The constructor enables fade-out or fade-in when their durations are
    /// positive, and makes the event continuous when flagged or when time is zero or less;
    /// continuous overrides fade-out.
    /// </summary>
    public class T_5E6EF0BE {

        public bool Pulse { get; set; }
        public bool Continuous { get; private set; }
        public float Duration { get; private set; }
        public float PulseDuration { get; private set; }
        public float FadeOutDuration { get; private set; }
        public float FadeInDuration { get; private set; }
        public float PulsePauseDuration { get; private set; }
        /// <summary>
        /// Starts equal to pulse, so a pulsing event begins in its active phase with TimePulse set
        /// to pulseDuration.
        /// </summary>
        public bool PulseActive = false;

        public bool FadeOut = false;
        public bool FadeIn = false;

        public float Time = 0f;
        public float TimePulse = 0f;
        public float TimeFadeIn = 0f;
        public float TimeFadeOut = 0f;

        public float StrengthL = 0f;
        public float StrengthR = 0f;
        /// <summary>
        /// OriginalStrength holds the fade-in target; StartFadeStr holds the strength a fade-out
        /// ramps down from.
        /// </summary>
        public float OriginalStrengthL = 0f;
        public float OriginalStrengthR = 0f;
        public float StartFadeStrL = 0f;
        public float StartFadeStrR = 0f;

        public T_5E6EF0BE(float time,
                      float strengthL,
                      float strengthR,
                      float fadeOutDuration = 0f,
                      float fadeInDuration = 0f,
                      bool pulse = false,
                      float pulsePauseDuration = 0f,
                      float pulseDuration = 0f,
                      bool continuous = false)
        {
            FadeOut = fadeOutDuration > 0f;
            TimeFadeOut = FadeOutDuration = fadeOutDuration;
            FadeIn = fadeInDuration > 0f;
            TimeFadeIn = FadeInDuration = fadeInDuration;
            Pulse = PulseActive = pulse;
            TimePulse = PulseDuration = pulseDuration;
            PulsePauseDuration = pulsePauseDuration;
            Continuous = continuous;
            Time = Duration = time;
            StrengthL = strengthL;
            StrengthR = strengthR;

            // A time of zero or less would end the event at once, so it is turned into a
            // continuous event instead.
            if (Continuous || time <= 0) {
                Continuous = true;
                if (time <= 0)
                    T_EF48DC26.WarningMsg("RumbleEvent: negative time value supplied, Continuous mode will be used.");
            } else if (FadeOut) {
                // Fade start strengths are captured here only for timed fade-out events;
                // StartFadeOut captures them otherwise.
                StartFadeStrL = StrengthL;
                StartFadeStrR = StrengthR;
            }

            if (FadeIn)
            {
                // Fade-in events begin silent, and Update raises them toward these saved
                // strengths.
                OriginalStrengthL = StrengthL;
                OriginalStrengthR = StrengthR;
                StrengthL = 0f;
                StrengthR = 0f;
            }

            if (Continuous && FadeOut) {
                FadeOut = false;
                T_EF48DC26.WarningMsg("RumbleEvent: Both Continuous and Fadeout modes specified, Continuous mode will be used.");
            }
        }

        /// <summary>
        /// Restarts Time and the fade-out timer at the given length, turns off continuous and pulse
        /// modes, and captures the current strength as the fade start; strength 0.5 with time 1
        /// gives target 0.25 after half a second.
        /// </summary>
        public void StartFadeOut(float time)
        {
            Time = time;
            TimeFadeOut = FadeOutDuration = time;
            FadeOut = true;
            Continuous = Pulse = false;
            StartFadeStrL = StrengthL;
            StartFadeStrR = StrengthR;
        }

    }
}
