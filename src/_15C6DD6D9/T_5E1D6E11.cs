/*
 * Timeline node type that adds only a settable name to its base.
 */
namespace _15C6DD6D9 {
	public class T_5E1D6E11 : _169E4A3E.T_C03E2C0 {
		public string name { get; set; }
		public T_5E1D6E11() : base() {
		}
		
	}
}
