namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  /// <summary>
  /// A listener of the protocol's extensions as they are created, of the root or of a solution
  /// (the interfaces of IProtocolExtListener.cs say of which).
  /// </summary>
  public interface IProtocolExtListener
  {
  }
}
