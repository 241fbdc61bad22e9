using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using _13CE7116D;
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

/// <summary>
/// Entry point and object reading of the PBL reader. An object is a varint class id followed by
/// its levels, most derived first: a level is a run of fields (header, value) ended by a zero
/// header and the varint id of the parent class whose level follows, 0 after the last. Class ids
/// and field numbers are looked up in the global schema (T_88C054AC); ids up to
/// GenericTypeIds.kVector4 other than kKnownType are built-in values. A class with a reader of its
/// own in the other part of this class is read by it; any other level is read through the schema.
/// </summary>
public partial class T_E1035FC4
{
    private static Dictionary<Type, MethodInfo> s_classReaders;

    /// <summary>
    /// Reads the object that follows the PBL signature. Returns null for data that is not PBL or
    /// cannot be read. Pointers to objects that are not loaded yet stay queued for
    /// T_FC8F80C9.FixupPointers.
    /// </summary>
    public static object DeserializeFromBytes(byte[] data)
    {
        T_D5BEB1FC pr = T_D5BEB1FC.CreateFromBytes(data);
        if (pr == null || !pr.isValid)
        {
            T_EF48DC26.ErrorMsg("T_E1035FC4.DeserializeFromBytes: the data is not PBL data");
            return null;
        }
        try
        {
            return ReadObject(pr, false, null);
        }
        catch (Exception ex)
        {
            T_EF48DC26.ErrorMsg("T_E1035FC4.DeserializeFromBytes: could not read the data: " + ex.Message);
        }
        return null;
    }

    /// <summary>
    /// Reads one object; readSize says whether a size prefix comes first, as it does for an object
    /// stored in a field. Class id 0 is a null object. An object of an unknown class is skipped
    /// and read as null. A tree node read with a parent is hung under that parent.
    /// </summary>
    public static object ReadObject(T_D5BEB1FC pr, bool readSize, object parent)
    {
        if (readSize)
        {
            pr.ReadSize();
        }
        uint classId = (uint)pr.ReadVarUInt();
        if (classId == (uint)T_88C054AC.GenericTypeIds.kInvalid)
        {
            return null;
        }
        if (classId <= (uint)T_88C054AC.GenericTypeIds.kVector4 && classId != (uint)T_88C054AC.GenericTypeIds.kKnownType)
        {
            return _ReadGenericValue(pr, (T_88C054AC.GenericTypeIds)classId);
        }
        Type type = T_88C054AC.GetClassType(classId);
        if (type == null)
        {
            T_EF48DC26.WarningMsg("T_E1035FC4.ReadObject: class id " + classId + " is not in the schema, its object is skipped");
            pr.SkipClass();
            return null;
        }
        object obj = Activator.CreateInstance(type, true);
        T_C03E2C0 node = obj as T_C03E2C0;
        if (node != null && parent is T_C03E2C0)
        {
            node.parent = (T_C03E2C0)parent;
        }
        MethodInfo classReader = _GetClassReader(type);
        if (classReader != null)
        {
            classReader.Invoke(null, new object[] { obj, pr });
        }
        else
        {
            ReadPropertiesFallback(pr, obj, classId);
        }
        T_FC8F80C9.RegisterObject(obj as T_78CE2E9C);
        return obj;
    }

    /// <summary>
    /// Reads the level of class parentTypeId into obj through the schema, then the levels of its
    /// parents. A field the schema or the object does not know is skipped by its wire type.
    /// </summary>
    public static void ReadPropertiesFallback(T_D5BEB1FC pr, object obj, uint parentTypeId)
    {
        while (true)
        {
            int fieldNumber;
            WireType wireType;
            pr.ReadHeaderOrZero(out fieldNumber, out wireType);
            if (fieldNumber == 0)
            {
                uint num = (uint)pr.ReadVarUInt();
                if (num != 0)
                {
                    T_E1035FC4.ReadPropertiesFallback(pr, obj, num);
                }
                return;
            }
            string propertyName = T_88C054AC.GetPropertyName(parentTypeId, fieldNumber);
            PropertyInfo propertyInfo = (propertyName != null) ? T_78CE2E9C._13CE0A9D8(obj.GetType(), propertyName) : null;
            if (propertyInfo == null || !propertyInfo.CanWrite || !_ReadProperty(pr, obj, propertyInfo, wireType))
            {
                pr.SkipProperty(wireType);
            }
        }
    }

    // Parent levels whose classes have no reader of their own are read through the schema.
    private static void _180DC255(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 98);
    }

    private static void _1C934F067(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 333);
    }

    private static void _114ADF4B3(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 110);
    }

    private static void _1A9F9ACBA(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 37);
    }

    private static void _11D074555(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 30);
    }

    private static void _11AE159(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 165);
    }

    private static void _1CD37550D(object obj, T_D5BEB1FC pr)
    {
        T_E1035FC4.ReadPropertiesFallback(pr, obj, 59);
    }

    /// <summary>
    /// The class readers of this class are its static methods taking (the class, the reader).
    /// </summary>
    private static MethodInfo _GetClassReader(Type type)
    {
        if (s_classReaders == null)
        {
            Dictionary<Type, MethodInfo> readers = new Dictionary<Type, MethodInfo>();
            foreach (MethodInfo method in typeof(T_E1035FC4).GetMethods(BindingFlags.NonPublic | BindingFlags.Static))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.ReturnType == typeof(void) && parameters.Length == 2 && parameters[1].ParameterType == typeof(T_D5BEB1FC) &&
                    parameters[0].ParameterType != typeof(object))
                {
                    readers[parameters[0].ParameterType] = method;
                }
            }
            s_classReaders = readers;
        }
        MethodInfo reader;
        s_classReaders.TryGetValue(type, out reader);
        return reader;
    }

    /// <summary>
    /// Returns false, having read nothing, for a property type the reader cannot fill.
    /// </summary>
    private static bool _ReadProperty(T_D5BEB1FC pr, object obj, PropertyInfo propertyInfo, WireType wireType)
    {
        Type type = propertyInfo.PropertyType;
        object value;
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            if (!_CanReadElement(elementType))
            {
                return false;
            }
            pr.ReadSize();
            if (type.IsArray)
            {
                pr.ReadVarInt();
            }
            int count = (int)pr.ReadVarInt();
            IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                object element = _ReadElement(pr, elementType, obj, propertyInfo, i);
                if (type.IsArray)
                {
                    list[i] = element;
                }
                else
                {
                    list.Add(element);
                }
            }
            value = list;
        }
        else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
        {
            Type[] arguments = type.GetGenericArguments();
            if (arguments[0] != typeof(string) || !_CanReadElement(arguments[1]))
            {
                return false;
            }
            pr.ReadSize();
            int count = (int)pr.ReadVarInt();
            IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
            for (int i = 0; i < count; i++)
            {
                string key = pr.ReadString();
                dictionary.Add(key, _ReadElement(pr, arguments[1], obj, null, -1));
            }
            value = dictionary;
        }
        else if (type == typeof(string))
        {
            value = pr.ReadString();
        }
        else if (type == typeof(float))
        {
            value = pr.ReadFloat();
        }
        else if (type == typeof(double))
        {
            value = (double)pr.ReadFloat();
        }
        else if (type == typeof(bool))
        {
            value = pr.ReadBool(wireType);
        }
        else if (type.IsEnum)
        {
            value = Enum.ToObject(type, pr.ReadInt(wireType));
        }
        else if (type.IsPrimitive)
        {
            value = (type == typeof(ulong) || type == typeof(uint) || type == typeof(ushort) || type == typeof(byte)) ?
                Convert.ChangeType(pr.ReadUInt(wireType), type) : Convert.ChangeType(pr.ReadInt(wireType), type);
        }
        else if (_IsPointer(type, propertyInfo))
        {
            value = pr.ReadPointer(propertyInfo, obj, -1, -1);
        }
        else
        {
            value = ReadObject(pr, true, obj);
        }
        if (value == null || type.IsInstanceOfType(value))
        {
            propertyInfo.SetValue(obj, value, null);
        }
        return true;
    }

    private static bool _IsPointer(Type type, PropertyInfo propertyInfo)
    {
        return typeof(T_78CE2E9C).IsAssignableFrom(type) && propertyInfo != null && propertyInfo.IsDefined(typeof(T_F7663028Attribute), true);
    }

    private static bool _CanReadElement(Type type)
    {
        return !type.IsGenericType && !type.IsArray;
    }

    /// <summary>
    /// Elements carry no header: strings and floats are inline, signed numbers zig-zag varints,
    /// other numbers and enums plain varints, pointers ids, and anything else an object.
    /// </summary>
    private static object _ReadElement(T_D5BEB1FC pr, Type type, object owner, PropertyInfo propertyInfo, int index)
    {
        if (type == typeof(string))
        {
            return pr.ReadString();
        }
        if (type == typeof(float))
        {
            return pr.ReadFloat();
        }
        if (type == typeof(double))
        {
            return (double)pr.ReadFloat();
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, pr.ReadUInt(WireType.kVarint));
        }
        if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(sbyte))
        {
            return Convert.ChangeType(pr.ReadInt(WireType.kVarintZ), type);
        }
        if (type.IsPrimitive)
        {
            return (type == typeof(bool)) ? (object)(pr.ReadUInt(WireType.kVarint) != 0) : Convert.ChangeType(pr.ReadUInt(WireType.kVarint), type);
        }
        if (_IsPointer(type, propertyInfo))
        {
            return pr.ReadPointer(propertyInfo, owner, index, -1);
        }
        return ReadObject(pr, false, owner);
    }

    /// <summary>
    /// A built-in value stored where an object is expected, laid out as in
    /// T_D5BEB1FC.ReadGenericObjectFromGeneratedCode.
    /// </summary>
    private static object _ReadGenericValue(T_D5BEB1FC pr, T_88C054AC.GenericTypeIds typeId)
    {
        switch (typeId)
        {
        case T_88C054AC.GenericTypeIds.kBool:
            return pr.ReadVarUInt() != 0;
        case T_88C054AC.GenericTypeIds.kByte:
            return (byte)pr.ReadVarUInt();
        case T_88C054AC.GenericTypeIds.kChar:
            return (char)pr.ReadVarInt();
        case T_88C054AC.GenericTypeIds.kColor:
            uint packed = pr.ReadUInt32(WireType.k32bit);
            return new Color32((byte)packed, (byte)(packed >> 8), (byte)(packed >> 16), (byte)(packed >> 24));
        case T_88C054AC.GenericTypeIds.kDouble:
            return (double)pr.ReadFloat();
        case T_88C054AC.GenericTypeIds.kFloat:
            return pr.ReadFloat();
        case T_88C054AC.GenericTypeIds.kInt16:
            return (short)pr.ReadVarInt();
        case T_88C054AC.GenericTypeIds.kInt32:
            return (int)pr.ReadVarInt();
        case T_88C054AC.GenericTypeIds.kInt64:
            return pr.ReadVarInt();
        case T_88C054AC.GenericTypeIds.kUInt16:
            return (ushort)pr.ReadVarUInt();
        case T_88C054AC.GenericTypeIds.kUInt32:
            return (uint)pr.ReadVarUInt();
        case T_88C054AC.GenericTypeIds.kUInt64:
            return pr.ReadVarUInt();
        case T_88C054AC.GenericTypeIds.kQuaternion:
            return new Quaternion(pr.ReadFloat(), pr.ReadFloat(), pr.ReadFloat(), pr.ReadFloat());
        case T_88C054AC.GenericTypeIds.kVector2:
            return new Vector2(pr.ReadFloat(), pr.ReadFloat());
        case T_88C054AC.GenericTypeIds.kVector3:
            return new Vector3(pr.ReadFloat(), pr.ReadFloat(), pr.ReadFloat());
        case T_88C054AC.GenericTypeIds.kVector4:
            return new Vector4(pr.ReadFloat(), pr.ReadFloat(), pr.ReadFloat(), pr.ReadFloat());
        }
        return null;
    }
}
