// Stand-in for the vendor platform's RdSet: a viewable set whose adds and removes reach the
// other side.
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class RdSet<T> : RdReactiveBase, IViewableSet<T>
  {
    private readonly ViewableSet<T> mySet = new ViewableSet<T>();

    public RdSet() : this(Polymorphic<T>.Read, Polymorphic<T>.Write) { }

    public RdSet(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      ReadValueDelegate = readValue;
      WriteValueDelegate = writeValue;
    }

    public CtxReadDelegate<T> ReadValueDelegate { get; }
    public CtxWriteDelegate<T> WriteValueDelegate { get; }
    public bool OptimizeNested { get; set; }

    protected override void Init(Lifetime lifetime)
    {
      // The items held before binding: once bound, the wire may add the other side's items from its thread.
      var held = new List<T>(mySet);
      base.Init(lifetime);
      foreach (var item in held) Send(AddRemove.Add, item);
    }

    private void Send(AddRemove kind, T item)
    {
      if (!IsBound) return;
      var ctx = SerializationContext;
      SendMessage(writer =>
      {
        writer.Write((int)kind);
        WriteValueDelegate(ctx, writer, item);
      });
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var kind = (AddRemove)reader.ReadInt();
      var item = ReadValueDelegate(SerializationContext, reader);
      if (kind == AddRemove.Add) mySet.Add(item);
      else mySet.Remove(item);
    }

    public bool Add(T item)
    {
      if (!mySet.Add(item)) return false;
      Send(AddRemove.Add, item);
      return true;
    }

    void ICollection<T>.Add(T item) => Add(item);

    public bool Remove(T item)
    {
      if (!mySet.Remove(item)) return false;
      Send(AddRemove.Remove, item);
      return true;
    }

    public void Clear()
    {
      foreach (var item in new List<T>(mySet)) Remove(item);
    }

    public void Advise(Lifetime lifetime, Action<SetEvent<T>> handler) => mySet.Advise(lifetime, handler);
    public bool Contains(T item) => mySet.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => mySet.CopyTo(array, arrayIndex);
    public int Count => mySet.Count;
    public bool IsReadOnly => false;
    public IEnumerator<T> GetEnumerator() => mySet.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public static RdSet<T> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      return new RdSet<T>(readValue, writeValue).WithId(RdId.Read(reader));
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdSet<T> value) => value.RdId.Write(writer);

    public override void Print(PrettyPrinter printer) => ((IEnumerable<T>)mySet).PrintEx(printer);
  }
}
