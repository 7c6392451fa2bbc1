/*
 * Turns objects into bytes and back by walking their fields through compiled accessors instead of
 * Marshal. GetFields builds and caches one getter/setter list per type. WriteValue and ReadValue
 * recurse through that list, handling primitives, strings, arrays and nested objects. Reading
 * fills the object it is given, so arrays and nested objects must already exist with the right
 * lengths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

// Struct <-> Byte without Marshal (iPhone)
// Fields in declaration order (base class first), packed, little-endian, bool as 1 byte,
// char and string as BinaryWriter writes them (UTF-8, a string after its length),
// arrays by their live length, nested classes and structs in place.
public class IPhoneMarshal
{
	/// <summary>
	/// DeclaredOnly makes each type in the inheritance chain add only its own fields, so inherited
	/// fields are not listed twice. NonPublic brings private fields into the layout as well.
	/// </summary>
	const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	//Field getter/setter compiled once per type
	//(reflection's own field access faults on the unaligned 8-byte fields of Pack = 1 classes on ARM)
	class FieldAccess
	{
		public Type						m_FieldType;
		public Func<object, object>		m_Get;
		public Action<object, object>	m_Set;
	}

	/// <summary>
	/// The cache is shared by all callers, and GetFields only touches it under its lock.
	/// </summary>
	static Dictionary<Type, List<FieldAccess>> m_FieldTable = new Dictionary<Type, List<FieldAccess>>();

	//Change Struct To Byte Array
	public static byte[] StructToByte(object obj)
	{
		MemoryStream Stream = new MemoryStream();
		WriteValue(new BinaryWriter(Stream), obj.GetType(), obj);
		return Stream.ToArray();
	}

	//Fill the given Struct from Byte Array (a boxed struct is filled in its box)
	public static object ByteToStruct(object obj, byte[] data)
	{
		// Array lengths and nested instances come from obj itself; the data only supplies the
		// values.
		ReadObject(new BinaryReader(new MemoryStream(data)), obj);
		return obj;
	}

	public static int GetStructSize(object obj)
	{
		// The size is measured by serializing the object. With arrays or strings, the result
		// depends on the current contents, not only on the type.
		return StructToByte(obj).Length;
	}

	static List<FieldAccess> GetFields(Type type)
	{
		lock (m_FieldTable)
		{
			List<FieldAccess> Fields;
			if (m_FieldTable.TryGetValue(type, out Fields))
				return Fields;

			List<Type> Chain = new List<Type>();
			// Inserting at index 0 puts the root base first, so base fields precede derived ones.
			// System.Object has no instance fields and adds nothing.
			for (Type Base = type; Base != null; Base = Base.BaseType)
				Chain.Insert(0, Base);

			Fields = new List<FieldAccess>();
			foreach (Type Declaring in Chain)
			{
				foreach (FieldInfo Field in Declaring.GetFields(FIELD_FLAGS))
				{
					ParameterExpression Obj = Expression.Parameter(typeof(object));
					ParameterExpression Value = Expression.Parameter(typeof(object));
					// Unbox makes the setter write into the box itself rather than into a copy.
					MemberExpression Member = Expression.Field(type.IsValueType ? Expression.Unbox(Obj, type) : Expression.Convert(Obj, type), Field);

					FieldAccess Access = new FieldAccess();
					Access.m_FieldType = Field.FieldType;
					Access.m_Get = Expression.Lambda<Func<object, object>>(Expression.Convert(Member, typeof(object)), Obj).Compile();
					Access.m_Set = Expression.Lambda<Action<object, object>>(Expression.Assign(Member, Expression.Convert(Value, Field.FieldType)), Obj, Value).Compile();
					Fields.Add(Access);
				}
			}

			m_FieldTable[type] = Fields;
			return Fields;
		}
	}

	static void WriteValue(BinaryWriter Writer, Type type, object value)
	{
		if (type.IsArray)
		{
			foreach (object Item in (Array)value)
				WriteValue(Writer, type.GetElementType(), Item);
			return;
		}

		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Boolean:	Writer.Write(Convert.ToBoolean(value)); break;
			case TypeCode.Byte:		Writer.Write(Convert.ToByte(value)); break;
			case TypeCode.SByte:	Writer.Write(Convert.ToSByte(value)); break;
			case TypeCode.Int16:	Writer.Write(Convert.ToInt16(value)); break;
			case TypeCode.UInt16:	Writer.Write(Convert.ToUInt16(value)); break;
			case TypeCode.Int32:	Writer.Write(Convert.ToInt32(value)); break;
			case TypeCode.UInt32:	Writer.Write(Convert.ToUInt32(value)); break;
			case TypeCode.Int64:	Writer.Write(Convert.ToInt64(value)); break;
			case TypeCode.UInt64:	Writer.Write(Convert.ToUInt64(value)); break;
			case TypeCode.Single:	Writer.Write(Convert.ToSingle(value)); break;
			case TypeCode.Double:	Writer.Write(Convert.ToDouble(value)); break;
			case TypeCode.Char:		Writer.Write(Convert.ToChar(value)); break;
			case TypeCode.String:	Writer.Write(Convert.ToString(value)); break;
			default:
				// The runtime type drives nested objects, so a null nested object or array element
				// throws here.
				foreach (FieldAccess Field in GetFields(value.GetType()))
					WriteValue(Writer, Field.m_FieldType, Field.m_Get(value));
				break;
		}
	}

	static void ReadObject(BinaryReader Reader, object obj)
	{
		foreach (FieldAccess Field in GetFields(obj.GetType()))
			Field.m_Set(obj, ReadValue(Reader, Field.m_FieldType, Field.m_Get(obj)));
	}

	static object ReadValue(BinaryReader Reader, Type type, object value)
	{
		if (type.IsArray)
		{
			// The existing array decides the count: a 31-element byte array consumes exactly 31
			// bytes, and a null array throws.
			Array Items = (Array)value;
			for (int i = 0; i < Items.Length; i++)
				Items.SetValue(ReadValue(Reader, type.GetElementType(), Items.GetValue(i)), i);
			return Items;
		}

		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Boolean:	return Reader.ReadBoolean();
			case TypeCode.Byte:		return Reader.ReadByte();
			case TypeCode.SByte:	return Reader.ReadSByte();
			case TypeCode.Int16:	return Reader.ReadInt16();
			case TypeCode.UInt16:	return Reader.ReadUInt16();
			case TypeCode.Int32:	return Reader.ReadInt32();
			case TypeCode.UInt32:	return Reader.ReadUInt32();
			case TypeCode.Int64:	return Reader.ReadInt64();
			case TypeCode.UInt64:	return Reader.ReadUInt64();
			case TypeCode.Single:	return Reader.ReadSingle();
			case TypeCode.Double:	return Reader.ReadDouble();
			case TypeCode.Char:		return Reader.ReadChar();
			case TypeCode.String:	return Reader.ReadString();
			default:
				ReadObject(Reader, value);
				return value;
		}
	}
}
