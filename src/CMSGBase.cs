/*
 * Serializes network messages by reflection. fields() lists the public instance fields from the
 * base class down, and each class's fields are sorted by metadata token. write and read walk that
 * same list, so both ends must hold the same message class. The static write/read pair handles
 * each supported type: integers, float, string, Vector3, arrays with a ushort count, and a
 * CBinaryReader that takes every remaining byte. idOf returns the NetMessage attribute id, or 0
 * for a class without one. send does nothing while CNetwork is not connected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Mensaje de red: viajan sus campos publicos en orden de declaracion (los de la clase base primero).
/// Un CBinaryReader, siempre el ultimo campo, se queda con el resto del mensaje.
/// </summary>
public class CMSGBase
{
	public CMSGBase()
	{
	}

	public virtual void process(CNetwork _net)
	{
	}

	public void send(bool cpu = false)
	{
		if (CNetwork.connected)
			CNetwork.instance.send(this, cpu);
	}

	public static ushort idOf(Type _type)
	{
		object[] a = _type.GetCustomAttributes(typeof(NetMessage), false);
		return a.Length > 0 ? ((NetMessage)a[0]).id : (ushort)0;
	}

	static List<FieldInfo> fields(Type _type)
	{
		// The recursion stops at CMSGBase, so fields of base classes come before those of derived
		// ones.
		List<FieldInfo> l = _type == typeof(CMSGBase) ? new List<FieldInfo>() : fields(_type.BaseType);
		// DeclaredOnly keeps inherited fields from being listed twice, since the base type's call
		// already added them.
		l.AddRange(_type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(f => f.MetadataToken));
		return l;
	}

	public void write(BinaryWriter _w)
	{
		// A null string is written as "" and a null array as an empty array (count 0). A null of
		// any other type writes no bytes at all.
		foreach (FieldInfo f in fields(GetType()))
			write(_w, f.GetValue(this) ?? (f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : null));
	}

	public void read(BinaryReader _r)
	{
		foreach (FieldInfo f in fields(GetType()))
			f.SetValue(this, read(_r, f.FieldType));
	}

	static void write(BinaryWriter _w, object _v)
	{
		switch (_v)
		{
			case null: break;
			case byte v: _w.Write(v); break;
			case sbyte v: _w.Write(v); break;
			case short v: _w.Write(v); break;
			case ushort v: _w.Write(v); break;
			case int v: _w.Write(v); break;
			case uint v: _w.Write(v); break;
			case float v: _w.Write(v); break;
			case string v: _w.Write(v); break;
			case Vector3 v: _w.Write(v.x); _w.Write(v.y); _w.Write(v.z); break;
			// Consumes the reader, copying everything from its current position to the end of its
			// stream.
			case CBinaryReader v: _w.Write(v.ReadBytes((int)(v.BaseStream.Length - v.BaseStream.Position))); break;
			case Array v:
				// The element count is kept in 16 bits, so only arrays of up to 65535 elements
				// round-trip.
				_w.Write((ushort)v.Length);
				foreach (object o in v)
					write(_w, o);
				break;
			default: throw new NotSupportedException(_v.GetType().Name);
		}
	}

	static object read(BinaryReader _r, Type _t)
	{
		if (_t == typeof(Vector3))
			return new Vector3(_r.ReadSingle(), _r.ReadSingle(), _r.ReadSingle());
		if (_t == typeof(CBinaryReader))
			return new CBinaryReader(new MemoryStream(_r.ReadBytes((int)(_r.BaseStream.Length - _r.BaseStream.Position))));
		if (_t.IsArray)
		{
			Array a = Array.CreateInstance(_t.GetElementType(), _r.ReadUInt16());
			for (int i = 0; i < a.Length; i++)
				a.SetValue(read(_r, _t.GetElementType()), i);
			return a;
		}
		switch (Type.GetTypeCode(_t))
		{
			case TypeCode.Byte: return _r.ReadByte();
			case TypeCode.SByte: return _r.ReadSByte();
			case TypeCode.Int16: return _r.ReadInt16();
			case TypeCode.UInt16: return _r.ReadUInt16();
			case TypeCode.Int32: return _r.ReadInt32();
			case TypeCode.UInt32: return _r.ReadUInt32();
			case TypeCode.Single: return _r.ReadSingle();
			case TypeCode.String: return _r.ReadString();
		}
		// Any type not handled above, such as bool, long or double, throws here.
		throw new NotSupportedException(_t.Name);
	}
}
