/*
 * Holds settings for a T_F53DDC15 node: drain rate, start and success values, required and
 * possible points, an opponent name and an end node.
 */
using _169E4A3E;
using JALVEVIA._14FDF87F1;

namespace JALVEVIA
{
	public class T_C86EEDC7 : T_F53DDC15
	{
		public T_C86EEDC7()
		{
		}

		public float DrainRate { get; set; }
		public float StartValue { get; set; }
		public float SucceedValue { get; set; }
		public int RequiredPoints { get; set; }
		public int PointsPossible { get; set; }
		public string Opponent { get; set; }
		[T_F7663028]
		public T_4A9FCA5A BacktalkEnd { get; set; }
	}
}
