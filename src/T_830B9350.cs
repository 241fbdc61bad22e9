public static class T_830B9350
{
	/// <summary>
	/// Space a gizmo works in.
	/// </summary>
	public enum TransformSpace
	{
		Local
	}
}
