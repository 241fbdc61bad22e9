/*
 * No members; scene nodes add its node name as a localization sheet.
 */
using _15C6DD6D9;

namespace JALVEVIA
{
	public class T_D14C8E7 : T_5F9933AE
	{
		public T_D14C8E7()
		{
		
		}
	}
}
