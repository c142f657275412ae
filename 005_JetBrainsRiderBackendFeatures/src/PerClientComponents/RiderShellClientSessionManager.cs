/*
 * Creates a remote shell session for each remote client reported by the client manager model of
 * each open solution. Sessions are kept in RemoteSessions under the client's ClientId. The bracket
 * pairs adding a session with terminating its child lifetime and removing it.
 */
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rider.Model;
using JetBrains.Rider.RDCT.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.PerClientComponents
{
  [ShellComponent]
  public class RiderShellClientSessionManager : ShellClientSessionManager
  {
    public RiderShellClientSessionManager(SolutionModel solutionModel, Lifetime lifetime, ILogger logger)
      : base(lifetime, logger)
    {
      solutionModel.Solutions.View(lifetime, (solutionLifetime, _, solution) =>
      {
        logger.Verbose($"Subscribing on clients for solution {solution}");
        // Clients are viewed under the solution's lifetime, so closing a solution also ends this
        // subscription.
        solution.GetRiderRdctClientManagerModel().Clients.View(solutionLifetime,
          (modelClientLifetime, clientData) => CreateRemoteShellSession(lifetime, modelClientLifetime, clientData));
      });
    }

    private void CreateRemoteShellSession(Lifetime shellContainerLifetime, Lifetime modelClientLifetime,
      ClientData clientData)
    {
      LifetimeDefinition intersectionLifetimeDefinition =
        Lifetime.DefineIntersection(shellContainerLifetime, modelClientLifetime);
      // This definition is nested in the intersection, so the child containers end when either the
      // shell lifetime or the client lifetime ends. They also end earlier if the close action
      // terminates them.
      LifetimeDefinition childContainersLtDef =
        Lifetime.Define(intersectionLifetimeDefinition.Lifetime, null);

      var clientId = new ClientId(clientData.RemoteClientId);

      // The cookie makes clientId the current client id while the bracket is set up.
      using (ClientId.CreateCookie(clientId))
      {
        BracketWithClientIdAssert(modelClientLifetime, () =>
        {
          ClientType type = ExtractClientTypeFrom(clientData);
          RemoteSessions.Add(clientId, new RemoteShellClientSession(childContainersLtDef, clientId, type));
        },
          () =>
          {
            childContainersLtDef.Terminate();
            RemoteSessions.Remove(clientId);
          }, clientId);
      }
    }

    private static ClientType ExtractClientTypeFrom(ClientData data)
    {
      // Any value other than Controller maps to Guest.
      if (data.RemoteClientType != RemoteClientType.Controller)
        return ClientType.Guest;

      return ClientType.Controller;
    }
  }
}
