namespace Framework
{
	/// <summary>
	/// Reads the protected string tables (.eb files) that map audio folder tags to names, through
	/// the game's own XOR file reader.
	/// </summary>
	public static class EBFileReader
	{
		public static void Decrypt(byte[] data)
		{
			T_3EF937CB.DecryptByteInPlace(data);
		}

		public static ushort ReadUInt16(byte[] data, int offset)
		{
			return T_3EF937CB.ReadUShort(data, offset);
		}

		public static string ReadString(byte[] data, int offset, int length)
		{
			return T_3EF937CB.DecryptTextFileFromBytes(data, offset, length);
		}
	}
}
