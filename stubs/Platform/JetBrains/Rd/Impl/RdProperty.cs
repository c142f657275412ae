// Stand-in for the vendor platform's RdProperty: a property whose value the two sides share.
// A value set on one side is sent to the other (a value set before binding is sent when the
// property is bound); a value received does not go back.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rd.Impl
{
  public class RdProperty<T> : RdReactiveBase, IViewableProperty<T>
  {
    private readonly ViewableProperty<T> myProperty = new ViewableProperty<T>();
    private bool mySetLocally;
    private LifetimeDefinition myValueLifetime;

    public RdProperty() : this(Polymorphic<T>.Read, Polymorphic<T>.Write) { }

    public RdProperty(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      ReadValueDelegate = readValue;
      WriteValueDelegate = writeValue;
    }

    public RdProperty(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue, T defaultValue) : this(readValue, writeValue)
    {
      myProperty.Value = defaultValue;
    }

    public CtxReadDelegate<T> ReadValueDelegate { get; }
    public CtxWriteDelegate<T> WriteValueDelegate { get; }
    public bool OptimizeNested { get; set; }
    public bool ValueCanBeNull { get; set; }
    public bool IsMaster { get; set; }

    public bool HasValue => myProperty.HasValue;
    public ISource<T> Change => myProperty.Change;

    public T Value
    {
      get => myProperty.Value;
      set
      {
        if (myProperty.HasValue && Equals(myProperty.Value, value)) return;
        mySetLocally = true;
        if (IsBound)
        {
          BindNestedValue(value);
          SendValue(value);
        }
        myProperty.Value = value;
      }
    }

    public void Advise(Lifetime lifetime, Action<T> handler) => myProperty.Advise(lifetime, handler);

    protected override void Init(Lifetime lifetime)
    {
      base.Init(lifetime);
      if (!myProperty.HasValue) return;
      BindNestedValue(myProperty.Value);
      if (mySetLocally || IsMaster) SendValue(myProperty.Value);
    }

    public override void OnWireReceived(UnsafeReader reader)
    {
      var value = ReadValueDelegate(SerializationContext, reader);
      // The entity that the property holds already (read with the property's owner, and bound
      // with it) is sent again when the owner is bound on the other side: the bound one, which
      // its own members' messages have reached, stays.
      if (myProperty.HasValue && myProperty.Value is IRdBindable current && value is IRdBindable received && current.RdId == received.RdId && !current.RdId.IsNil) return;
      BindNestedValue(value);
      myProperty.Value = value;
    }

    private void SendValue(T value)
    {
      var ctx = SerializationContext;
      SendMessage(writer => WriteValueDelegate(ctx, writer, value));
    }

    private void BindNestedValue(T value)
    {
      myValueLifetime?.Terminate();
      myValueLifetime = null;
      if (value is not IRdBindable) return;
      myValueLifetime = BindLifetime.CreateNested();
      BindValue(myValueLifetime.Lifetime, value, "$");
    }

    /// <summary>Takes a value read with the property's own serialized form, as a value received.</summary>
    protected void SetReceivedValue(T value) => myProperty.Value = value;

    public static RdProperty<T> Read(SerializationCtx ctx, UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      var id = RdId.Read(reader);
      var property = new RdProperty<T>(readValue, writeValue);
      if (reader.ReadBool()) property.myProperty.Value = readValue(ctx, reader);
      return property.WithId(id);
    }

    public static void Write(SerializationCtx ctx, UnsafeWriter writer, RdProperty<T> value)
    {
      value.RdId.Write(writer);
      writer.Write(value.HasValue);
      if (value.HasValue) value.WriteValueDelegate(ctx, writer, value.Value);
    }

    public override void Print(PrettyPrinter printer)
    {
      printer.Print("(" + RdId + ") ");
      if (HasValue) Value.PrintEx(printer);
      else printer.Print("<not initialized>");
    }
  }
}
