/*
 * A voice action for prerecorded dialogue on the Dialogue cue sheet that also drives a target
 * actor. Trigger copies dialogClip into voClip, uses the target as the sound owner when none is
 * set, plays through the base, and resets the elapsed time. Each update advances that time and
 * feeds it to the actor's dialog handling and animations.
 */
using System;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_BDDE6CE0 : T_3CA13950
  {
    private float m_elapsed;

    [field: NonSerialized]
    [T_F7663028]
    public DialogNodes.PrerecordedDialogLineNode dialogClip { get; set; }

    [field: NonSerialized]
    [T_F7663028]
    public Actors.ActorInstance target { get; set; }

    [field: NonSerialized]
    public float strength { get; set; }

    protected override string GetCueSheet()
    {
      return "Dialogue";
    }

    public override bool Trigger()
    {
      voClip = dialogClip;
      // An owner set elsewhere is kept; the target fills in only when none is set.
      if (OwnerObject == null && target != null)
      {
        OwnerObject = target;
      }

      bool result = base.Trigger();

      // The actor is updated at time 0 right after the base trigger, whatever result that trigger
      // returned.
      if (target != null && target.Instance != null)
      {
        m_elapsed = 0f;
        target.HandleDialogObject(this, m_elapsed);
        target.UpdateActiveAnimations(m_elapsed);
      }
      return result;
    }

    public override void OnUpdate(float deltaTime)
    {
      base.OnUpdate(deltaTime);
      m_elapsed += deltaTime;
      if (target != null)
      {
        target.HandleDialogObject(this, m_elapsed);
        target.UpdateActiveAnimations(m_elapsed);
      }
    }

    /// <summary>
    /// Fills weights from the clip at the given time, passing strength. With no clip, the array is
    /// left untouched.
    /// </summary>
    public void GetVisemeWeights(float time, float[] weights)
    {
      if (dialogClip != null)
      {
        dialogClip.GetVisemeWeights(time, 0f, strength, weights);
      }
    }
  }
}
