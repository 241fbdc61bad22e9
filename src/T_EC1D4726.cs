/*
 * Holds one save request's bytes, target slot, stream, outcome and farewell flag.
 */
using System.IO;

public class T_EC1D4726
{
	public byte[] saveableData;
	public bool farewellData;
	public int slot;
	public FileStream fileStream;
	public bool success;

	public T_EC1D4726()
	{
		this.saveableData = null;
		// The slot starts at -1 until a caller assigns one.
		this.slot = -1;
		this.fileStream = null;
		this.success = false;
	}
}
