// Stand-in for the vendor platform's AsyncRdProperty: an RdProperty that either side may set from
// any thread; a value set is sent to the other side as with RdProperty.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class AsyncRdProperty<T> : RdProperty<T>, IAsyncProperty<T>
  {
    private readonly object myLock = new object();

    public AsyncRdProperty(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue) : base(readValue, writeValue) { }

    T IAsyncProperty<T>.Value
    {
      get { lock (myLock) return Value; }
      set { lock (myLock) Value = value; }
    }

    public void AdviseOn(Lifetime lifetime, IScheduler scheduler, Action<T> handler)
    {
      Advise(lifetime, value => scheduler.Queue(() => handler(value)));
    }

    public new static AsyncRdProperty<T> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      var id = RdId.Read(reader);
      var property = new AsyncRdProperty<T>(readValue, writeValue);
      if (reader.ReadBool()) property.SetReceivedValue(readValue(ctx, reader));
      return property.WithId(id);
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, AsyncRdProperty<T> value) => RdProperty<T>.Write(ctx, writer, value);
  }
}
