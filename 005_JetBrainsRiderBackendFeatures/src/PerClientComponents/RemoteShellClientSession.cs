/*
 * Shell client session for a remote client; it passes the lifetime definition, client id and
 * client type unchanged to the base.
 */
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.Rider.Backend.Features.PerClientComponents
{
  public class RemoteShellClientSession : ShellClientSession
  {
    public RemoteShellClientSession(LifetimeDefinition ltDef, ClientId id, ClientType type) : base(ltDef, id, type)
    {
    }
  }
}
