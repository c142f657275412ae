// Stand-in for the vendor platform's RdSignal: a signal whose fires also reach the other side.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class RdSignal<T> : RdReactiveBase, ISignal<T>
  {
    private readonly Signal<T> mySignal = new Signal<T>();

    public RdSignal() : this(Polymorphic<T>.Read, Polymorphic<T>.Write) { }

    public RdSignal(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      ReadValueDelegate = readValue;
      WriteValueDelegate = writeValue;
    }

    public CtxReadDelegate<T> ReadValueDelegate { get; }
    /// <summary>Whether a null value may be sent; the stand-in sends whatever its serializer can write.</summary>
    public bool ValueCanBeNull { get; set; }
    public CtxWriteDelegate<T> WriteValueDelegate { get; }

    /// <summary>Where the fires of the other side are delivered (by default, the protocol's scheduler).</summary>
    public IScheduler Scheduler { get; set; }
    public override IScheduler WireScheduler => Scheduler ?? base.WireScheduler;

    public void Fire(T value)
    {
      if (IsBound)
      {
        var ctx = SerializationContext;
        SendMessage(writer => WriteValueDelegate(ctx, writer, value));
      }
      mySignal.Fire(value);
    }

    public void Advise(Lifetime lifetime, Action<T> handler) => mySignal.Advise(lifetime, handler);

    public override void OnWireReceived(UnsafeReader reader)
    {
      mySignal.Fire(ReadValueDelegate(SerializationContext, reader));
    }

    public static RdSignal<T> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      return new RdSignal<T>(readValue, writeValue).WithId(RdId.Read(reader));
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdSignal<T> value) => value.RdId.Write(writer);

    public override void Print(PrettyPrinter printer) => printer.Print("<signal>");
  }
}
