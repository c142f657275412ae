/*
 * Wires the plugin into the solution when the component is created. The constructor queues
 * registration of the StartPsModuleBackendServer handler on the RD dispatcher. It mirrors the
 * selection repository's project and NuGet source items into frontend model properties. It also
 * routes solution listener signals to the NuGet project cache, and calls Setup on the listener
 * only after every subscription exists. A frontend start request returns the backend server's port
 * wrapped in PSConnectionInfo.
 */
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Listeners;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.MelbeTra.Feature.Services.Protocol;

namespace JetBrains.Rider.PMC.Plugin;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class RiderPMCHost : IStartupActivity
{
  private readonly RdFrontendBackendModel _frontBackModel;
  private readonly ISolution _solution;

  public RiderPMCHost(
    ISolution solution,
    Lifetime lifetime,
    SolutionListener solutionListener,
    ShellRdDispatcher rdDispatcher,
    NuGetProjectCache projectCache,
    SelectionItemRepository itemRepository)
  {
    _solution = solution;
    _frontBackModel = _solution.GetProtocolSolution().GetRdFrontendBackendModel();

    rdDispatcher.Queue(SetupModel);

    itemRepository.AvailableProjectItems.Advise(lifetime,
      items =>
      {
        // Each change is queued on the dispatcher rather than written from the callback, and a
        // null item list is published as an empty list.
        rdDispatcher.Queue(() => _frontBackModel.DefaultProjects.Value = items?.Select(i => i.ToFrontendRd()).ToList() ?? []);
      });
    itemRepository.AvailableSourceItems.Advise(lifetime,
      items =>
      {
        rdDispatcher.Queue(() => _frontBackModel.NuGetSources.Value = items?.Select(i => i.ToFrontendRd()).ToList() ?? []);
      });

    // The cache is initialised after the solution loads, and it is told before and after each
    // project update.
    solutionListener.AfterSolutionLoadSignal.Advise(lifetime, _ => { projectCache.Initialize(); });
    solutionListener.BeforeUpdateProjectsSignal.Advise(lifetime, projectCache.BeforeProjectsUpdated);
    solutionListener.AfterUpdateProjectsSignal.Advise(lifetime, projectCache.AfterProjectsUpdated);

    solutionListener.Setup();
  }

  private void SetupModel()
  {
    _frontBackModel.StartPsModuleBackendServer.SetSync(StartPsModuleBackendServer);
  }

  private PSConnectionInfo StartPsModuleBackendServer(Unit a)
  {
    // The server component is looked up on every request, and its Start result becomes the port
    // sent back to the frontend.
    var port = _solution.GetComponent<PMCPsModuleBackendServer>().Start();
    var model = new PSConnectionInfo(port);
    return model;
  }
}
