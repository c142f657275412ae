/*
 * Solution client session for a remote client; it passes the lifetime definition, client id,
 * client type and solution unchanged to the base.
 */
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;

namespace JetBrains.Rider.Backend.Features.PerClientComponents
{
  public class RemoteSolutionClientSession : SolutionClientSession
  {
    public RemoteSolutionClientSession(LifetimeDefinition ltDef, ClientId id, ClientType type, ISolution solution) : base(ltDef, id, type, solution)
    {
    }
  }
}
