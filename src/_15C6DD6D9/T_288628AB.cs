/*
 * Accumulates look-at weights and target positions from a series of look-at events, for a caller
 * to read back through the properties. ResetLookAts clears the state. Each HandleLookAtEvent call
 * then blends one active event in, scaled by its crossFade, its blend and the share of influence
 * left over from earlier events, and returns the share still unused. The first event sets target
 * positions outright and later ones lerp toward theirs, while weights add up and are clamped at 1.
 * ApplyTargetOffset and ApplyEyesOffset supply the positions, reading an actor sub-target at the
 * given time or falling back to the target's localPosition.
 */
#pragma warning disable 108, 114, 219, 162
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;
namespace _15C6DD6D9 {
using _15C6DD6D9;
using _1A25B0A83;
public class T_288628AB  {
    private float m_overallWeight;
    private float m_bodyWeight;
    private float m_headWeight;
    private float m_eyesWeight;
    /// <summary>
    /// Copied from the last handled event's clampWeightEyes rather than blended, and ResetLookAts
    /// leaves it unchanged.
    /// </summary>
    private float m_eyesWeightClamp;


    private Vector3 m_mainTargetPos = Vector3.zero;
    /// <summary>
    /// The NoOffset positions hold the same target point before the event's offset is added, and
    /// are filled through the out parameters of the offset helpers.
    /// </summary>
    private Vector3 m_mainTargetPosNoOffset = Vector3.zero;
    private Vector3 m_eyesTargetPos = Vector3.zero;
    private Vector3 m_eyesTargetPosNoOffset = Vector3.zero;


    /// <summary>
    /// Counts the events blended since the last reset; zero means the next event sets target
    /// positions outright instead of lerping.
    /// </summary>
    public int m_numTargets;
    public bool m_hasEyeTarget;

    /// <summary>
    /// Set once the first blended event reaches its active end time. From then on, weights are
    /// overwritten per event instead of accumulated, until ResetLookAts.
    /// </summary>
    private bool m_reachedActiveEnd = false;

    public float overallWeight
    {
        get
        {
            return m_overallWeight;
        }
    }
    public float bodyWeight
    {
        get
        {
            return m_bodyWeight;
        }
    }
    public float headWeight
    {
        get
        {
            return m_headWeight;
        }
    }
    public float eyesWeight
    {
        get
        {
            return m_eyesWeight;
        }
    }
    public float eyesWeightClamp
    {
        get
        {
            return m_eyesWeightClamp;
        }
    }


    public Vector3 mainTargetPos { get { return m_mainTargetPos; } }
    public Vector3 mainTargetPosNoOffset { get { return m_mainTargetPosNoOffset; } }
    public Vector3 eyesTargetPos { get { return m_eyesTargetPos; } }
    public Vector3 eyesTargetPosNoOffset { get { return m_eyesTargetPosNoOffset; } }
    public bool active { get; set; }

    /// <summary>
    /// Resets all weights and target positions to zero.
    /// </summary>
    public void ResetLookAts()
    {
        m_overallWeight = 0f;
        m_bodyWeight = 0f;
        m_headWeight = 0f;
        m_eyesWeight = 0f;
        m_mainTargetPos = Vector3.zero;
        m_mainTargetPosNoOffset = Vector3.zero;
        m_eyesTargetPos = Vector3.zero;
        m_eyesTargetPosNoOffset = Vector3.zero;
        m_numTargets = 0;
        m_hasEyeTarget = false;
        active = false;
        m_reachedActiveEnd = false;
    }

    /// <summary>
    /// Accumulates the required weights and target positions from a look-at event.
    /// It returns the amount of events remaining to be passed to other controllers.
    /// </summary>
    public float HandleLookAtEvent(ActorLookAtEvent eventData, float currentTime, bool bExecutingLD, float eventsRemaining)
    {
        // A currentTime of -1 skips the activity test, so the event is handled whatever its time
        // range.
        if (eventData.IsActiveAt(currentTime) || currentTime == -1.0f)
        {
            if (eventData.target != null)
            {
                float blendval = eventData.crossFade * eventData.blend;
                // Example: crossFade 1, blend 0.5 and eventsRemaining 1 give blendval 0.5, and the
                // call returns 0.5. A second event with crossFade and blend of 1 then gets
                // blendval 0.5 and leaves 0.
                blendval *= eventsRemaining;
                // Zero or negative influence leaves all state untouched, including m_numTargets
                // and active.
                if (blendval <= 0.0f)
                {
                    return eventsRemaining;
                }


                if (m_reachedActiveEnd == false)
                {
                    // Example: a stored weight of 0.5, an event weight of 0.8 and a blendval of
                    // 0.5 give 0.5 + 0.4 = 0.9; any sum above 1 is cut to 1.
                    m_overallWeight = BlendWeight(m_overallWeight, eventData.overallWeight, blendval);
                    m_bodyWeight = BlendWeight(m_bodyWeight, eventData.bodyWeight, blendval);
                    m_headWeight = BlendWeight(m_headWeight, eventData.headWeight, blendval);
                    m_eyesWeight = BlendWeight(m_eyesWeight, eventData.eyesWeight, blendval);
                }
                else
                {
                    m_overallWeight = eventData.overallWeight * blendval;
                    m_bodyWeight = eventData.bodyWeight * blendval;
                    m_headWeight = eventData.headWeight * blendval;
                    m_eyesWeight = eventData.eyesWeight * blendval;
                }


                if (m_numTargets == 0)
                {
                    m_mainTargetPos = ApplyTargetOffset(eventData, currentTime, out m_mainTargetPosNoOffset, bExecutingLD);
                    m_eyesTargetPos = ApplyEyesOffset(eventData, currentTime, out m_eyesTargetPosNoOffset, bExecutingLD);
                    // Only the first event's end time is checked, within 0.001 of currentTime.
                    if (T_EBF8CB7E.FloatEqual(currentTime, eventData.activeEndTime, 0.001f))
                    {
                        m_reachedActiveEnd = true;
                    }
                }
                else
                {
                    Vector3 head, eyeTargetHead;
                    Vector3 body = ApplyTargetOffset(eventData, currentTime, out head, bExecutingLD);
                    Vector3 eyesBody = ApplyEyesOffset(eventData, currentTime, out eyeTargetHead, bExecutingLD);

                    // Lerp with blendval as t moves the stored point that fraction of the way
                    // toward this event's point, so 0.5 lands halfway.
                    m_mainTargetPos = Vector3.Lerp(m_mainTargetPos, body, blendval);
                    m_mainTargetPosNoOffset = Vector3.Lerp(m_mainTargetPosNoOffset, head, blendval);
                    m_eyesTargetPos = Vector3.Lerp(m_eyesTargetPos, eyesBody, blendval);
                    m_eyesTargetPosNoOffset = Vector3.Lerp(m_eyesTargetPosNoOffset, eyeTargetHead, blendval);
                }
                m_numTargets++;
                // Stays true once any handled event had an eyes target, until the next reset.
                m_hasEyeTarget |= (eventData.eyesTarget != null);
                m_eyesWeightClamp = eventData.clampWeightEyes;
                active = true;


                return eventsRemaining - blendval;
            }
        }
        return eventsRemaining;
    }

    private static float BlendWeight(float oldWeight, float newWeight, float t)
    {
        // The result is clamped only at 1; there is no lower clamp.
        float result = oldWeight + newWeight * t;
        result = Mathf.Min(result, 1.0f);
        return result;
    }

    /// <summary>
    /// Calculates what the eyes target position should be given the event.
    /// Also returns the target position without the eyes offset applied.
    /// </summary>
    private static Vector3 ApplyEyesOffset(ActorLookAtEvent eventData, float time, out Vector3 nonAdjusted, bool bExecutingLD)
    {
        Vector3 position = Vector3.zero;
        if (eventData.eyesTarget != null)
        {
            Vector3 targetPos = eventData.eyesTarget.localPosition;

            // If the sub-target is empty or "(none)", or the target is not an ActorInstance, the
            // position falls back to the target transform's localPosition.
            if (!string.IsNullOrEmpty(eventData.eyesSubTarget) &&
                eventData.eyesSubTarget != "(none)" &&
                eventData.eyesTarget is Actors.ActorInstance)
            {
                Actors.ActorInstance actor = (eventData.eyesTarget as Actors.ActorInstance);
                targetPos = actor.GetTransformPositionAtTime(time, eventData.eyesSubTarget, bExecutingLD);
            }

            nonAdjusted = targetPos;

            position = targetPos + eventData.eyesOffset;
        }
        else
        {
            // Without an eyes target, the main target and sub-target are used, still shifted by
            // eyesOffset rather than the main offset.
            Vector3 targetPos = eventData.target.localPosition;

            if (!string.IsNullOrEmpty(eventData.subTarget) &&
                eventData.subTarget != "(none)" &&
                eventData.target is Actors.ActorInstance)
            {
                Actors.ActorInstance actor = (eventData.target as Actors.ActorInstance);
                targetPos = actor.GetTransformPositionAtTime(time, eventData.subTarget, bExecutingLD);
            }

            nonAdjusted = targetPos;


            position = targetPos + eventData.eyesOffset;
        }
        return position;
    }

    /// <summary>
    /// Calculates what the target position should be given the event.
    /// Also returns the target position without the offset applied.
    /// </summary>
	private static Vector3 ApplyTargetOffset(ActorLookAtEvent eventData, float time, out Vector3 nonAdjusted, bool bExecutingLD)
    {
        if (eventData.target != null)
        {
            if (!string.IsNullOrEmpty(eventData.subTarget) &&
                eventData.subTarget != "(none)" &&
                eventData.target is Actors.ActorInstance)
            {
                Actors.ActorInstance actor = (eventData.target as Actors.ActorInstance);
                Vector3 targetPos = actor.GetTransformPositionAtTime(time, eventData.subTarget, bExecutingLD);
                Vector3 position = eventData.offset;

                nonAdjusted = targetPos;
                return targetPos + position;


            }
            else
            {
                nonAdjusted = eventData.target.localPosition;
                return eventData.target.localPosition + eventData.offset;
            }
        }
        // A null target gives zero for both results; HandleLookAtEvent only calls this after
        // checking that target is non-null.
        nonAdjusted = Vector3.zero;
        return Vector3.zero;
    }
}

}
