/*
 * Data node that scene nodes collect as analytic fallback objects.
 */
using _15C6DD6D9;
using _169E4A3E;

namespace JALVEVIA
{
	public class T_AFB8A2FB : T_5F9933AE
	{
		public T_AFB8A2FB()
		{

		}

		public STConditionalBase fallbackCondition { get; set; }
		public string fallbackVariable { get; set; }
		public bool isMajorChoice { get; set; }
	}
}
