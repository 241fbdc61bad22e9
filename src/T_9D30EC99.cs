/// <summary>
/// Orbit camera that can be locked to a top-down view; m_cameraValuesDirty is cleared when a
/// camera object has just pushed its values.
/// </summary>
public class T_9D30EC99 : T_BE09BA06
{
	public bool lockToTopDown;

	public bool m_cameraValuesDirty;
}
