/*
 * Carries no data; episode nodes gather instances beneath them as menu levels.
 */
using _15C6DD6D9;

namespace JALVEVIA
{
	public class T_224FE4D7 : T_5F9933AE
	{
		public T_224FE4D7()
		{

		}
	}
}
