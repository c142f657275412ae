/*
 * Keeps the inherited Clients collection in step with the client names listed by each open
 * solution's model. For every solution in the solution model, it watches that solution's client
 * names. Each name becomes a ClientId that is added when the name appears and removed when its
 * lifetime ends.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.CodeWithMe;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.CodeWithMe.Model;
using JetBrains.Rider.Model;
using JetBrains.Util;
namespace JetBrains.Rider.Backend.Features.CodeWithMe
{
  [ShellComponent]
  public class RiderCodeWithMeClientManager : LocalCodeWithMeClientManager
  {
    public RiderCodeWithMeClientManager(SolutionModel solutionModel, Lifetime lifetime, ILogger logger) : base(lifetime)
    {
      solutionModel.Solutions.View(lifetime, (solutionLifetime, _, solution) =>
      {
        var riderCwmClientManagerModel = solution.GetRiderCwmClientManagerModel();
        logger.Verbose($"Subscribing on clients for solution {solution}");
        riderCwmClientManagerModel.Clients.View(solutionLifetime, (clientLifetime, name) =>
        {
          var receivedClientId = new ClientId(name);
          // Bracket runs the add now and the remove when clientLifetime terminates, and that
          // lifetime is nested in the solution's, so closing a solution also removes its clients.
          clientLifetime.Bracket(()=>
          {
            logger.Verbose($"{receivedClientId} connected");
            Clients.Add(receivedClientId);
          }, () =>
          {
            logger.Verbose($"{receivedClientId} disconnected");
            Clients.Remove(receivedClientId);
          });
        });
      });
    }
  }
}
