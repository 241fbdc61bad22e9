/// <summary>
/// Represents the drag-drop state of a UIDragDropButton
/// </summary>
public enum eDragDropState {
	kNone,		// NOT being interacted with
	kPressed,	// JUST starting to hold down mouse input
	/// <summary>
	/// kHeld is entered after three frames of holding.
	/// </summary>
	kHeld,		// BEGIN dragging after being held down for 3 frames
	kDragging,	// CURRENTLY being dragged
} // end eDragDropState enum
