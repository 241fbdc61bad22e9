/*
 * A timeline event that runs its command through the game state manager when it starts, and
 * reports whether it must still run while the timeline is skipped.
 */
using UnityEngine;
using System;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_728B452F : T_5CE5BCCD
  {
    [field: NonSerialized]
    public STCommandBase executable { get; set; }

    public override void Started()
    {
      var sequence = mode as T_58A5E6E2;
      // While a sequence plays continuously, events placed before its continuous end time are
      // skipped entirely, including base.Started.
      if (sequence != null && sequence.isContinuous && activeStartTime < sequence.sequenceContinuousEndTime)
        return;

      base.Started();

      T_A6E913D1.Instance.m_gameStateManager.ExecuteCommand(executable);
    }

    public override void PostLoadLate()
    {
      base.PostLoadLate();
      if (executable != null)
      {
        // After load the command receives this event's owning project.
        executable.m_owningProject = m_owningProject;
      }
    }

    public override bool evaluateDuringSkip
    {
      get
      {
        if(executable != null)
        {
          var exec = executable as STGeneralCommand;
          // Only general commands whose flags contain room are evaluated during a skip.
          if(exec != null && exec.flags.Contains("room"))
          {
            return true;
          }
        }
        return false;
      }
    }
  }
}
