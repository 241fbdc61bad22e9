/*
 * Reads values one after another from a byte array through a single cursor, m_pos. It decodes
 * base-128 varints, zigzag varints, little-endian fixed-width integers, length-prefixed UTF-8
 * strings, and field headers that pack a field number with a wire type. The constructor checks
 * four fixed leading bytes and sets the cursor just after them; isValid reports that check, but
 * reads work either way. Object references are stored as string ids and resolved through
 * T_FC8F80C9, with unknown ids queued as pending fixups. No read checks bounds, so reading past
 * the end throws IndexOutOfRangeException.
 */
using System;
using System.IO;
using System.Text;
using _169E4A3E;
using _1A25B0A83;
using _1A25B0A83._163338D28;
using UnityEngine;

namespace _13CE7116D
{
	public class T_D5BEB1FC
	{
		/// <summary>
		/// Holds the caller's array itself, not a copy.
		/// </summary>
		protected byte[] m_data;

		protected int m_pos;

		private bool m_isValid;

		private static readonly UTF8Encoding s_utf8 = new UTF8Encoding();

		/// <summary>
		/// Static, so calling SetActiveProject on any reader changes it for all readers.
		/// </summary>
		public static T_1C4E8E29 s_activeProject = null;

		public bool isValid
		{
			get
			{
				return m_isValid;
			}
		}

		public T_D5BEB1FC()
		{
		}

		public T_D5BEB1FC(byte[] data)
		{
			m_data = data;
			m_pos = 0;
			ReadHeader();
		}

		/// <summary>
		/// True only for input of at least four bytes that starts with the fixed signature. Shorter
		/// or null input gives false.
		/// </summary>
		public static bool IsProtoData(byte[] data)
		{
			if (data == null || data.Length < 4)
			{
				return false;
			}
			if (data[0] == 80 && data[1] == 66 && data[2] == 76 && data[3] == 170)
			{
				return true;
			}
			return false;
		}

		protected void ReadHeader()
		{
			// The cursor moves past the four signature bytes even when the check fails.
			m_pos = 4;
			m_isValid = ValidatePBLData(m_data);
		}

		public static bool ValidatePBLData(byte[] data)
		{
			if (data == null || data.Length < 4)
			{
				return false;
			}
			if (data[0] == 80 && data[1] == 66 && data[2] == 76 && data[3] == 170)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Any exception from reading the file is logged with the path, and null is returned. A
		/// non-null result may still have isValid false.
		/// </summary>
		public static T_D5BEB1FC CreateFromFile(string path)
		{
			try
			{
				byte[] bytes = File.ReadAllBytes(path);
				T_D5BEB1FC result = new T_D5BEB1FC(bytes);
				return result;
			}
			catch (Exception ex)
			{
				T_EF48DC26.ErrorMsg("Error creating ProtoReader from file " + path);
				T_EF48DC26.ErrorMsg(ex.Message);
			}
			return null;
		}

		public static T_D5BEB1FC CreateFromBytes(byte[] data)
		{
			try
			{
				T_D5BEB1FC result = new T_D5BEB1FC(data);
				return result;
			}
			catch (Exception ex)
			{
				T_EF48DC26.ErrorMsg("Error creating ProtoReader from bytes");
				T_EF48DC26.ErrorMsg(ex.Message);
				T_EF48DC26.ErrorMsg(Environment.StackTrace);
			}
			return null;
		}

		public T_78CE2E9C ReadPointer(Type ownerType, string propertyName, object objToFixup, int rank1Index, int rank2Index)
		{
			// The id string is read first, so the cursor is past the reference whether or not it
			// resolves.
			string objectId = ReadString();
			T_78CE2E9C obj = T_FC8F80C9.GetRegisteredObject(objectId);
			// An id not yet registered yields null. A fixup records the target object, the
			// property and both indices so the reference can be filled in later.
			if (obj == null)
			{
				System.Reflection.PropertyInfo propertyInfo = ownerType.GetProperty(propertyName);
				if (propertyInfo == null)
				{
					// Falls back to the name from ScrambleGenericName. If both lookups fail, the
					// fixup gets a null property.
					propertyInfo = ownerType.GetProperty(T_EEDA808A.ScrambleGenericName(propertyName));
				}
				T_FC8F80C9.AddPendingFixup(new T_FC8F80C9.T_475238DB
				{
					m_objectId = objectId,
					m_objTofixup = objToFixup,
					m_pi = propertyInfo,
					m_rank1Index = rank1Index,
					m_rank2Index = rank2Index
				});
			}
			return obj;
		}

		public T_78CE2E9C ReadPointer(System.Reflection.PropertyInfo propertyInfo, object objToFixup, int rank1Index, int rank2Index)
		{
			string objectId = ReadString();
			T_78CE2E9C obj = T_FC8F80C9.GetRegisteredObject(objectId);
			if (obj == null)
			{
				T_FC8F80C9.AddPendingFixup(new T_FC8F80C9.T_475238DB
				{
					m_objectId = objectId,
					m_objTofixup = objToFixup,
					m_pi = propertyInfo,
					m_rank1Index = rank1Index,
					m_rank2Index = rank2Index
				});
			}
			return obj;
		}

		public int GetPos()
		{
			return m_pos;
		}

		/// <summary>
		/// Accepts any value without checking it; the next read starts there.
		/// </summary>
		public void SetPos(int pos)
		{
			m_pos = pos;
		}

		public void SetActiveProject(T_1C4E8E29 project)
		{
			s_activeProject = project;
		}

		public bool SkipProperty(WireType wireType)
		{
			// Varint kinds consume one varint whatever its length, and fixed kinds skip 4 or 8
			// bytes.
			switch (wireType)
			{
			case WireType.kVarint:
			case WireType.kVarintZ:
				ReadVarInt();
				return true;
			case WireType.k32bit:
				m_pos += 4;
				return true;
			case WireType.k64bit:
				m_pos += 8;
				return true;
			case WireType.kVarLen:
				// Skips the length prefix plus the payload, so a prefix of 5 advances past 5 bytes
				// after the prefix. The length is read before m_pos is, so that the prefix, of
				// one byte or more, is passed over too.
				int length = (int)ReadVarInt();
				m_pos += length;
				return true;
			// An unknown wire type is logged, leaves the cursor where it was, and returns false.
			default:
				T_EF48DC26.ErrorMsg("Error, invalid wiretype for SkipProperty");
				T_EF48DC26.ErrorMsg(Environment.StackTrace);
				break;
			}
			return false;
		}

		public void SkipObject(int size)
		{
			// Moves past size bytes plus one extra byte.
			m_pos += size + 1;
		}

		public string ReadString()
		{
			int length = (int)ReadVarInt();
			// A zero length returns an empty string without reading data.
			if (length == 0)
			{
				return string.Empty;
			}
			string text = s_utf8.GetString(m_data, m_pos, length);
			m_pos += length;
			return text;
		}

		/// <summary>
		/// Skips headers and their payloads until a header with field number zero, which is any
		/// header varint below 8. It then reads one more varint, and a nonzero value there skips a
		/// further class recursively.
		/// </summary>
		public void SkipClass()
		{
			while (true)
			{
				int fieldNumber;
				WireType wireType;
				ReadHeaderOrZero(out fieldNumber, out wireType);
				if (fieldNumber != 0)
				{
					SkipProperty(wireType);
					continue;
				}
				uint endMarker = (uint)ReadVarUInt();
				if (endMarker != 0)
				{
					SkipClass();
				}
				break;
			}
		}

		public void ReadHeaderOrZero(out int fieldNumber, out WireType wireType)
		{
			// The low three bits are the wire type and the rest is the field number. A header of
			// 26 gives wire type 2 and field 3.
			ulong header = ReadVarUInt();
			wireType = (WireType)(header & 7);
			fieldNumber = (int)(header >> 3);
		}

		public int ReadSize()
		{
			return (int)ReadVarInt();
		}

		public long ReadVarInt()
		{
			// Each byte adds its low seven bits at the next multiple of 7, and a set high bit
			// means another byte follows. Bytes 0xAC 0x02 give 44 plus 2 shifted left by 7, which
			// is 300.
			long result = 0L;
			int shift = 0;
			byte current;
			do
			{
				current = m_data[m_pos++];
				result |= (uint)((current & 0x7F) << shift);
				shift += 7;
			}
			while ((current & 0x80) == 128);
			return result;
		}

		public ulong ReadVarUInt()
		{
			ulong result = 0uL;
			int shift = 0;
			byte current;
			do
			{
				current = m_data[m_pos++];
				result += (uint)((current & 0x7F) << shift);
				shift += 7;
			}
			while ((current & 0x80) == 128);
			return result;
		}

		public long ReadVarIntZ()
		{
			long value = ReadVarInt();
			// Zigzag decoding maps 0, 1, 2 and 3 to 0, -1, 1 and -2.
			return (value >> 1) ^ -(value & 1);
		}

		public float ReadFloat()
		{
			// BitConverter uses the machine's byte order.
			float result = BitConverter.ToSingle(m_data, m_pos);
			m_pos += 4;
			return result;
		}

		/// <summary>
		/// The narrowing readers below cast without checks, so higher bits are dropped. ReadBool is
		/// true for any nonzero value.
		/// </summary>
		public ulong ReadUInt64(WireType wireType)
		{
			return ReadUInt(wireType);
		}

		public uint ReadUInt32(WireType wireType)
		{
			return (uint)ReadUInt(wireType);
		}

		public ushort ReadUInt16(WireType wireType)
		{
			return (ushort)ReadUInt(wireType);
		}

		public byte ReadByte(WireType wireType)
		{
			return (byte)ReadUInt(wireType);
		}

		public bool ReadBool(WireType wireType)
		{
			return ReadUInt(wireType) != 0;
		}

		public long ReadInt64(WireType wireType)
		{
			return ReadInt(wireType);
		}

		public int ReadInt32(WireType wireType)
		{
			return (int)ReadInt(wireType);
		}

		public short ReadInt16(WireType wireType)
		{
			return (short)ReadInt(wireType);
		}

		public char ReadChar(WireType wireType)
		{
			return (char)ReadInt(wireType);
		}

		/// <summary>
		/// Handles fixed and plain varint encodings. A zigzag or other kind is logged, consumes
		/// nothing, and returns 0.
		/// </summary>
		public ulong ReadUInt(WireType wireType)
		{
			switch (wireType)
			{
			case WireType.k32bit:
				return ReadFixedUInt32();
			case WireType.k64bit:
				return ReadFixedUInt64();
			case WireType.kVarint:
				return ReadVarUInt();
			default:
				T_EF48DC26.ErrorMsg("Error, invalid wiretype");
				T_EF48DC26.ErrorMsg(Environment.StackTrace);
				break;
			}
			return 0uL;
		}

		/// <summary>
		/// Unlike ReadUInt, this also decodes zigzag varints.
		/// </summary>
		public long ReadInt(WireType wireType)
		{
			switch (wireType)
			{
			case WireType.k32bit:
				return ReadFixedInt32();
			case WireType.k64bit:
				return ReadFixedInt64();
			case WireType.kVarint:
				return ReadVarInt();
			case WireType.kVarintZ:
				return ReadVarIntZ();
			default:
				T_EF48DC26.ErrorMsg("Error, invalid wiretype");
				T_EF48DC26.ErrorMsg(Environment.StackTrace);
				break;
			}
			return 0L;
		}

		private int ReadFixedInt32()
		{
			// Little-endian: the first byte is the least significant, so bytes 01 00 00 00 give 1.
			// Operands are evaluated left to right, so the increments read the bytes in order.
			return m_data[m_pos++] | (m_data[m_pos++] << 8) | (m_data[m_pos++] << 16) | (m_data[m_pos++] << 24);
		}

		private uint ReadFixedUInt32()
		{
			return (uint)(m_data[m_pos++] | (m_data[m_pos++] << 8) | (m_data[m_pos++] << 16) | (m_data[m_pos++] << 24));
		}

		private long ReadFixedInt64()
		{
			return m_data[m_pos++] | ((long)m_data[m_pos++] << 8) | ((long)m_data[m_pos++] << 16) | ((long)m_data[m_pos++] << 24) | ((long)m_data[m_pos++] << 32) | ((long)m_data[m_pos++] << 40) | ((long)m_data[m_pos++] << 48) | ((long)m_data[m_pos++] << 56);
		}

		private ulong ReadFixedUInt64()
		{
			return m_data[m_pos++] | ((ulong)m_data[m_pos++] << 8) | ((ulong)m_data[m_pos++] << 16) | ((ulong)m_data[m_pos++] << 24) | ((ulong)m_data[m_pos++] << 32) | ((ulong)m_data[m_pos++] << 40) | ((ulong)m_data[m_pos++] << 48) | ((ulong)m_data[m_pos++] << 56);
		}

		public object ReadGenericObjectFromGeneratedCode(object context)
		{
			// The size prefix is read and discarded; the type id that follows picks the decoding.
			ReadSize();
			switch ((T_88C054AC.GenericTypeIds)ReadVarInt())
			{
			case T_88C054AC.GenericTypeIds.kBool:
				return ReadVarUInt() != 0;
			case T_88C054AC.GenericTypeIds.kByte:
				return (byte)ReadVarUInt();
			case T_88C054AC.GenericTypeIds.kChar:
				return (char)ReadVarInt();
			case T_88C054AC.GenericTypeIds.kColor:
			{
				// Colour channels are packed low byte first, with red in bits 0 to 7 and alpha in
				// bits 24 to 31.
				uint packed = (uint)ReadUInt(WireType.k32bit);
				byte r = (byte)((packed >> 0) & 0xFF);
				byte g = (byte)((packed >> 8) & 0xFF);
				byte b = (byte)((packed >> 16) & 0xFF);
				byte a = (byte)((packed >> 24) & 0xFF);
				return new Color32(r, g, b, a);
			}
			case T_88C054AC.GenericTypeIds.kDouble:
			{
				float value = ReadFloat();
				return (double)value;
			}
			case T_88C054AC.GenericTypeIds.kFloat:
				return ReadFloat();
			case T_88C054AC.GenericTypeIds.kInt16:
				return (short)ReadVarInt();
			case T_88C054AC.GenericTypeIds.kInt32:
				return (int)ReadVarInt();
			case T_88C054AC.GenericTypeIds.kInt64:
				return ReadVarInt();
			case T_88C054AC.GenericTypeIds.kKnownType:
				// The as cast gives null when context is not a T_C03E2C0.
				return T_E1035FC4.ReadObject(this, false, context as T_C03E2C0);
			case T_88C054AC.GenericTypeIds.kQuaternion:
			{
				// Arguments are evaluated left to right, so the floats are read in x, y, z, w
				// order.
				Quaternion quaternion = new Quaternion(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
				return quaternion;
			}
			case T_88C054AC.GenericTypeIds.kUInt16:
				return (ushort)ReadVarUInt();
			case T_88C054AC.GenericTypeIds.kUInt32:
				return (uint)ReadVarUInt();
			case T_88C054AC.GenericTypeIds.kUInt64:
				return ReadVarUInt();
			case T_88C054AC.GenericTypeIds.kVector2:
			{
				Vector2 vector2 = new Vector2(ReadFloat(), ReadFloat());
				return vector2;
			}
			case T_88C054AC.GenericTypeIds.kVector3:
			{
				Vector3 vector3 = new Vector3(ReadFloat(), ReadFloat(), ReadFloat());
				return vector3;
			}
			case T_88C054AC.GenericTypeIds.kVector4:
			{
				Vector4 vector4 = new Vector4(ReadFloat(), ReadFloat(), ReadFloat(), ReadFloat());
				return vector4;
			}
			// kInvalid and any unlisted id return null.
			case T_88C054AC.GenericTypeIds.kInvalid:
				break;
			}
			return null;
		}
	}
}
