/// <summary>
/// Allows the flexibilty or specifying 'all' or 'any' control type
/// </summary>
public enum eControlType {
    /// <summary>
    /// Values from kPC on follow platform order, so reordering breaks that mapping.
    /// </summary>
    kUnknown = 0,
    
	// BEWARE: Order must match platform order (see eGamePlatform)!
	kPC,
	kMac,
	kLinux,
	kPS4,
	kXboxOne,
	kPS3,
	kXbox360
}
