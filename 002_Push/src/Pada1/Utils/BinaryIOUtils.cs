/*
 * Serializes single values through a BinaryWriter or BinaryReader by matching their runtime type,
 * with no type tag in the stream. Read uses the value passed in only as a type marker and replaces
 * it with what it reads. So a reader must hand in values of the same types, in the same order, as
 * the writer did, or later reads go out of step.
 */
using System;
using System.IO;
using UnityEngine;

namespace Pada1.Utils
{
	/// <summary>
	/// Writes and reads values by their runtime type: bool as 1 byte, Vector3 as x,y,z singles, Quaternion as x,y,z,w singles.
	/// </summary>
	public static class BinaryIOUtils
	{
		public static void Write(BinaryWriter writer, object value)
		{
			switch (value)
			{
				case bool b: writer.Write(b); break;
				case int i: writer.Write(i); break;
				case long l: writer.Write(l); break;
				case float f: writer.Write(f); break;
				case double d: writer.Write(d); break;
				case string s: writer.Write(s); break;
				case Vector2 v2: writer.Write(v2.x); writer.Write(v2.y); break;
				case Vector3 v3: writer.Write(v3.x); writer.Write(v3.y); writer.Write(v3.z); break;
				case Quaternion q: writer.Write(q.x); writer.Write(q.y); writer.Write(q.z); writer.Write(q.w); break;
				case Color c: writer.Write(c.r); writer.Write(c.g); writer.Write(c.b); writer.Write(c.a); break;
				// A null value, or any type not listed here (such as byte or short), lands here
				// and throws, so callers must box only the listed types.
				default: throw new NotSupportedException("BinaryIOUtils cannot write [" + value + "]");
			}
		}

		/// <summary>
		/// Reads a value of the runtime type of the given one and stores it there.
		/// </summary>
		public static void Read(BinaryReader reader, ref object value)
		{
			switch (value)
			{
				case bool _: value = reader.ReadBoolean(); break;
				case int _: value = reader.ReadInt32(); break;
				case long _: value = reader.ReadInt64(); break;
				case float _: value = reader.ReadSingle(); break;
				case double _: value = reader.ReadDouble(); break;
				case string _: value = reader.ReadString(); break;
				// Arguments are evaluated left to right, so the reads fill x, then y (then z and
				// w, or r, g, b and a) in the same order that Write emitted them.
				case Vector2 _: value = new Vector2(reader.ReadSingle(), reader.ReadSingle()); break;
				case Vector3 _: value = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); break;
				case Quaternion _: value = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); break;
				case Color _: value = new Color(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()); break;
				default: throw new NotSupportedException("BinaryIOUtils cannot read [" + value + "]");
			}
		}
	}
}
