/*
 * Triggers package init scripts in PMC sessions at three points. The first is when a session's
 * PowerShell and NuGet are both ready. The second is when a NuGet operation restored at least one
 * package reference. The third is when the lock file tracker's idle state changes for
 * build-integrated projects. Every trigger enumerates installed packages and calls
 * PMCPackageScriptExecutor per package, which skips init scripts a session has already run. Each
 * restore trigger uses its own SequentialLifetimes, so a new trigger of the same kind ends the
 * cancellation scope of the earlier pass.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading.Dispatcher;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.Restoring;
using JetBrains.Rd.Base;
using JetBrains.Rider.PMC.Plugin.NuGet.Util.NuGetAsyncProgress;
using JetBrains.Threading;
using JetBrains.Util;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Rider.PMC.Plugin;
using NuGet.ProjectManagement.Projects;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Util.Extension;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class PMCScriptExecutionOrchestrator : IStartupActivity
{
  private readonly PMCNuGetSolutionManager _nuGetSolutionManager;
  private readonly PMCPackageScriptExecutor _scriptExecutor;
  private readonly InstalledPackageEnumerator _installedPackagesEnumerator;
  private readonly PMCSessionRegistry _sessionRegistry;
  private readonly SequentialLifetimes _packagesConfigRestoreOperationLifetimes;
  private readonly SequentialLifetimes _buildIntegratedRestoreOperationLifetimes;

  public PMCScriptExecutionOrchestrator(Lifetime lifetime, NuGetListener nuGetListener,
    NuGetOperator nuGetOperator, PMCSessionRegistry sessionRegistry,
    PMCNuGetSolutionManager nuGetSolutionManager, PMCPackageScriptExecutor scriptExecutor,
    InstalledPackageEnumerator installedPackagesEnumerator, NuGetLockFileTracker lockFileTracker)
  {
    _nuGetSolutionManager = nuGetSolutionManager;
    _scriptExecutor = scriptExecutor;
    _installedPackagesEnumerator = installedPackagesEnumerator;
    _sessionRegistry = sessionRegistry;
    // Next() on these ends the lifetime it handed out before, cancelling the token of a pass that
    // is still running.
    _packagesConfigRestoreOperationLifetimes = new SequentialLifetimes(lifetime);
    _buildIntegratedRestoreOperationLifetimes = new SequentialLifetimes(lifetime);

    // Only additions matter. A removed session's lifetime ends, which also drops these one-shot
    // subscriptions.
    sessionRegistry.Sessions.AdviseAddRemove(lifetime, (op, _, sessionContext) =>
    {
      if (op != AddRemove.Add)
        return;

      // Both conditions must hold before scripts run: the session's PowerShell is initialized and
      // the NuGet listener is loaded, in that order of waiting.
      sessionContext.Model.PowerShellInitialized.AdviseOnce_True(sessionContext.Lifetime, () =>
      {
        nuGetListener.IsLoaded.AdviseOnce_True(sessionContext.Lifetime, () =>
        {
          // The pass runs without being awaited, so the subscription callback returns at once.
          TaskEx.NoAwait(ExecuteScriptsAsync(sessionContext));
        });
      });
    });

    // Restore handlers are attached only once NuGet is loaded, so no earlier restore event reaches
    // them.
    nuGetListener.IsLoaded.AdviseOnce_True(lifetime, () =>
    {
      nuGetOperator.Finished.Advise(lifetime, operationResult =>
      {
        TaskEx.NoAwait(HandlePackagesConfigRestoredPackagesAsync(operationResult));
      });

      lockFileTracker.IsIdle.Change.Advise_RaisingFront(lifetime, () =>
      {
        TaskEx.NoAwait(HandleBuildIntegratedRestoredPackagesAsync());
      });
    });
  }

  
  private async Task ExecuteScriptsAsync(PMCSessionContext sessionContext)
  {
    await ExecuteScriptsAsync(new List<PMCSessionContext> { sessionContext }, null,
      sessionContext.Lifetime.ToCancellationToken());
    // The session is told its first script pass is done only after every package has been
    // processed for it.
    sessionContext.Model.InitialScriptExecutionComplete.SetValue(true);
  }

  private async Task HandlePackagesConfigRestoredPackagesAsync(NuGetOperationAggregatedResult operationResult)
  {
    var lifetime = _packagesConfigRestoreOperationLifetimes.Next();
    // Operations that restored no package reference, such as ones where nothing was missing, start
    // no script pass.
    if (operationResult.Projects
        .SelectMany(p => p.Actions.PackageReferenceResults)
        .Any(p => p.Value == NuGetPackageReferenceRestoreResult.Restored))
    {
      await ExecuteScriptsAsync(_sessionRegistry.Sessions.ToList(), null, lifetime.ToCancellationToken());
    }
  }

  private async Task HandleBuildIntegratedRestoredPackagesAsync()
  {
    var allProjects = await _nuGetSolutionManager.GetNuGetProjectsAsync();
    // Only build-integrated projects are passed on, so this pass covers packages of those projects
    // only.
    var projects = allProjects.Where(p => p is BuildIntegratedNuGetProject);
    var lifetime = _buildIntegratedRestoreOperationLifetimes.Next();
    await ExecuteScriptsAsync(_sessionRegistry.Sessions.ToList(), projects.ToList(), lifetime.ToCancellationToken());
  }

  /// <summary>
  /// The projects list is optional, and null means packages of the whole solution are enumerated.
  /// </summary>
  private async Task ExecuteScriptsAsync(List<PMCSessionContext> sessionContexts, [CanBeNull] List<NuGetProject> projects,
    CancellationToken cancellationToken)
  {
    var packages = projects == null
      ? await _installedPackagesEnumerator.EnumeratePackagesAsync(cancellationToken)
      : await _installedPackagesEnumerator.EnumeratePackagesAsync(projects, cancellationToken);
    // Packages are handled one after another, and for each package all sessions run its init
    // script in parallel. throwOnFailure is false, so a failing script is logged and does not stop
    // later packages.
    foreach (var package in packages)
    {
      var installScriptPath = await PackageContentsReader.GetInitScriptPathAsync(package.InstallPath, cancellationToken);
      if (installScriptPath != null)
      {
        await Task.WhenAll(sessionContexts.Select(sessionContext => _scriptExecutor.ExecuteScriptAsync(sessionContext,
          project: null, package.Identity, package.InstallPath, installScriptPath, throwOnFailure: false,
          cancellationToken)));
      }
    }
  }
}
