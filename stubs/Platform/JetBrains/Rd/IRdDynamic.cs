// Stand-in for the vendor platform's IRdDynamic: an entity that may be bound to a protocol.
namespace JetBrains.Rd
{
  public interface IRdDynamic
  {
    IProtocol Proto { get; }
    SerializationCtx SerializationContext { get; }
  }
}
