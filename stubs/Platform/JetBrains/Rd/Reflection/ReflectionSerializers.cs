// Stand-in for the vendor platform's ReflectionSerializers: the read and write delegates of any
// value type of a reflection-based model, made from the type itself. Primitives, strings, enums,
// nullables, arrays, lists, dictionaries and paths are written as such; a nested model as its id and its plain fields (the other side makes
// its own instance under that id); any other class or struct as its fields, one after another in
// declaration order, a class with a leading flag for null. A value declared by an abstract type,
// an interface or a class that is not sealed carries the name of its own type before it. A generated
// type (one with its own static Read and Write) is read and written by them.
using JetBrains.Metadata.Access;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using JetBrains.Core;
using JetBrains.Rd.Base;
using JetBrains.Serialization;
using JetBrains.Util;

namespace JetBrains.Rd.Reflection
{
  public static class ReflectionSerializers
  {
    private delegate object Reader(SerializationCtx ctx, UnsafeReader reader);
    private delegate void Writer(SerializationCtx ctx, UnsafeWriter writer, object value);

    private static readonly ConcurrentDictionary<Type, (Reader Read, Writer Write)> ourCache = new ConcurrentDictionary<Type, (Reader, Writer)>();

    public static CtxReadDelegate<T> GetReadDelegate<T>()
    {
      var read = Get(typeof(T)).Read;
      return (ctx, reader) => (T)read(ctx, reader);
    }

    public static CtxWriteDelegate<T> GetWriteDelegate<T>()
    {
      var write = Get(typeof(T)).Write;
      return (ctx, writer, value) => write(ctx, writer, value);
    }

    /// <summary>The typed read delegate (CtxReadDelegate of the type), as an object.</summary>
    public static object GetReader(Type type) =>
      typeof(ReflectionSerializers).GetMethod(nameof(GetReadDelegate))!.MakeGenericMethod(type).Invoke(null, null);

    public static object GetWriter(Type type) =>
      typeof(ReflectionSerializers).GetMethod(nameof(GetWriteDelegate))!.MakeGenericMethod(type).Invoke(null, null);

    private static (Reader Read, Writer Write) Get(Type type)
    {
      if (ourCache.TryGetValue(type, out var pair)) return pair;
      // A type that refers to itself reads and writes through the cache, which holds it by then.
      (Reader, Writer) lazy = ((ctx, reader) => ourCache[type].Read(ctx, reader), (ctx, writer, value) => ourCache[type].Write(ctx, writer, value));
      ourCache.TryAdd(type, lazy);
      var built = Build(type);
      ourCache[type] = built;
      return built;
    }

    private static (Reader, Writer) Build(Type type)
    {
      if (type == typeof(string)) return ((c, r) => r.ReadString(), (c, w, v) => w.Write((string)v));
      if (type == typeof(bool)) return ((c, r) => r.ReadBool(), (c, w, v) => w.Write((bool)v));
      if (type == typeof(byte)) return ((c, r) => r.ReadByte(), (c, w, v) => w.Write((byte)v));
      if (type == typeof(sbyte)) return ((c, r) => r.ReadSByte(), (c, w, v) => w.Write((sbyte)v));
      if (type == typeof(short)) return ((c, r) => r.ReadShort(), (c, w, v) => w.Write((short)v));
      if (type == typeof(ushort)) return ((c, r) => r.ReadUShort(), (c, w, v) => w.Write((ushort)v));
      if (type == typeof(char)) return ((c, r) => r.ReadChar(), (c, w, v) => w.Write((char)v));
      if (type == typeof(int)) return ((c, r) => r.ReadInt(), (c, w, v) => w.Write((int)v));
      if (type == typeof(uint)) return ((c, r) => r.ReadUInt(), (c, w, v) => w.Write((uint)v));
      if (type == typeof(long)) return ((c, r) => r.ReadLong(), (c, w, v) => w.Write((long)v));
      if (type == typeof(ulong)) return ((c, r) => r.ReadULong(), (c, w, v) => w.Write((ulong)v));
      if (type == typeof(float)) return ((c, r) => r.ReadFloat(), (c, w, v) => w.Write((float)v));
      if (type == typeof(double)) return ((c, r) => r.ReadDouble(), (c, w, v) => w.Write((double)v));
      if (type == typeof(decimal)) return ((c, r) => r.ReadDecimal(), (c, w, v) => w.Write((decimal)v));
      if (type == typeof(Guid)) return ((c, r) => r.ReadGuid(), (c, w, v) => w.Write((Guid)v));
      if (type == typeof(DateTime)) return ((c, r) => r.ReadDateTime(), (c, w, v) => w.Write((DateTime)v));
      if (type == typeof(TimeSpan)) return ((c, r) => r.ReadTimeSpan(), (c, w, v) => w.Write((TimeSpan)v));
      if (type == typeof(Unit)) return ((c, r) => Unit.Instance, (c, w, v) => { });
      if (type == typeof(byte[])) return ((c, r) => r.ReadByteArray(), (c, w, v) => w.Write((byte[])v));
      if (type == typeof(FileSystemPath))
        return ((c, r) => r.ReadBool() ? FileSystemPath.TryParse(r.ReadString()) : null,
          (c, w, v) =>
          {
            w.Write(v != null);
            if (v != null) w.Write(((FileSystemPath)v).FullPath);
          });
      if (type.IsEnum)
        return ((c, r) => Enum.ToObject(type, r.ReadLong()), (c, w, v) => w.Write(Convert.ToInt64(v)));
      if (Nullable.GetUnderlyingType(type) is { } underlying)
      {
        var inner = Get(underlying);
        return ((c, r) => r.ReadBool() ? inner.Read(c, r) : null,
          (c, w, v) =>
          {
            w.Write(v != null);
            if (v != null) inner.Write(c, w, v);
          });
      }
      if (type.IsArray)
      {
        var elementType = type.GetElementType()!;
        var element = Get(elementType);
        return ((c, r) =>
          {
            var length = r.ReadInt();
            if (length < 0) return null;
            var array = Array.CreateInstance(elementType, length);
            for (var i = 0; i < length; i++) array.SetValue(element.Read(c, r), i);
            return array;
          },
          (c, w, v) =>
          {
            if (v is not Array array)
            {
              w.Write(-1);
              return;
            }
            w.Write(array.Length);
            foreach (var item in array) element.Write(c, w, item);
          });
      }
      if (type.IsGenericType && DictionaryTypes.Contains(type.GetGenericTypeDefinition()))
        return BuildDictionary(type.GetGenericArguments()[0], type.GetGenericArguments()[1]);
      if (type.IsGenericType && ListTypes.Contains(type.GetGenericTypeDefinition()))
        return BuildList(type.GetGenericArguments()[0]);
      // A generated type reads and writes itself.
      if (type.GetField("Read", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) is Delegate ownRead && ownRead.GetType() == typeof(CtxReadDelegate<>).MakeGenericType(type)
          && type.GetField("Write", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) is Delegate ownWrite && ownWrite.GetType() == typeof(CtxWriteDelegate<>).MakeGenericType(type))
        return ((c, r) => ownRead.DynamicInvoke(c, r), (c, w, v) => ownWrite.DynamicInvoke(c, w, v));
      // A generated type that others derive from (a control of the UI models) is read and written
      // through the protocol's registry of its subtypes, as its generated users do.
      if (typeof(IRdBindable).IsAssignableFrom(type) && type.IsAbstract && !typeof(RdReflectionBindableBase).IsAssignableFrom(type))
      {
        var polymorphic = typeof(JetBrains.Rd.Impl.Polymorphic<>).MakeGenericType(type);
        var read = (Delegate)polymorphic.GetField("Read")!.GetValue(null);
        var write = (Delegate)polymorphic.GetField("Write")!.GetValue(null);
        return ((c, r) => read.DynamicInvoke(c, r), (c, w, v) => write.DynamicInvoke(c, w, v));
      }
      if (typeof(IRdBindable).IsAssignableFrom(type))
      {
        // A reflection model's own plain fields (those given to its constructor) follow its id.
        var plain = typeof(RdReflectionBindableBase).IsAssignableFrom(type) ? PlainModelFields(type) : Array.Empty<FieldInfo>();
        var plainSerializers = plain.Select(field => Get(field.FieldType)).ToArray();
        return ((c, r) =>
          {
            var id = RdId.Read(r);
            if (id.IsNil) return null;
            var model = (IRdBindable)Activator.CreateInstance(type);
            for (var i = 0; i < plain.Length; i++) plain[i].SetValue(model, plainSerializers[i].Read(c, r));
            model.Identify(c.Identities, id);
            return model;
          },
          (c, w, v) =>
          {
            (((IRdBindable)v)?.RdId ?? RdId.Nil).Write(w);
            if (v == null) return;
            for (var i = 0; i < plain.Length; i++) plainSerializers[i].Write(c, w, plain[i].GetValue(v));
          });
      }
      if (type.IsInterface || type.IsAbstract || type.IsClass && !type.IsSealed && type != typeof(object) || type == typeof(object))
        return (ReadPolymorphic, WritePolymorphic);
      return BuildFields(type);
    }

    private static readonly Type[] DictionaryTypes = { typeof(System.Collections.Generic.Dictionary<,>), typeof(System.Collections.Generic.IDictionary<,>), typeof(System.Collections.Generic.IReadOnlyDictionary<,>) };
    private static readonly Type[] ListTypes = { typeof(System.Collections.Generic.List<>), typeof(System.Collections.Generic.IList<>), typeof(System.Collections.Generic.IReadOnlyList<>), typeof(System.Collections.Generic.ICollection<>), typeof(System.Collections.Generic.IReadOnlyCollection<>), typeof(System.Collections.Generic.IEnumerable<>) };

    /// <summary>A list as its count (-1 for null) and its items; read back as a List.</summary>
    private static (Reader, Writer) BuildList(Type itemType)
    {
      var item = Get(itemType);
      var listType = typeof(System.Collections.Generic.List<>).MakeGenericType(itemType);
      return ((c, r) =>
        {
          var count = r.ReadInt();
          if (count < 0) return null;
          var list = (System.Collections.IList)Activator.CreateInstance(listType);
          for (var i = 0; i < count; i++) list.Add(item.Read(c, r));
          return list;
        },
        (c, w, v) =>
        {
          if (v is not System.Collections.IEnumerable items)
          {
            w.Write(-1);
            return;
          }
          var all = items.Cast<object>().ToList();
          w.Write(all.Count);
          foreach (var value in all) item.Write(c, w, value);
        });
    }

    /// <summary>A dictionary as its count (-1 for null) and its keys and values; read back as a Dictionary.</summary>
    private static (Reader, Writer) BuildDictionary(Type keyType, Type valueType)
    {
      var key = Get(keyType);
      var value = Get(valueType);
      var dictionaryType = typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(keyType, valueType);
      return ((c, r) =>
        {
          var count = r.ReadInt();
          if (count < 0) return null;
          var dictionary = (System.Collections.IDictionary)Activator.CreateInstance(dictionaryType);
          for (var i = 0; i < count; i++) dictionary.Add(key.Read(c, r), value.Read(c, r));
          return dictionary;
        },
        (c, w, v) =>
        {
          if (v is not System.Collections.IEnumerable pairs)
          {
            w.Write(-1);
            return;
          }
          var all = pairs.Cast<object>().ToList();
          w.Write(all.Count);
          foreach (var pair in all)
          {
            var pairType = pair.GetType();
            key.Write(c, w, pairType.GetProperty("Key")!.GetValue(pair));
            value.Write(c, w, pairType.GetProperty("Value")!.GetValue(pair));
          }
        });
    }

    private static object ReadPolymorphic(SerializationCtx ctx, UnsafeReader reader)
    {
      var name = reader.ReadString();
      if (name == null) return null;
      var type = Type.GetType(name, true);
      var fields = type.IsValueType || type.IsArray || type.IsSealed || type == typeof(string) ? Get(type) : BuildFields(type);
      return fields.Item1(ctx, reader);
    }

    private static void WritePolymorphic(SerializationCtx ctx, UnsafeWriter writer, object value)
    {
      if (value == null)
      {
        writer.Write((string)null);
        return;
      }
      var type = value.GetType();
      writer.Write(type.AssemblyQualifiedName);
      var fields = type.IsValueType || type.IsArray || type.IsSealed || type == typeof(string) ? Get(type) : BuildFields(type);
      fields.Item2(ctx, writer, value);
    }

    private static (Reader, Writer) BuildFields(Type type)
    {
      var fields = AllFields(type);
      var serializers = fields.Select(field => Get(field.FieldType)).ToArray();
      var isClass = !type.IsValueType;
      return ((c, r) =>
        {
          if (isClass && !r.ReadBool()) return null;
          var value = RuntimeHelpers.GetUninitializedObject(type);
          for (var i = 0; i < fields.Length; i++) fields[i].SetValue(value, serializers[i].Read(c, r));
          return value;
        },
        (c, w, v) =>
        {
          if (isClass)
          {
            w.Write(v != null);
            if (v == null) return;
          }
          for (var i = 0; i < fields.Length; i++) serializers[i].Write(c, w, fields[i].GetValue(v));
        });
    }

    private static FieldInfo[] PlainModelFields(Type type) =>
      Enumerable.Reverse(Ancestors(type).TakeWhile(t => t != typeof(RdReflectionBindableBase))).SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
          .Where(field => !typeof(IRdBindable).IsAssignableFrom(field.FieldType))
          .OrderBy(field => field.MetadataToken))
        .ToArray();

    private static FieldInfo[] AllFields(Type type)
    {
      var chain = type.IsValueType ? new[] { type } : Enumerable.Reverse(Ancestors(type)).ToArray();
      return chain.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
          .OrderBy(field => field.MetadataToken))
        .ToArray();
    }

    private static System.Collections.Generic.IEnumerable<Type> Ancestors(Type type)
    {
      for (var t = type; t != null && t != typeof(object); t = t.BaseType) yield return t;
    }
  }
}
