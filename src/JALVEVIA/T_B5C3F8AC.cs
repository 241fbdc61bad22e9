/*
 * Extends T_C03E2C0 with one float, BacktalkValue, and no behaviour.
 */
using _15C6DD6D9;
using _169E4A3E;

namespace JALVEVIA
{
	public class T_B5C3F8AC : T_C03E2C0
	{
		public T_B5C3F8AC()
		{

		}

		public float BacktalkValue { get; set; }

	}
}
