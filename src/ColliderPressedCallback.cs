/// <summary>
/// Delegate type for parameterless callbacks that return a bool.
/// </summary>
public delegate bool ColliderPressedCallback();
