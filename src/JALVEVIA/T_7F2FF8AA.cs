using _15C6DD6D9;

namespace JALVEVIA
{
	/// <summary>
	/// Root of a credits document; its children are the credits entries in order.
	/// </summary>
	public class T_7F2FF8AA : T_5F9933AE
	{
		public T_7F2FF8AA()
		{

		}
	}
}
