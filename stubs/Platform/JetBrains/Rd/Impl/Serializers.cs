// Stand-in for the vendor platform's Serializers: the read and write delegates of the built-in
// types, and the registry of polymorphic types. A polymorphic value is written as its type id
// (a hash of the type's name, 0 for null), its length and its body, so that a reader that does
// not know the type can read it with the fallback reader or skip it.
using System;
using System.Collections.Generic;
using JetBrains.Core;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class Serializers : ISerializers
  {
    public static readonly CtxReadDelegate<byte> ReadByte = (ctx, reader) => reader.ReadByte();
    public static readonly CtxReadDelegate<short> ReadShort = (ctx, reader) => reader.ReadShort();
    public static readonly CtxReadDelegate<int> ReadInt = (ctx, reader) => reader.ReadInt();
    public static readonly CtxReadDelegate<long> ReadLong = (ctx, reader) => reader.ReadLong();
    public static readonly CtxReadDelegate<float> ReadFloat = (ctx, reader) => reader.ReadFloat();
    public static readonly CtxReadDelegate<double> ReadDouble = (ctx, reader) => reader.ReadDouble();
    public static readonly CtxReadDelegate<char> ReadChar = (ctx, reader) => reader.ReadChar();
    public static readonly CtxReadDelegate<bool> ReadBool = (ctx, reader) => reader.ReadBool();
    public static readonly CtxReadDelegate<ushort> ReadUShort = (ctx, reader) => reader.ReadUShort();
    public static readonly CtxReadDelegate<uint> ReadUInt = (ctx, reader) => reader.ReadUInt();
    public static readonly CtxReadDelegate<ulong> ReadULong = (ctx, reader) => reader.ReadULong();
    public static readonly CtxReadDelegate<Unit> ReadVoid = (ctx, reader) => Unit.Instance;
    public static readonly CtxReadDelegate<string> ReadString = (ctx, reader) => reader.ReadString();
    public static readonly CtxReadDelegate<Guid> ReadGuid = (ctx, reader) => reader.ReadGuid();
    public static readonly CtxReadDelegate<DateTime> ReadDateTime = (ctx, reader) => reader.ReadDateTime();
    public static readonly CtxReadDelegate<TimeSpan> ReadTimeSpan = (ctx, reader) => reader.ReadTimeSpan();
    public static readonly CtxReadDelegate<Uri> ReadUri = (ctx, reader) => reader.ReadUri();
    public static readonly CtxReadDelegate<byte[]> ReadByteArray = (ctx, reader) => reader.ReadByteArray();
    public static readonly CtxReadDelegate<int[]> ReadIntArray = SerializersEx.Array(ReadInt);
    public static readonly CtxReadDelegate<long[]> ReadLongArray = SerializersEx.Array(ReadLong);

    public static readonly CtxReadDelegate<RdSecureString> ReadSecureString = (ctx, reader) => new RdSecureString(reader.ReadString());
    public static readonly CtxWriteDelegate<RdSecureString> WriteSecureString = (ctx, writer, value) => writer.Write(value.Contents);

    public static readonly CtxWriteDelegate<byte> WriteByte = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<short> WriteShort = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<int> WriteInt = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<long> WriteLong = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<float> WriteFloat = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<double> WriteDouble = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<char> WriteChar = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<bool> WriteBool = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<ushort> WriteUShort = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<uint> WriteUInt = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<ulong> WriteULong = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<Unit> WriteVoid = (ctx, writer, value) => { };
    public static readonly CtxWriteDelegate<string> WriteString = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<Guid> WriteGuid = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<DateTime> WriteDateTime = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<TimeSpan> WriteTimeSpan = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<Uri> WriteUri = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<byte[]> WriteByteArray = (ctx, writer, value) => writer.Write(value);
    public static readonly CtxWriteDelegate<int[]> WriteIntArray = SerializersEx.Array(WriteInt);
    public static readonly CtxWriteDelegate<long[]> WriteLongArray = SerializersEx.Array(WriteLong);

    /// <summary>
    /// Enum values are read and written here as a 64-bit long, unlike the library's ReadEnum and
    /// WriteEnum, which use a 32-bit int, so the bytes of an enum made by this stub do not match
    /// what the library reads or writes.
    /// </summary>
    public static T ReadEnum<T>(SerializationCtx ctx, UnsafeReader reader) where T : unmanaged, Enum
    {
      return (T)Enum.ToObject(typeof(T), reader.ReadLong());
    }

    public static void WriteEnum<T>(SerializationCtx ctx, UnsafeWriter writer, T value) where T : unmanaged, Enum
    {
      writer.Write(Convert.ToInt64(value));
    }

    private readonly object myLock = new object();
    private readonly Dictionary<long, Func<SerializationCtx, UnsafeReader, object>> myReaders = new Dictionary<long, Func<SerializationCtx, UnsafeReader, object>>();
    private readonly Dictionary<Type, KeyValuePair<long, Action<SerializationCtx, UnsafeWriter, object>>> myWriters = new Dictionary<Type, KeyValuePair<long, Action<SerializationCtx, UnsafeWriter, object>>>();
    private readonly HashSet<Type> myToplevels = new HashSet<Type>();

    public Serializers(System.Threading.Tasks.TaskScheduler scheduler, ITypesRegistrar registrar) : this()
    {
      TypesRegistrar = registrar;
    }

    public ITypesRegistrar TypesRegistrar { get; }

    public Serializers()
    {
      Register(ReadString, WriteString);
      Register(ReadInt, WriteInt);
      Register(ReadLong, WriteLong);
      Register(ReadBool, WriteBool);
      Register(ReadDouble, WriteDouble);
      Register(ReadGuid, WriteGuid);
      Register(ReadDateTime, WriteDateTime);
      Register(ReadVoid, WriteVoid);
    }

    public static long TypeId(Type type) => RdId.Nil.Mix(TypeName(type)).Value;

    // A closed generic type is named with its arguments, so that each closed form has an id of its own.
    private static string TypeName(Type type) =>
      type.IsGenericType ? type.Name + "[" + string.Join(",", System.Linq.Enumerable.Select(type.GetGenericArguments(), TypeName)) + "]" : type.Name;

    public void Register<T>(CtxReadDelegate<T> reader, CtxWriteDelegate<T> writer, long? predefinedType = null)
    {
      var id = predefinedType ?? TypeId(typeof(T));
      lock (myLock)
      {
        myReaders[id] = (ctx, r) => reader(ctx, r);
        myWriters[typeof(T)] = new KeyValuePair<long, Action<SerializationCtx, UnsafeWriter, object>>(id, (ctx, w, value) => writer(ctx, w, (T)value));
      }
    }

    public void RegisterEnum<T>() where T : unmanaged, Enum => Register(ReadEnum<T>, WriteEnum<T>);

    public void RegisterToplevelOnce(Type toplevelType, Action<ISerializers> registerDeclaredTypesSerializers)
    {
      lock (myLock)
      {
        if (!myToplevels.Add(toplevelType)) return;
      }
      registerDeclaredTypesSerializers(this);
    }

    public T Read<T>(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> unknownInstanceReader = null)
    {
      var typeId = reader.ReadLong();
      if (typeId == 0) return default;
      var size = reader.ReadInt();
      var end = reader.Position + size;
      Func<SerializationCtx, UnsafeReader, object> read;
      lock (myLock) myReaders.TryGetValue(typeId, out read);
      T result;
      if (read != null)
      {
        result = (T)read(ctx, reader);
      }
      else if (unknownInstanceReader != null)
      {
        result = unknownInstanceReader(ctx, reader);
      }
      else
      {
        throw new KeyNotFoundException($"No serializer registered for the type id {typeId} read as {typeof(T).Name}");
      }
      reader.Position = end;
      return result;
    }

    public void Write<T>(SerializationCtx ctx, UnsafeWriter writer, T value)
    {
      if (value == null)
      {
        writer.Write(0L);
        return;
      }
      var type = value.GetType();
      KeyValuePair<long, Action<SerializationCtx, UnsafeWriter, object>> entry;
      lock (myLock)
      {
        if (!myWriters.TryGetValue(type, out entry)) throw new KeyNotFoundException($"No serializer registered for {type.FullName}");
      }
      writer.Write(entry.Key);
      var body = new UnsafeWriter();
      entry.Value(ctx, body, value);
      var bytes = body.ToArray();
      writer.Write(bytes.Length);
      writer.WriteRaw(bytes, 0, bytes.Length);
    }
  }
}
