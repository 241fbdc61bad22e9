using UnityEngine;
using StateMachine;

// An abstract interface. This is how state machine commands are executed when they are fired off.
public abstract class STCommandBase : STObjectBase
{
    /// <summary>
    /// Runs the command against the current state model.
    /// </summary>
    public abstract void Do(GameStateModel model);

    public string objectName { get; set; }
}
