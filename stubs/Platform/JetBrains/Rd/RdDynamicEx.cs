// Stand-in for the vendor platform's extensions of a protocol entity in the protocol's own namespace.
namespace JetBrains.Rd
{
  public static class RdDynamicEx
  {
    /// <summary>The protocol the entity is bound to; null while it is not bound.</summary>
    public static IProtocol TryGetProto(this IRdDynamic entity) => entity?.Proto;
  }
}
