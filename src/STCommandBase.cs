using UnityEngine;
using StateMachine;

// An abstract interface. This is how state machine commands are executed when they are fired off.
public abstract class STCommandBase : _169E4A3E.T_C03E2C0
{
    /// <summary>
    /// Runs the command against the current state model.
    /// </summary>
    public abstract void Do(GameStateModel model);

    public string objectName { get; set; }
}
