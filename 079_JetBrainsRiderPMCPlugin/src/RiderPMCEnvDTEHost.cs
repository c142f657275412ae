/*
 * Starts an EnvDTE connection manager when the frontend first requests StartEnvDteHost, then
 * returns the port it listens on.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.EnvDTE.Host;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.Protocol;

namespace JetBrains.Rider.PMC.Plugin;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderPMCEnvDTEHost : IPSModelInitializer
{
  private readonly Lifetime myLifetime;
  private readonly ISolution mySolution;

  [CanBeNull]
  private ConnectionManager _connectionManager;

  public RiderPMCEnvDTEHost(Lifetime lifetime, ISolution solution)
  {
    myLifetime = lifetime;
    mySolution = solution;
  }

  public void SetupModel(RdPsModuleBackendModel model, Lifetime connectionLifetime, IScheduler scheduler)
  {
    model.StartEnvDteHost.SetSync(_ => Start());
  }

  private int Start()
  {
    // Later requests reuse the first manager and get the same port, and the manager lives for the
    // component's lifetime rather than the connection's.
    _connectionManager ??= new ConnectionManager(myLifetime, mySolution);
    return _connectionManager.Port;
  }
}
