/// <summary>
/// Save file helpers.
/// </summary>
public static class FileUtils
{
	/// <summary>
	/// Scrambles the buffer in place by XOR with a key that depends on each byte's position, so a
	/// second call on the same buffer gives back the original bytes.
	/// </summary>
	public static void ScrambleByteArray(byte[] data)
	{
		if (data == null)
		{
			return;
		}
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= (byte)(0xA5 ^ (i * 31) ^ (i >> 8));
		}
	}
}
