/// <summary>
/// The orientation of the UIMenu and its buttons which navigate that menu
/// </summary>
public enum eMenuDirection {
	/// <summary>
	/// Menu layout axis.
	/// </summary>
	kVertical,
	kHorizontal,
} // end eMenuDirection enum
