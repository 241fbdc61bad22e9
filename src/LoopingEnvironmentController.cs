/*
 * Lets other code drive an Animator's playback. SetSpeed changes its speed, and SetDrivenValue
 * queues a normalized time that LateUpdate applies once through ForceStateNormalizedTime and then
 * clears.
 */
using UnityEngine;
using _1A25B0A83;

[RequireComponent( typeof(Animator) )]
public class LoopingEnvironmentController : MonoBehaviour
{
    //============================================================================
    //  VARIABLES
    //============================================================================
    private Animator    m_animator  = null;

    private float       m_DrivenNormalizedTime   =  0.0f;
    private bool        m_updateAnimatorFromCode =  false;

    //============================================================================
    //  FUNCTIONS
    //============================================================================
    private void Start()
    {
        m_animator  = GetComponent<Animator>();
    }

    /// <summary>
    /// Only the last value set before LateUpdate is applied, so earlier calls in the same frame are
    /// overwritten.
    /// </summary>
    public void SetDrivenValue(float normalizedTime)
    {
        m_DrivenNormalizedTime    = normalizedTime;
        m_updateAnimatorFromCode  = true;
    }

    public void SetSpeed(float speed)
    {
        if ( m_animator != null)
        {
            m_animator.speed = speed;
        }
        else
        {
            // Covers a call made before Start has cached the Animator by looking it up here, and
            // logs an error if none exists.
            m_animator  = GetComponent<Animator> ();
            if ( m_animator == null)
            {
                T_EF48DC26.ErrorMsg( $"Looping Environment Controller: This controller object appears to be on a game object with no Animator: {gameObject.name}" );
            } 
            else
            {
                m_animator.speed = speed;
            }
        }
    }

    public void LateUpdate()
    {
       
        // The flag limits the forced time to one application per SetDrivenValue call, so it is not
        // reapplied on later frames.
        if ( m_updateAnimatorFromCode)
        {
            m_animator.ForceStateNormalizedTime( m_DrivenNormalizedTime );
            m_updateAnimatorFromCode  =  false;
        }
    }

}
