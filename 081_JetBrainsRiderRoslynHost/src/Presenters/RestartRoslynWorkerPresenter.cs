/*
 * Listens for the frontend's restart signal and, on each one while the lifetime lasts, asks the
 * worker host to start the Roslyn worker process again with a new lifetime.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Host.Presenters.Base;
using JetBrains.Rider.Roslyn.Model;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.Roslyn.Host;

namespace JetBrains.Rider.Roslyn.Host.Presenters;

[SolutionComponent(Instantiation.DemandAnyThread)]
[ZoneMarker(typeof(SweaZone))]
public class RestartRoslynWorkerPresenter : BasePresenter
{
  public RestartRoslynWorkerPresenter(Lifetime lifetime, SolutionModel solutionModel, RoslynWorkerHost workerHost)
    : base(solutionModel) =>
    FrontendModel.RestartRoslynWorker.Advise(lifetime, _ => workerHost.StartProcess(useNewLifetime: true));
}
