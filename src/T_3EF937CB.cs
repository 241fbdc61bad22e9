/*
 * Static helpers for byte data: XOR-decoding a range in place with a repeating 32-byte key,
 * turning bytes into UTF-8 text, and reading unsigned values at an offset. The asset loader calls
 * the in-place decode and then the text conversion for encrypted text files.
 */
using UnityEngine;
using System;
using System.Text;

public class T_3EF937CB
{
    private static byte[] m_KEY = new byte[] 
    {
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
	};

    public static void DecryptByteInPlace(byte[] bytes)
    {
        DecryptByteInPlace(bytes, 0, bytes.Length);
    }
    public static void DecryptByteInPlace(byte[] bytes, int offset, int length)
    {
        // Runs length - offset times starting at offset, with key index 0 at offset. With offset 0
        // and length n, the whole array is covered.
        for (int i=0; i<length-offset;++i)
        {
            int j = offset + i;
            bytes[j] = (byte)(bytes[j] ^ m_KEY[i % m_KEY.Length]);
        }
    }

    public static string DecryptTextFileFromBytes(byte[] bytes)
    {
        return DecryptTextFileFromBytes(bytes, 0, bytes.Length);
    }

    public static string DecryptTextFileFromBytes(byte[] bytes, int offset, int length)
    {
        // Decodes exactly length bytes starting at offset; the range must lie inside the array.
        string result = Encoding.UTF8.GetString(bytes, offset, length);
        return result;
    }

    public static uint ReadUInt(byte[] bytes, int offset)
    {
        // Uses machine byte order; offset + 4 must not exceed the array length.
        uint result = BitConverter.ToUInt32(bytes, offset);
        return result;
    }

    public static ushort ReadUShort(byte[] bytes, int offset)
    {
        ushort result = BitConverter.ToUInt16(bytes, offset);
        return result;
    }

    public static byte ReadUByte(byte[] bytes, int offset)
    {
        byte result = bytes[offset];
        return result;
    }
}
