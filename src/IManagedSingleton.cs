/// <summary>
/// Single-method contract: implementers define a parameterless, void ReleaseSingleton.
/// </summary>
public interface IManagedSingleton
{
    void ReleaseSingleton();
}
