/*
 * Holds the state of one load request: the bytes read, the stream, the outcome, the kind of load,
 * and the target slots.
 */
using System.IO;

public class T_1D70CA13
{
	public byte[] loadedData;
	public FileStream fileStream;
	public bool success;
	public bool loadingHeader;
	public bool loadingFarewell;
	public int saveSlot;
	public int subSaveSlot;

	public T_1D70CA13()
	{
		this.loadedData = null;
		this.fileStream = null;
		this.success = false;
		this.loadingHeader = false;
		// Both slot indices start at -1 until a caller assigns them.
		this.saveSlot = -1;
		this.subSaveSlot = -1;
	}
}
