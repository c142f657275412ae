// Stand-in for the vendor platform's RdOptionalProperty: a shared property that may have no value
// yet, read as a Maybe.
using JetBrains.Core;
using JetBrains.Rd.Base;

namespace JetBrains.Rd.Impl
{
  public class RdOptionalProperty<T> : RdProperty<T>
  {
    public RdOptionalProperty(CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue) : base(readValue, writeValue) { }

    /// <summary>The value, or none while the property has no value.</summary>
    public Maybe<T> Maybe => HasValue ? new Maybe<T>(Value) : Maybe<T>.None;

    public static new RdOptionalProperty<T> Read(SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader, CtxReadDelegate<T> readValue, CtxWriteDelegate<T> writeValue)
    {
      var id = RdId.Read(reader);
      var property = new RdOptionalProperty<T>(readValue, writeValue);
      if (reader.ReadBool()) property.SetReceivedValue(readValue(ctx, reader));
      return property.WithId(id);
    }

    public static void Write(SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdOptionalProperty<T> value) => RdProperty<T>.Write(ctx, writer, value);
  }
}
