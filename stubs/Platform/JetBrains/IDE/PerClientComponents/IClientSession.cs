// Stand-in for the vendor platform's IClientSession: the components of one client of the IDE, which
// live for as long as the client is connected.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.IDE.PerClientComponents
{
  public interface IClientSession
  {
    ClientId Id { get; }
    ClientType ClientType { get; }
    Lifetime Lifetime { get; }
    /// <summary>Whether the session's components are created.</summary>
    IReadonlyProperty<bool> IsInitialized { get; }
  }
}
