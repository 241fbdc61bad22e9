using System.Collections.Generic;

namespace _19480244B
{
	/// <summary>
	/// One lip-sync keyframe: its time and the weights of the visemes it sets; visemes it does
	/// not list weigh 0.
	/// </summary>
	public class T_E6DC38C8
	{
		public float Time { get; set; }

		public List<T_7F406960> Elements { get; set; }
	}
}
