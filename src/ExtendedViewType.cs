/// <summary>
/// Three view options, Direct, Dynamic and None, numbered 0 to 2.
/// </summary>
public enum ExtendedViewType {
    Direct, 
    Dynamic, 
    None,
}
