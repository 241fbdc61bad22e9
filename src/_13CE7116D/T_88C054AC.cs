using System;
using System.Collections.Generic;
using _1A25B0A83;

namespace _13CE7116D
{
	/// <summary>
	/// The global schema of PBL data: which class each class id stands for, and the property name
	/// behind each of its field numbers. Ids below 18 are GenericTypeIds of built-in
	/// values, so class ids start above them.
	/// </summary>
	public class T_88C054AC
	{
		public enum GenericTypeIds
		{
			kInvalid,
			kBool,
			kByte,
			kChar,
			kColor,
			kDouble,
			kFloat,
			kInt16,
			kInt32,
			kInt64,
			kUInt16,
			kUInt32,
			kUInt64,
			kKnownType,
			kQuaternion,
			kVector2,
			kVector3,
			kVector4
		}

		private class ClassInfo
		{
			public Type m_type;
			public Dictionary<int, string> m_properties = new Dictionary<int, string>();
		}

		private static Dictionary<uint, ClassInfo> s_classes = new Dictionary<uint, ClassInfo>();

		/// <summary>
		/// Reads the schema file: the PBL signature, then a varint count of classes, each given as
		/// varint class id, string type name (as the game's assembly names it), varint count of
		/// properties and, per property, varint field number and string property name. A missing or invalid file leaves the schema empty.
		/// </summary>
		public static void LoadGlobalSchema(string path)
		{
			s_classes.Clear();
			if (!System.IO.File.Exists(path))
			{
				T_EF48DC26.WarningMsg("PBL schema not found: " + path);
				return;
			}
			T_D5BEB1FC reader = T_D5BEB1FC.CreateFromFile(path);
			if (reader == null || !reader.isValid)
			{
				T_EF48DC26.ErrorMsg("PBL schema is not PBL data: " + path);
				return;
			}
			try
			{
				int classCount = (int)reader.ReadVarInt();
				for (int i = 0; i < classCount; i++)
				{
					uint classId = (uint)reader.ReadVarUInt();
					ClassInfo info = new ClassInfo();
					string typeName = reader.ReadString();
					info.m_type = typeof(T_88C054AC).Assembly.GetType(typeName);
					if (info.m_type == null)
					{
						T_EF48DC26.WarningMsg("PBL schema names an unknown class: " + typeName);
					}
					int propertyCount = (int)reader.ReadVarInt();
					for (int j = 0; j < propertyCount; j++)
					{
						int fieldNumber = (int)reader.ReadVarInt();
						info.m_properties[fieldNumber] = reader.ReadString();
					}
					s_classes[classId] = info;
				}
			}
			catch (Exception ex)
			{
				T_EF48DC26.ErrorMsg("PBL schema could not be read: " + path + ": " + ex.Message);
			}
		}

		/// <summary>
		/// Null for an id the schema does not know.
		/// </summary>
		public static Type GetClassType(uint classId)
		{
			ClassInfo info;
			return s_classes.TryGetValue(classId, out info) ? info.m_type : null;
		}

		public static string GetPropertyName(uint classId, int fieldNumber)
		{
			ClassInfo info;
			string name;
			if (s_classes.TryGetValue(classId, out info) && info.m_properties.TryGetValue(fieldNumber, out name))
			{
				return name;
			}
			return null;
		}
	}
}
