using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.AvaloniaExternal.Backend
{
  /// <summary>A process the IDE started and talks to over the protocol: the lifetime it runs for, its protocol and its model.</summary>
  public interface IExternalProcessFacade<out TModel>
  {
    Lifetime ProcessLifetime { get; }
    IProtocol Protocol { get; }
    TModel Model { get; }
  }
}
