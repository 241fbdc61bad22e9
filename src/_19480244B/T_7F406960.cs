namespace _19480244B
{
	/// <summary>
	/// The weight of one viseme in a lip-sync keyframe.
	/// </summary>
	public class T_7F406960
	{
		public int VisemeIndex { get; set; }

		public float Weight { get; set; }
	}
}
