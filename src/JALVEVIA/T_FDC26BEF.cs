/*
 * Plain data record of a cue, sheet, song and artist name, with no logic.
 */
using _15C6DD6D9;
using _169E4A3E;

namespace JALVEVIA
{
	public class T_FDC26BEF : T_5F9933AE
	{
		public T_FDC26BEF()
		{

		}

		public string cueName { get; set; }
		public string sheetName { get; set; }
		public string songName { get; set; }
		public string artist { get; set; }
	}
}
