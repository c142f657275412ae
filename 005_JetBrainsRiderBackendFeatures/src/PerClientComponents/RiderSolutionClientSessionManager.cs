/*
 * Pairs each remote shell session from the shell manager with a remote solution session for this
 * solution, keyed by the same ClientId. Creation waits until the shell session's initialization
 * property turns true. Each solution session lives no longer than both the solution and the shell
 * session's child containers.
 */
using JetBrains.Collections.Viewable;
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.PerClientComponents
{
  [SolutionComponent]
  public class RiderSolutionClientSessionManager : SolutionClientSessionManager
  {
    public RiderSolutionClientSessionManager(Lifetime lifetime, ILogger logger, ISolution solution, ShellClientSessionManager shellClientSessionManager)
      : base(lifetime, logger, solution, shellClientSessionManager)
    {
      // The View callback's own lifetime is not used. The wait is scoped to the shell session's
      // lifetime, so a shell session that ends before initializing never gets a solution session.
      shellClientSessionManager.RemoteSessions.View(lifetime,
        (a, clientId, shellRemoteSession) =>
        {
          // Postpone the solution session creation until the ShellClientSession is ready
          GetInitializationPropertyFrom(shellRemoteSession)
            .WhenTrue(shellRemoteSession.Lifetime, _ =>
              CreateRemoteSolutionSession(lifetime, solution, shellRemoteSession, clientId));
        });
    }

    private void CreateRemoteSolutionSession(Lifetime solutionContainerLifetime, ISolution solution,
      IClientSession remoteShellSession, ClientId clientId)
    {
      Lifetime childContainersLifetime = GetChildContainersLifetimeFrom(remoteShellSession);
      LifetimeDefinition intersectionLifetimeDefinition =
        Lifetime.DefineIntersection(solutionContainerLifetime, childContainersLifetime);
      LifetimeDefinition childContainersLtDef =
        Lifetime.Define(intersectionLifetimeDefinition.Lifetime, null);

      // Unlike the shell manager, which brackets on the client lifetime, this bracket is tied to
      // the intersection lifetime, so its close action follows the solution as well as the shell
      // session.
      BracketWithClientIdAssert(intersectionLifetimeDefinition.Lifetime, () =>
      {
        // The client type is copied from the shell session, so both sessions for a client agree.
        ClientType type = remoteShellSession.ClientType;
        var remoteSolutionClientSession = new RemoteSolutionClientSession(childContainersLtDef, clientId, type, solution);
        RemoteSessions.Add(clientId, remoteSolutionClientSession);
      },
        () =>
        {
          childContainersLtDef.Terminate();
          RemoteSessions.Remove(clientId);
        }, clientId);
    }
  }
}
