// Stand-in for the vendor platform's RdMap: a viewable map whose changes reach the other side.
// A message holds the kind of change, the key and, unless it is a removal, the value. Bindable
// values are bound for as long as they stay in the map.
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
  public class RdMap<TK, TV> : RdReactiveBase, IViewableMap<TK, TV>
  {
    private readonly ViewableMap<TK, TV> myMap = new ViewableMap<TK, TV>();
    private readonly Dictionary<TK, LifetimeDefinition> myValueLifetimes = new Dictionary<TK, LifetimeDefinition>();

    public RdMap() : this(Polymorphic<TK>.Read, Polymorphic<TK>.Write, Polymorphic<TV>.Read, Polymorphic<TV>.Write) { }

    public RdMap(CtxReadDelegate<TK> readKey, CtxWriteDelegate<TK> writeKey, CtxReadDelegate<TV> readValue, CtxWriteDelegate<TV> writeValue)
    {
      ReadKeyDelegate = readKey;
      WriteKeyDelegate = writeKey;
      ReadValueDelegate = readValue;
      WriteValueDelegate = writeValue;
    }

    public CtxReadDelegate<TK> ReadKeyDelegate { get; }
    public CtxWriteDelegate<TK> WriteKeyDelegate { get; }
    public CtxReadDelegate<TV> ReadValueDelegate { get; }
    public CtxWriteDelegate<TV> WriteValueDelegate { get; }
    public bool OptimizeNested { get; set; }
    public bool ValueCanBeNull { get; set; }
    /// <summary>
    /// IsMaster is only stored in this stub, and no version or acknowledgement goes with a message.
    /// In the Rd library, a master map versions its changes and waits for the other side's
    /// acknowledgements.
    /// </summary>
    public bool IsMaster { get; set; }

    protected override void Init(Lifetime lifetime)
    {
      // The entries held before binding: once bound, the wire may add the other side's entries from its thread.
      var held = new List<KeyValuePair<TK, TV>>(myMap);
      base.Init(lifetime);
      foreach (var pair in held)
      {
        BindEntry(pair.Key, pair.Value);
        Send(AddUpdateRemove.Add, pair.Key, pair.Value);
      }
      lifetime.OnTermination(() => myValueLifetimes.Clear());
    }

    private void BindEntry(TK key, TV value)
    {
      if (myValueLifetimes.TryGetValue(key, out var old))
      {
        myValueLifetimes.Remove(key);
        old.Terminate();
      }
      if (value is not IRdBindable || !IsBound) return;
      var def = BindLifetime.CreateNested();
      myValueLifetimes[key] = def;
      BindValue(def.Lifetime, value, "[" + key + "]");
    }

    private void Send(AddUpdateRemove kind, TK key, TV value)
    {
      if (!IsBound) return;
      var ctx = SerializationContext;
      SendMessage(writer =>
      {
        writer.Write((int)kind);
        WriteKeyDelegate(ctx, writer, key);
        if (kind != AddUpdateRemove.Remove) WriteValueDelegate(ctx, writer, value);
      });
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var ctx = SerializationContext;
      var kind = (AddUpdateRemove)reader.ReadInt();
      var key = ReadKeyDelegate(ctx, reader);
      if (kind == AddUpdateRemove.Remove)
      {
        BindEntry(key, default);
        myMap.Remove(key);
        return;
      }
      var value = ReadValueDelegate(ctx, reader);
      BindEntry(key, value);
      myMap[key] = value;
    }

    public TV this[TK key]
    {
      get => myMap[key];
      set
      {
        if (myMap.TryGetValue(key, out var old) && EqualityComparer<TV>.Default.Equals(old, value)) return;
        var kind = myMap.ContainsKey(key) ? AddUpdateRemove.Update : AddUpdateRemove.Add;
        BindEntry(key, value);
        Send(kind, key, value);
        myMap[key] = value;
      }
    }

    public ISource<MapEvent<TK, TV>> Change => myMap.Change;

    public void Add(TK key, TV value)
    {
      if (myMap.ContainsKey(key)) throw new ArgumentException($"Key {key} is already in the map");
      this[key] = value;
    }

    public bool Remove(TK key)
    {
      if (!myMap.ContainsKey(key)) return false;
      BindEntry(key, default);
      Send(AddUpdateRemove.Remove, key, default);
      return myMap.Remove(key);
    }

    public void Clear()
    {
      foreach (var key in new List<TK>(myMap.Keys)) Remove(key);
    }

    public void Advise(Lifetime lifetime, Action<MapEvent<TK, TV>> handler) => myMap.Advise(lifetime, handler);
    public bool ContainsKey(TK key) => myMap.ContainsKey(key);
    public bool TryGetValue(TK key, out TV value) => myMap.TryGetValue(key, out value);
    public ICollection<TK> Keys => myMap.Keys;
    public ICollection<TV> Values => myMap.Values;
    public int Count => myMap.Count;
    public bool IsReadOnly => false;
    public void Add(KeyValuePair<TK, TV> item) => Add(item.Key, item.Value);
    public bool Contains(KeyValuePair<TK, TV> item) => myMap.Contains(item);
    public void CopyTo(KeyValuePair<TK, TV>[] array, int arrayIndex) => myMap.CopyTo(array, arrayIndex);
    public bool Remove(KeyValuePair<TK, TV> item) => Contains(item) && Remove(item.Key);
    public IEnumerator<KeyValuePair<TK, TV>> GetEnumerator() => myMap.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public static RdMap<TK, TV> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<TK> readKey, CtxWriteDelegate<TK> writeKey, CtxReadDelegate<TV> readValue, CtxWriteDelegate<TV> writeValue)
    {
      return new RdMap<TK, TV>(readKey, writeKey, readValue, writeValue).WithId(RdId.Read(reader));
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdMap<TK, TV> value) => value.RdId.Write(writer);

    public override void Print(PrettyPrinter printer)
    {
      printer.Print("[");
      if (Count > 0) printer.Println();
      using (printer.IndentCookie())
      {
        foreach (var pair in myMap)
        {
          pair.Key.PrintEx(printer);
          printer.Print(" => ");
          pair.Value.PrintEx(printer);
          printer.Println();
        }
      }
      printer.Print("]");
    }
  }
}
