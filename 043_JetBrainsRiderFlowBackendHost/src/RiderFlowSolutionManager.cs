/*
 * Shell-level solution manager that reuses the caching solution host and adds one step when a
 * solution opens: it ties the opening solution to its protocol counterpart. The cookie passed into
 * the open carries that protocol solution. The protocol solution is attached to the solution
 * element, and it is flagged as loaded once the loading lifetime ends while a solution is current.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Threading;
using JetBrains.Application.changes;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Tasks.Impl;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.Platforms;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  //copy of RiderSolutionManager
  [ShellComponent]
  public class RiderFlowSolutionManager : SolutionHostCachingManager
  {
    /// <summary>
    /// Passes every dependency through to the base manager unchanged and adds no state of its own.
    /// </summary>
    public RiderFlowSolutionManager(Lifetime lifetime, IShellLocks locks, ILogger logger,
      ShellPartCatalogSet catalogueSet, IComponentContainer componentContainer, SynchronizationPoints syncPoints,
      ChangeManager changeManager, IPlatformManager platformManager, SolutionMarkFactory solutionMarkFactory,
      SolutionLoadProgress solutionLoadProgress, ISolutionLoadTasksSchedulerProvider schedulerProvider,
      [NotNull, ItemNotNull] IEnumerable<IQuerySolutionCloseHandler> querySolutionCloseHandlers,
      [NotNull, ItemNotNull] IEnumerable<ISolutionInstanceComponentContainerExtender> solutionInstanceComponentContainerExtenders,
      [NotNull, ItemNotNull] IEnumerable<ISolutionComponentContainerExtender> solutionComponentContainerExtenders)
      : base(lifetime, locks, logger, catalogueSet, componentContainer, syncPoints, changeManager, platformManager,
        solutionMarkFactory, solutionLoadProgress, schedulerProvider, querySolutionCloseHandlers, solutionInstanceComponentContainerExtenders, solutionComponentContainerExtenders)
    {
    }

    /// <summary>
    /// Requires a non-null cookie that holds a pair of protocol solution and open helper; any other
    /// cookie type fails the cast with InvalidCastException before anything is registered.
    /// </summary>
    protected override void PrepareSolutionToOpen(
      Lifetime solutionLoadingLifetime,
      ISolutionMark solutionMark,
      SolutionElement solutionElement,
      SolutionInstance solutionInstance,
      object? cookie)
    {
      Assertion.AssertNotNull(cookie, "cookie");
      var (protocolSolution, _) = (Pair<Rider.Model.Solution, ISolutionOpenHelper>) cookie;
      // Runs when the loading lifetime ends; the flags switch to loaded only if a solution is
      // current by then, so a load that ends with no current solution leaves them as they were.
      solutionLoadingLifetime.OnTermination(() =>
      {
        if (CurrentSolution != null)
        {
          protocolSolution.IsLoaded.SetValue(true);
          protocolSolution.IsLoading.SetValue(false);
        }
      });
      // Attached before the base call, so the element already carries the protocol solution while
      // base preparation runs.
      solutionElement.PutData(ProtocolExtensions.ProtocolSolutionKey, protocolSolution);
      base.PrepareSolutionToOpen(solutionLoadingLifetime, solutionMark, solutionElement, solutionInstance, cookie);
    }
  }
}
