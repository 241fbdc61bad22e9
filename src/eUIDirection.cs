/// <summary>
/// Each opposite pair are negatives: up/down ±1, left/right ±2.
/// </summary>
public enum eUIDirection {
	kUp = 1,
	kDown = -1,
	kLeft = 2,
	kRight = -2,
}
