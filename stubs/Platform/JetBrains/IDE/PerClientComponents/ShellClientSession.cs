// Stand-in for the vendor platform's ShellClientSession: the shell's session of one client of the IDE.
// The stand-in has no per-client components, so the session is initialized once it is made.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.IDE.PerClientComponents
{
  public class ShellClientSession : IClientSession
  {
    public ShellClientSession(LifetimeDefinition lifetimeDefinition, ClientId id, ClientType type)
    {
      Lifetime = lifetimeDefinition.Lifetime;
      Id = id;
      ClientType = type;
    }

    public ClientId Id { get; }
    public ClientType ClientType { get; }
    public Lifetime Lifetime { get; }
    public IReadonlyProperty<bool> IsInitialized { get; } = new ViewableProperty<bool>(true);
  }
}
