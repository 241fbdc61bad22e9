using _15C6DD6D9;

namespace JALVEVIA
{
	/// <summary>
	/// One credits entry: a header, subheader, title or body line, or the name of an image.
	/// </summary>
	public class T_429B21AA : T_5F9933AE
	{
		public enum CreditType
		{
			kHeader,
			kSubheader,
			kTitle,
			kBody,
			kImage
		}

		public T_429B21AA()
		{

		}

		public CreditType creditsType { get; set; }
		public string text { get; set; }
	}
}
