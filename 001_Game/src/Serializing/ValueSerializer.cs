/*
 * Each supported type gets a serializer that holds one write delegate and one read delegate. The
 * constructor picks that pair once from the type's kind. Serializers for arrays, collections and
 * dictionaries hold the serializers of their element, key and value types, taken through Get, so
 * nested types such as a List of int arrays are built on first use. Write and Read then run only
 * the stored delegates, with no further type checks. Every stream format here is read back field
 * by field in the order it was written, so both sides must use the same declared type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Game.Serializing
{
    /// <summary>
    /// Writes and reads one value of a declared type: primitives, string, Guid, DateTime, enums,
    /// SysBuffer, arrays, List/Queue-like collections, dictionaries (nested too), and [ProtoContract]
    /// classes, which go through protobuf-net length-prefixed (ProtoInclude subclasses included).
    /// Reference types carry a null mark (a bool, or a count of -1). Numbers are written through
    /// Convert, so an enum or a smaller integer given for an int parameter goes too. One serializer
    /// per type, built once and shared.
    /// </summary>
    public class ValueSerializer
    {
        /// <summary>
        /// The cache is shared by all threads, guarded by a lock on itself, and entries are never
        /// removed.
        /// </summary>
        private static Dictionary<Type, ValueSerializer> sSerializers = new Dictionary<Type, ValueSerializer>();

        private Action<BinaryWriter, object> mWrite;
        private Func<BinaryReader, object> mRead;

        static ValueSerializer()
        {
            // protobuf-net 2.4's compiled serializers fail on a map with struct values
            // (PlayerAsyncData.mBattleResult, Dictionary<int, BattleResult>); its reflection ones do not
            RuntimeTypeModel.Default.AutoCompile = false;
        }

        public static ValueSerializer Get(Type type)
        {
            // C# locks are reentrant, so the constructor's nested Get calls on the same thread
            // pass through. The new serializer is cached only after its constructor returns, so a
            // type that throws NotSupportedException is never stored and fails again on each Get.
            lock (sSerializers)
            {
                ValueSerializer serializer;
                if (!sSerializers.TryGetValue(type, out serializer))
                {
                    serializer = new ValueSerializer(type);
                    sSerializers[type] = serializer;
                }
                return serializer;
            }
        }

        public void Write(BinaryWriter writer, object value)
        {
            // The delegates cast or convert the boxed value, so a value that does not fit the
            // declared type throws at this point, not when the serializer is built.
            mWrite(writer, value);
        }

        public object Read(BinaryReader reader)
        {
            return mRead(reader);
        }

        public void Serialize(Stream s, object value)
        {
            // The writer is not disposed, so the stream stays open for the caller.
            Write(new BinaryWriter(s), value);
        }

        //! value: unused, the result is always a new object
        public object Deserialize(Stream s, object value)
        {
            return Read(new BinaryReader(s));
        }

        /// <summary>
        /// Null is written as a count of -1 and an empty array as 0 with no bytes, so the two stay
        /// distinct. For {1, 2} the output is the int 2 followed by the two bytes, 6 bytes in all.
        /// </summary>
        private static void WriteBytes(BinaryWriter w, byte[] data)
        {
            if (data == null)
            {
                w.Write(-1);
                return;
            }
            w.Write(data.Length);
            w.Write(data);
        }

        private static byte[] ReadBytes(BinaryReader r)
        {
            int count = r.ReadInt32();
            // BinaryReader.ReadBytes returns a shorter array if the stream ends before count
            // bytes.
            return count < 0 ? null : r.ReadBytes(count);
        }

        private ValueSerializer(Type t)
        {
            // This check comes before the switch because Type.GetTypeCode reports an enum as its
            // underlying integer code, which would read back a plain number. For an enum based on
            // byte, a value of 3 is written as the byte 3, and Enum.ToObject turns that byte back
            // into the enum value.
            if (t.IsEnum)
            {
                ValueSerializer under = Get(Enum.GetUnderlyingType(t));
                mWrite = under.mWrite;
                mRead = r => Enum.ToObject(t, under.Read(r));
                return;
            }
            // Types with no primitive code, including Nullable types such as int?, report
            // TypeCode.Object and fall through to the checks below.
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: mWrite = (w, v) => w.Write(Convert.ToBoolean(v)); mRead = r => r.ReadBoolean(); return;
                // A char is written as its two-byte UTF-16 code, whatever the writer's encoding.
                // The direct cast means only a boxed char is accepted here, unlike the Convert
                // cases.
                case TypeCode.Char: mWrite = (w, v) => w.Write((ushort)(char)v); mRead = r => (char)r.ReadUInt16(); return;
                case TypeCode.SByte: mWrite = (w, v) => w.Write(Convert.ToSByte(v)); mRead = r => r.ReadSByte(); return;
                case TypeCode.Byte: mWrite = (w, v) => w.Write(Convert.ToByte(v)); mRead = r => r.ReadByte(); return;
                case TypeCode.Int16: mWrite = (w, v) => w.Write(Convert.ToInt16(v)); mRead = r => r.ReadInt16(); return;
                case TypeCode.UInt16: mWrite = (w, v) => w.Write(Convert.ToUInt16(v)); mRead = r => r.ReadUInt16(); return;
                case TypeCode.Int32: mWrite = (w, v) => w.Write(Convert.ToInt32(v)); mRead = r => r.ReadInt32(); return;
                case TypeCode.UInt32: mWrite = (w, v) => w.Write(Convert.ToUInt32(v)); mRead = r => r.ReadUInt32(); return;
                case TypeCode.Int64: mWrite = (w, v) => w.Write(Convert.ToInt64(v)); mRead = r => r.ReadInt64(); return;
                case TypeCode.UInt64: mWrite = (w, v) => w.Write(Convert.ToUInt64(v)); mRead = r => r.ReadUInt64(); return;
                case TypeCode.Single: mWrite = (w, v) => w.Write(Convert.ToSingle(v)); mRead = r => r.ReadSingle(); return;
                case TypeCode.Double: mWrite = (w, v) => w.Write(Convert.ToDouble(v)); mRead = r => r.ReadDouble(); return;
                case TypeCode.Decimal: mWrite = (w, v) => w.Write(Convert.ToDecimal(v)); mRead = r => r.ReadDecimal(); return;
                // ToBinary keeps the DateTime's Kind, which FromBinary restores.
                case TypeCode.DateTime: mWrite = (w, v) => w.Write(((DateTime)v).ToBinary()); mRead = r => DateTime.FromBinary(r.ReadInt64()); return;
                case TypeCode.String:
                    mWrite = (w, v) =>
                    {
                        // A string is a bool mark, then BinaryWriter's length-prefixed UTF-8 text.
                        // "ab" takes 4 bytes: true, length 2, and two bytes of text. Null takes a
                        // single false byte.
                        w.Write(v != null);
                        if (v != null)
                        {
                            w.Write((string)v);
                        }
                    };
                    mRead = r => r.ReadBoolean() ? r.ReadString() : null;
                    return;
            }
            if (t == typeof(Guid))
            {
                // A Guid is always 16 bytes with no null mark.
                mWrite = (w, v) => w.Write(((Guid)v).ToByteArray());
                mRead = r => new Guid(r.ReadBytes(16));
            }
            else if (t == typeof(byte[]))
            {
                mWrite = (w, v) => WriteBytes(w, (byte[])v);
                mRead = r => ReadBytes(r);
            }
            else if (t == typeof(SysBuffer))
            {
                // SysBuffer is filled field by field as a value type. Only its data carries a null
                // mark, as a count of -1.
                mWrite = (w, v) => WriteBytes(w, ((SysBuffer)v).data);
                mRead = r =>
                {
                    SysBuffer buff;
                    buff.data = ReadBytes(r);
                    return buff;
                };
            }
            else if (t.IsArray)
            {
                Type elementType = t.GetElementType();
                ValueSerializer element = Get(elementType);
                mWrite = (w, v) =>
                {
                    Array array = (Array)v;
                    // Arrays use the same -1 mark for null. Their elements follow in index order,
                    // each written by the element type's serializer.
                    w.Write(array == null ? -1 : array.Length);
                    if (array != null)
                    {
                        foreach (object item in array)
                        {
                            element.Write(w, item);
                        }
                    }
                };
                mRead = r =>
                {
                    int count = r.ReadInt32();
                    if (count < 0)
                    {
                        return null;
                    }
                    Array array = Array.CreateInstance(elementType, count);
                    for (int i = 0; i < count; i++)
                    {
                        array.SetValue(element.Read(r), i);
                    }
                    return array;
                };
            }
            else if (t.IsGenericType && typeof(IDictionary).IsAssignableFrom(t))
            {
                // The key and value serializers come from the first two generic arguments.
                Type[] kv = t.GetGenericArguments();
                ValueSerializer key = Get(kv[0]);
                ValueSerializer val = Get(kv[1]);
                // For a Dictionary of int to string holding {1:"a"}, the output is count 1, then
                // the int 1, then a true mark and the string "a".
                mWrite = (w, v) =>
                {
                    IDictionary dic = (IDictionary)v;
                    w.Write(dic == null ? -1 : dic.Count);
                    if (dic != null)
                    {
                        foreach (DictionaryEntry entry in dic)
                        {
                            key.Write(w, entry.Key);
                            val.Write(w, entry.Value);
                        }
                    }
                };
                mRead = r =>
                {
                    int count = r.ReadInt32();
                    if (count < 0)
                    {
                        return null;
                    }
                    // The dictionary type needs a public parameterless constructor. Add throws on
                    // a duplicate key, which a stream written from one dictionary never holds.
                    IDictionary dic = (IDictionary)Activator.CreateInstance(t);
                    for (int i = 0; i < count; i++)
                    {
                        object k = key.Read(r);
                        dic.Add(k, val.Read(r));
                    }
                    return dic;
                };
            }
            else if (t.IsGenericType && typeof(ICollection).IsAssignableFrom(t))
            {
                // List<T>, Queue<T>, Game.Collections.Queue<T>: filled back in order by Add or Enqueue
                Type elementType = t.GetGenericArguments()[0];
                ValueSerializer element = Get(elementType);
                // The filling method is looked up once here and used for every read. A stream
                // count of 0 never calls it.
                MethodInfo add = t.GetMethod("Add", new Type[] { elementType }) ?? t.GetMethod("Enqueue", new Type[] { elementType });
                mWrite = (w, v) =>
                {
                    ICollection items = (ICollection)v;
                    w.Write(items == null ? -1 : items.Count);
                    if (items != null)
                    {
                        foreach (object item in items)
                        {
                            element.Write(w, item);
                        }
                    }
                };
                mRead = r =>
                {
                    int count = r.ReadInt32();
                    if (count < 0)
                    {
                        return null;
                    }
                    // The collection type needs a public parameterless constructor.
                    object items = Activator.CreateInstance(t);
                    object[] arg = new object[1];
                    for (int i = 0; i < count; i++)
                    {
                        arg[0] = element.Read(r);
                        add.Invoke(items, arg);
                    }
                    return items;
                };
            }
            else if (t.IsDefined(typeof(ProtoContractAttribute), false))
            {
                mWrite = (w, v) =>
                {
                    w.Write(v != null);
                    if (v != null)
                    {
                        // The protobuf body is written straight to the underlying stream after the
                        // bool mark. With field number 0, the Base128 prefix is only the body's
                        // length, so the reader can stop at the end of this value and the next
                        // value can follow.
                        RuntimeTypeModel.Default.SerializeWithLengthPrefix(w.BaseStream, v, t, PrefixStyle.Base128, 0);
                    }
                };
                // Passing null as the existing instance makes protobuf-net create a new object.
                // Passing t lets the model resolve ProtoInclude subtypes.
                mRead = r => r.ReadBoolean() ? RuntimeTypeModel.Default.DeserializeWithLengthPrefix(r.BaseStream, null, t, PrefixStyle.Base128, 0) : null;
            }
            else
            {
                // This is raised inside Get, also for an unsupported element, key or value type.
                // So building a ParamsSerializer for such a parameter fails at once.
                throw new NotSupportedException("no serializer for type " + t.FullName);
            }
        }
    }
}
