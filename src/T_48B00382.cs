/// <summary>
/// CRC-32 (reflected polynomial 0xEDB88320) over a byte range, continuing from a seed: passing the
/// result of one call as the seed of the next gives the checksum of both ranges together.
/// </summary>
public static class T_48B00382
{
	private static uint[] s_table;

	public static uint MakeCrc32(uint seed, byte[] data, int offset, int count)
	{
		if (s_table == null)
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = ((c & 1) != 0) ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
				}
				table[n] = c;
			}
			s_table = table;
		}
		uint crc = ~seed;
		for (int i = offset; i < offset + count; i++)
		{
			crc = s_table[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
		}
		return ~crc;
	}
}
