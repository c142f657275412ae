// Stand-in for the vendor platform's RdList: a viewable list whose changes reach the other side.
// A message holds the kind of change, the index and, unless it is a removal, the item. Bindable
// items are bound for as long as they stay in the list.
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
  public class RdList<T> : RdReactiveBase, IViewableList<T>
  {
    private readonly ViewableList<T> myList = new ViewableList<T>();
    private readonly List<LifetimeDefinition> myItemLifetimes = new List<LifetimeDefinition>();

    public RdList() : this(Polymorphic<T>.Read, Polymorphic<T>.Write) { }

    /// <summary>
    /// The nextVersion argument is ignored in this stub, so its messages carry only kind, index and
    /// item. The Rd library's list keeps a version counter starting from this value and sends that
    /// version with each change.
    /// </summary>
    public RdList(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue, long nextVersion = 1L)
    {
      ReadValueDelegate = readValue;
      WriteValueDelegate = writeValue;
    }

    public CtxReadDelegate<T> ReadValueDelegate { get; }
    public CtxWriteDelegate<T> WriteValueDelegate { get; }
    public bool OptimizeNested { get; set; }
    public bool ValueCanBeNull { get; set; }

    protected override void Init(Lifetime lifetime)
    {
      base.Init(lifetime);
      for (var i = 0; i < myList.Count; i++)
      {
        myItemLifetimes.Add(BindItem(myList[i], i));
        Send(AddUpdateRemove.Add, i, myList[i]);
      }
      lifetime.OnTermination(() => myItemLifetimes.Clear());
    }

    private LifetimeDefinition BindItem(T item, int index)
    {
      if (item is not IRdBindable || !IsBound) return null;
      var def = BindLifetime.CreateNested();
      BindValue(def.Lifetime, item, "[" + index + "]");
      return def;
    }

    private void Apply(AddUpdateRemove kind, int index, T item)
    {
      if (IsBound)
      {
        if (kind != AddUpdateRemove.Add)
        {
          myItemLifetimes[index]?.Terminate();
          myItemLifetimes.RemoveAt(index);
        }
        if (kind != AddUpdateRemove.Remove) myItemLifetimes.Insert(index, BindItem(item, index));
      }
      switch (kind)
      {
        case AddUpdateRemove.Add: myList.Insert(index, item); break;
        case AddUpdateRemove.Update: myList[index] = item; break;
        case AddUpdateRemove.Remove: myList.RemoveAt(index); break;
      }
    }

    private void Send(AddUpdateRemove kind, int index, T item)
    {
      if (!IsBound) return;
      var ctx = SerializationContext;
      SendMessage(writer =>
      {
        writer.Write((int)kind);
        writer.Write(index);
        if (kind != AddUpdateRemove.Remove) WriteValueDelegate(ctx, writer, item);
      });
    }

    private void Change(AddUpdateRemove kind, int index, T item)
    {
      Apply(kind, index, item);
      Send(kind, index, item);
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var kind = (AddUpdateRemove)reader.ReadInt();
      var index = reader.ReadInt();
      var item = kind == AddUpdateRemove.Remove ? default : ReadValueDelegate(SerializationContext, reader);
      Apply(kind, index, item);
    }

    public T this[int index]
    {
      get => myList[index];
      set => Change(AddUpdateRemove.Update, index, value);
    }

    public void Insert(int index, T item) => Change(AddUpdateRemove.Add, index, item);
    public void RemoveAt(int index) => Change(AddUpdateRemove.Remove, index, default);
    public void Add(T item) => Insert(myList.Count, item);

    public bool Remove(T item)
    {
      var index = myList.IndexOf(item);
      if (index < 0) return false;
      RemoveAt(index);
      return true;
    }

    public void Clear()
    {
      for (var i = myList.Count - 1; i >= 0; i--) RemoveAt(i);
    }

    public void Advise(Lifetime lifetime, Action<ListEvent<T>> handler) => myList.Advise(lifetime, handler);
    public int IndexOf(T item) => myList.IndexOf(item);
    public bool Contains(T item) => myList.Contains(item);
    public void CopyTo(T[] array, int arrayIndex) => myList.CopyTo(array, arrayIndex);
    public int Count => myList.Count;
    public bool IsReadOnly => false;
    public IEnumerator<T> GetEnumerator() => myList.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public static RdList<T> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      return new RdList<T>(readValue, writeValue).WithId(RdId.Read(reader));
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdList<T> value) => value.RdId.Write(writer);

    public override void Print(PrettyPrinter printer) => ((IEnumerable<T>)myList).PrintEx(printer);
  }
}
