/// <summary>
/// All possible controller buttons, keys and inputs
/// </summary>
public enum eJoystickKey {
	/// <summary>
	/// Stick axes at the end are ranges from -1 to 1 rather than buttons.
	/// </summary>
	kNone       		,	// No Input (reset variable)
	kStart				,	// Start button on PS3 and Linux
	kSelect				,	// Select button on PS3 and Linux
	kDPadUp				,	// DPad_PS3/Linux key up
	kDPadRight			,	// DPad_PS3/Linux key right
	kDPadLeft			,	// DPad_PS3/Linux key left
	kDPadDown			,	// DPad_PS3/Linux key down
	kR1					,	// Top Right Trigger PS3
	kR2					,	// Bottom Right Trigger PS3
	kR3					,	// Right Stick PS3
	kL1					,	// Top Left Trigger PS3
	kL2					,	// Bottom Left Trigger PS3
	kL3					,	// Left Stick PS3
	kAction1			,	// PS3/Xbox		: Triangle/B
	kAction2			,	// PS3/Xbox		: Square/A
	kAction3			,	// PS3/Xbox		: X/Y
	kAction4			,	// PS3/Xbox		: Circle/X
	kPlatform			,	// PS3/Xbox		: PlayStation/X-box button
	kLeftStickX			,	// PS3/Xbox/XIM	: [-1, 1] negative is left
	kLeftStickY			,	// PS3/Xbox/XIM	: [-1, 1] negative is up
	kRightStickX		,	// PS3/Xbox/XIM	: [-1, 1] negative is left
	kRightStickY			// PS3/Xbox/XIM	: [-1, 1] negative is up
}
