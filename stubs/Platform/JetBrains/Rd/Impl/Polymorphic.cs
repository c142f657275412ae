// Stand-in for the vendor platform's Polymorphic: reads and writes a value through the protocol's
// registry of polymorphic types.
namespace JetBrains.Rd.Impl
{
  public static class Polymorphic<T>
  {
    public static readonly CtxReadDelegate<T> Read = (ctx, reader) => ctx.Serializers.Read<T>(ctx, reader);
    public static readonly CtxWriteDelegate<T> Write = (ctx, writer, value) => ctx.Serializers.Write(ctx, writer, value);

    /// <summary>Reads a value of a subtype, with the given reader for subtypes this side does not know.</summary>
    public static CtxReadDelegate<T> ReadAbstract(CtxReadDelegate<T> unknownInstanceReader)
    {
      return (ctx, reader) => ctx.Serializers.Read(ctx, reader, unknownInstanceReader);
    }
  }
}
