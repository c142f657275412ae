// Stand-in for the vendor platform's SerializersEx: builds delegates for lists, arrays, nullable
// and interned values from the delegates of their items.
using System.Collections.Generic;

namespace JetBrains.Rd.Impl
{
  public static class SerializersEx
  {
    public static CtxReadDelegate<List<T>> List<T>(this CtxReadDelegate<T> inner) => (ctx, reader) =>
    {
      var count = reader.ReadInt();
      if (count < 0) return null;
      var list = new List<T>(count);
      for (var i = 0; i < count; i++) list.Add(inner(ctx, reader));
      return list;
    };

    public static CtxWriteDelegate<List<T>> List<T>(this CtxWriteDelegate<T> inner) => (ctx, writer, value) =>
    {
      if (value == null)
      {
        writer.Write(-1);
        return;
      }
      writer.Write(value.Count);
      foreach (var item in value) inner(ctx, writer, item);
    };

    public static CtxReadDelegate<T[]> Array<T>(this CtxReadDelegate<T> inner) => (ctx, reader) =>
    {
      var count = reader.ReadInt();
      if (count < 0) return null;
      var array = new T[count];
      for (var i = 0; i < count; i++) array[i] = inner(ctx, reader);
      return array;
    };

    public static CtxWriteDelegate<T[]> Array<T>(this CtxWriteDelegate<T> inner) => (ctx, writer, value) =>
    {
      if (value == null)
      {
        writer.Write(-1);
        return;
      }
      writer.Write(value.Length);
      foreach (var item in value) inner(ctx, writer, item);
    };

    public static CtxReadDelegate<T> NullableClass<T>(this CtxReadDelegate<T> inner) where T : class =>
      (ctx, reader) => reader.ReadBool() ? inner(ctx, reader) : null;

    public static CtxWriteDelegate<T> NullableClass<T>(this CtxWriteDelegate<T> inner) where T : class => (ctx, writer, value) =>
    {
      writer.Write(value != null);
      if (value != null) inner(ctx, writer, value);
    };

    public static CtxReadDelegate<T?> NullableStruct<T>(this CtxReadDelegate<T> inner) where T : struct =>
      (ctx, reader) => reader.ReadBool() ? inner(ctx, reader) : null;

    public static CtxWriteDelegate<T?> NullableStruct<T>(this CtxWriteDelegate<T> inner) where T : struct => (ctx, writer, value) =>
    {
      writer.Write(value.HasValue);
      if (value.HasValue) inner(ctx, writer, value.Value);
    };

    public static CtxReadDelegate<T> Interned<T>(this CtxReadDelegate<T> inner, string internKey) =>
      (ctx, reader) => ctx.ReadInterned(reader, internKey, inner);

    public static CtxWriteDelegate<T> Interned<T>(this CtxWriteDelegate<T> inner, string internKey) =>
      (ctx, writer, value) => ctx.WriteInterned(writer, value, internKey, inner);
  }
}
