/*
 * Starts an Animator state or a legacy Animation clip at a random point in its cycle when enabled,
 * or instead holds it at its start for a delay, and can add a pause between loops. OnEnable picks
 * the startup path, and Update then drives one timer for both the startup hold and each
 * between-loop pause, pinning the animation at a stored time while that timer runs. When the timer
 * is not running, Update watches for the animation to wrap and starts a new pause. m_initialDelay
 * records which of the two jobs the timer is doing.
 */
using UnityEngine;
using _1A25B0A83;

public class WH_AnimationInitializer_RandomTime : MonoBehaviour
{
    [Header("Startup")]
    [Range(0, 1)]
    public float m_startRange;
    [Range(0, 1)]
    public float m_endRange = 1;

    [Tooltip("Will use the Delay Before Start value to delay the start of this animation INSTEAD of starting it at a random point in its cycle. When the delay before start finishes, the animation will start playing from the beginning.")]
    public bool m_delayStartInstead;
    public float m_delayBeforeStart;

    [Space(10)]
    [Header("Run Time")]
    public float m_delayBetweenLoops;
    [Tooltip("Will use the Low and High Delay Between Loops values INSTEAD of the strict Delay Between Loops value. On loop, a random value between these two numbers will be used for the delay.")]
    public bool m_useRandomDelay;
    public float m_lowDelayBetweenLoops;
    public float m_highDelayBetweenLoops = 1;

    public Animator m_animator;
    public Animation m_animation;

    /// <summary>
    /// Last normalized time read from the legacy clip: a later reading below it means the clip
    /// wrapped, and it is also the time held during a legacy pause. Starting at -1 means no reading
    /// counts as a wrap before one is stored.
    /// </summary>
    float m_wrapTimeAnimatorDelay = -1;
    bool m_initialDelay = false;
    /// <summary>
    /// Fractional part of the Animator time when a loop ended, held through the pause so the state
    /// stays frozen where it wrapped.
    /// </summary>
    float m_initialPointForDelayedStart = 0;
    T_3A129DE7 m_delayTimer = new T_3A129DE7();
    
    void OnEnable()
    {

        if (m_delayStartInstead) {

            m_delayTimer.Init(m_delayBeforeStart);
            m_delayTimer.Restart();

            m_initialDelay = true;

        } 
        else {

            if (m_animator != null) {

                // Picks a uniform point between the two range ends in either order: start 0.8 and
                // end 0.2 with Random.value 0.5 gives 0.5 * 0.6 + 0.2 = 0.5.
                m_animator.ForceStateNormalizedTime(Random.value * Mathf.Abs (m_endRange - m_startRange) + Mathf.Min (m_startRange, m_endRange));
            
            }
            
            if (m_animation != null && m_animation.clip != null) {

                var anim = m_animation [m_animation.clip.name];
                if (anim != null) {

                    anim.normalizedTime = Random.value * Mathf.Abs (m_endRange - m_startRange) + Mathf.Min (m_startRange, m_endRange);
                    // Stored so the first wrap check in Update compares against the random start
                    // rather than -1.
                    m_wrapTimeAnimatorDelay = anim.normalizedTime;

                }
                else
                {
                    _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("AnimationRandomTimeInitializer: No clip was found on the animation component  {0}, please drag one in", m_animation.gameObject.name));
                }


            }

            //Initialize the loop timer
            m_delayTimer.Reset();

        }
    }

    public void Update()
    {
        m_delayTimer.Update(Time.deltaTime);


        if (m_delayTimer.Running)
        {
            if (m_initialDelay)
            {
                // When the startup hold ends, the flag is cleared and the timer reset, so play
                // begins from time zero and the loop checks take over.
                if (m_delayTimer.IsElapsed)
                {

                    m_initialDelay = false;

                    m_delayTimer.Reset();
                }
                else
                {
                    if (m_animator != null)
                    {

                        m_animator.ForceStateNormalizedTime(0);

                    }

                    if (m_animation != null && m_animation.clip != null)
                    {

                        var anim = m_animation[m_animation.clip.name];
                        if (anim != null)
                        {

                            anim.normalizedTime = 0;

                        }
                        else
                        {
                            // Disabling stops Update, so a missing clip state is reported once
                            // instead of every frame.
                            this.enabled = false;
                            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("AnimationRandomTimeInitializer: No clip was found on the animation component  {0}, please drag one in", m_animation.gameObject.name));
                        }
                    }
                }


            }
            else
            {
                if (m_delayTimer.IsElapsed)
                {
                    m_delayTimer.Reset();
                }
                else
                {
                    if (m_animator != null)
                    {

                        // During a between-loop pause the state is pinned where the previous loop
                        // ended.
                        m_animator.ForceStateNormalizedTime(m_initialPointForDelayedStart);

                    }

                    if (m_animation != null && m_animation.clip != null)
                    {

                        var anim = m_animation[m_animation.clip.name];
                        if (anim != null)
                        {
                            anim.normalizedTime = m_wrapTimeAnimatorDelay;

                        }
                        else
                        {
                            this.enabled = false;
                            _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("AnimationRandomTimeInitializer: No clip was found on the animation component  {0}, please drag one in", m_animation.gameObject.name));
                        }
                    }
                }
            }

        }
        else if (m_delayBetweenLoops != 0 || m_useRandomDelay)
        {

            // These checks run when m_delayBetweenLoops is non-zero or m_useRandomDelay is set.
            if (m_animator != null)
            {

                // A time of 1 or more means a cycle finished; 2.3 stores 0.3. Pinning the state
                // back below 1 during the pause keeps this check from firing again next frame.
                if (m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    m_initialPointForDelayedStart = m_animator.GetCurrentAnimatorStateInfo(0).normalizedTime % 1;

                    m_delayTimer.Init(getDelayBetweenLoopsValue());
                    m_delayTimer.Restart();
                }


            }

            if (m_animation != null && m_animation.clip != null)
            {

                var anim = m_animation[m_animation.clip.name];
                if (anim != null)
                {

                    // The legacy clip counts as looped when it sits exactly at 1 or its time fell
                    // below the last reading, such as 0.95 followed by 0.05.
                    if (anim.normalizedTime == 1 || anim.normalizedTime < m_wrapTimeAnimatorDelay)
                    {
                        m_delayTimer.Init(getDelayBetweenLoopsValue());
                        m_delayTimer.Restart();
                    }
                    m_wrapTimeAnimatorDelay = anim.normalizedTime;

                }
                else
                {
                    this.enabled = false;
                    _1A25B0A83.T_EF48DC26.ErrorMsg(string.Format("AnimationRandomTimeInitializer: No clip was found on the animation component  {0}, please drag one in", m_animation.gameObject.name));
                }


            }
        }

    }

    float getDelayBetweenLoopsValue()
    {
        if (m_useRandomDelay)
        {
            // Range ends may be in either order: low 2 and high 0.5 with Random.value 0.4 gives
            // 0.4 * 1.5 + 0.5 = 1.1 seconds.
            return Random.value * Mathf.Abs(m_highDelayBetweenLoops - m_lowDelayBetweenLoops) + Mathf.Min(m_lowDelayBetweenLoops, m_highDelayBetweenLoops);
        }
        else
            return m_delayBetweenLoops;
    }
}
