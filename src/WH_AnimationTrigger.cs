/*
 * Plays, stops or restarts a legacy Animation clip as colliders enter and leave this object's
 * trigger, without checking which collider it is. Start moves the object onto the WorldInteraction
 * layer, settles the clip name and can play at once. Enter actions are limited by a shared timer,
 * while exit actions run every time. Update restarts the clip each time the timer elapses while
 * the inside or outside state matches an auto-restart flag, and m_animationStarted, set by playing
 * and cleared by stopping, gates those restarts.
 */
using UnityEngine;
using _1A25B0A83;

[RequireComponent(typeof(Collider))]
public class WH_AnimationTrigger : MonoBehaviour
{
	/// <summary>
	/// A plain flag rather than a count, so the latest enter or exit event decides it, whichever
	/// collider caused it.
	/// </summary>
	private bool m_isInside;
	
	//So we know if the animation was played in the first place
	private bool m_animationStarted = false;
	
	//Timer for delay between trigger uses
	private T_3A129DE7 m_timer = new T_3A129DE7();

	[Tooltip("Drag a Legacy Animation Component here to have the clip named in the field below changed based on the collider")]
	public Animation m_animation;
	[Tooltip("You may manually type a name here to define an animation on the above Animation that will play. Leaving this field blank will cause it to use the default animation on the Animation component. If you use a non-default animation, the clip name you use must be in the animations list on the Animation component.")]
	public string m_animationName;

	[Tooltip("Checking this box will cause the animation to stop playing (pause) when the player exits the trigger. It will supercece the Start On Exit and Auto Restart While Outside checkboxes.")]
	public bool m_stopOnExit;
	[Tooltip("Checking this box will restart the animation every time the delay between actions counts down while the player remains inside the trigger. This can be used to effectively loop non-looping animations. If you have an animation that takes 2 seconds to play and a Delay Between Actions of 10 seconds, the animation will play followed by 8 seconds of delay then play again.")]
	public bool m_autoRestartWhileInside;

	[Space(10)]
	[Tooltip("Checking this box will cause the animation to start playing when the player enters the trigger. It will supercede the Stop On Enter checkbox.")]
	public bool m_startOnEnter = true;
	[Space(10)]
	[Tooltip("Checking this box will cause the animation to stop playing when the player enters the trigger. This is superceded by Start On Enter.")]
	public bool m_stopOnEnter;
	[Tooltip("The delay between each entry trigger event in seconds. This delay will apply to any of the On Enter checkboxes but not the On Exit checkboxes. If the player enters a collider, immediately leaves and comes back 5 seconds later but the Delay Between Actions value is 6 the player will have to leave the collider and re-enter the collider 1 second later for any events to trigger, standing inside the trigger when the timer elapses will not cause the animation to start or stop based on the On Enter settings.")]
	public float m_delayBetweenActions = 1;
	
	[Tooltip("Checking this box will cause the animation to start playing when the player leaves the trigger. This is superceded by Stop On Exit.")]
	public bool m_startOnExit;
	[Tooltip("Checking this box will restart the animation every time the delay between actions counts down while the player remains outside the trigger.")]
	public bool m_autoRestartWhileOutside;

	[Space(10)]
	[Tooltip("Check this box instead of the \"Play Automatically\" box on the Animation Component! Checking this box will have the same effect that checking the \"Play Automatically\" box on the Animation component will have but is imperative to this script working.")]
	public bool m_playAutomatically;
	
	void Start ()
    {
		int layer = LayerMask.NameToLayer("WorldInteraction");
		// NameToLayer returns -1 when no layer has that name, and the object then keeps its
		// current layer.
		if (layer == -1)
        {
			_1A25B0A83.T_EF48DC26.WarningMsg("ST_Hotspot.Start(): Could not find required \"WorldInteraction\" layer to enforce layer of ST_Hotspot.");
		 }
         else
        {
			 gameObject.layer = layer;
		 }
		
		if(m_animation == null || m_animation.clip == null)
        {
			enabled = false;
		}
		else
		{
			// An empty name falls back to the default clip's name, which the Play, Stop and
			// IsPlaying calls below then use.
			if (string.IsNullOrEmpty (m_animationName)) {
				m_animationName = m_animation.clip.name;		
			}
			
			// Playing here also starts the timer, so an enter within the first
			// m_delayBetweenActions seconds is ignored.
			if(m_playAutomatically == true)
	        {
				playAnnimation();
				m_timer.Init(m_delayBetweenActions);
				m_timer.Restart();
			}
		}

        // Start On Enter wins over Stop On Enter and Stop On Exit over Start On Exit, the same
        // priority the handlers' else-if order gives.
        if (m_startOnEnter)
            m_stopOnEnter = false;

        if (m_stopOnExit)
            m_startOnExit = false;
	}
	
	public void OnTriggerEnter (Collider _col)
    {
        if (m_startOnEnter)
        {
            // An enter acts only if the timer is not running or has elapsed. With a delay of 6, an
            // enter 5 seconds after the last action does nothing and leaves the timer as it was.
            if (!m_timer.Running || m_timer.IsElapsed)
            {
                playAnnimation();
                // With a delay of zero or less the timer is never restarted here, so it does not
                // throttle enters.
                if (m_delayBetweenActions > 0)
                {
                    m_timer.Init(m_delayBetweenActions);
                    m_timer.Restart();
                }
            }
        }
        else if (m_stopOnEnter)
        {
            if (!m_timer.Running || m_timer.IsElapsed)
            {
                stopAnimation();
                if (m_delayBetweenActions > 0)
                {
                    m_timer.Init(m_delayBetweenActions);
                    m_timer.Restart();
                }
            }
        }

        m_isInside = true;
	}
	
	/// <summary>
	/// Exit actions ignore the timer.
	/// </summary>
	public void OnTriggerExit (Collider _col)
    {
        if (m_stopOnExit)
        {
            stopAnimation();
        }
        else if (m_startOnExit)
        {
            // Play is called only when the clip is not already playing, so an exit does not
            // interrupt a clip that is running.
            resumeAnimation();
        }

		m_isInside = false;
	}

    void Update()
    {
        if (m_timer.Running)
            m_timer.Update(Time.deltaTime);

        // Restart re-arms the timer after each auto-restart: a 2-second clip with a 10-second
        // delay plays, then waits 8 seconds, then plays again.
        if (m_autoRestartWhileInside && m_isInside && m_timer.Running && m_timer.IsElapsed)
        {
            restartAnimation();
            m_timer.Restart();
        }

        if (m_autoRestartWhileOutside && !m_isInside && m_timer.Running && m_timer.IsElapsed)
        {
            restartAnimation();
            m_timer.Restart();
        }
    }

    void playAnnimation()
    {
        if (m_animation != null)
        {
            // PlayMode.StopAll stops every other clip on this Animation component first.
            m_animation.Play(m_animationName, PlayMode.StopAll);
            m_animationStarted = true;
        }
    }

    void restartAnimation()
    {
        if (m_animation != null && m_animationStarted)
        {
            playAnnimation();
        }
    }

    void resumeAnimation()
	{
        if (m_animation != null && !m_animation.IsPlaying(m_animationName))
        {
            playAnnimation();
        }
	}

    void stopAnimation()
    {
        if (m_animation != null)
        {
            m_animation.Stop(m_animationName);
            // Clearing the flag makes restartAnimation do nothing until the clip is played again.
            m_animationStarted = false;
        }
    }
}
