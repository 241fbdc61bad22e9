/*
 * No members; scene nodes use its node name as a graffiti game-state key.
 */
using _15C6DD6D9;

namespace JALVEVIA
{
	public class T_AE1BC6DD : T_5F9933AE
	{
		public T_AE1BC6DD()
		{
		
		}
	}
}
