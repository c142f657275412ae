/*
 * For each solution, asks the shell protocol's ext listener manager for the solution's protocol
 * id. If an id exists, it starts message delivery for that solution and stops it when the solution
 * lifetime ends. Without an id, it only logs a warning and starts no delivery.
 */
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Components;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.ProtocolExtListeners
{
  [SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  public sealed class ProtocolExtListenerSolutionRegistrar
  {
    public ProtocolExtListenerSolutionRegistrar(Lifetime lifetime,
      ISolution solution,
      ILogger logger,
      ShellProtocol protocol)
    {
      var manager = protocol.ExtListenerManager;
      var solutionId = manager.GetSolutionId(solution.GetProtocolSolution());
      if (solutionId == null)
      {
        logger.Warn(
          "Could not determine the protocol solution id; protocol ext listeners will not fire for this solution");
        return;
      }

      lifetime.Bracket(
        () => manager.StartDeliveringMessages(solutionId, solution, lifetime),
        () => manager.StopDeliveringMessages(solutionId));
    }
  }
}
