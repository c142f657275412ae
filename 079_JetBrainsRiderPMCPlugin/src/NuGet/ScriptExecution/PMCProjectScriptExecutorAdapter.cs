using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectServices;
using JetBrains.Rider.PMC.Plugin;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using NuGet.Packaging.Core;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

/// <summary>
/// Routes NuGet's project script calls to every open console session instead of a single host.
/// </summary>
[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class PMCProjectScriptExecutorAdapter : DefaultProjectScriptExecutor
{
  private readonly PMCSessionRegistry mySessionRegistry;
  private readonly PMCPackageScriptExecutor myScriptExecutor;

  public PMCProjectScriptExecutorAdapter(PMCSessionRegistry sessionRegistry,
    PMCPackageScriptExecutor scriptExecutor)
  {
    mySessionRegistry = sessionRegistry;
    myScriptExecutor = scriptExecutor;
  }

  public override Task ExecutePackageScriptAsync([CanBeNull] IProject project, PackageIdentity packageIdentity,
    string packageInstallPath, string scriptRelativePath, bool throwOnFailure, CancellationToken cancellationToken)
  {
    return ExecutePackageScriptInAllSessionsAsync(project, packageIdentity, packageInstallPath, scriptRelativePath,
      throwOnFailure, cancellationToken);
  }

  /// <summary>
  /// Returns false without touching any session when the package has no init script.
  /// </summary>
  public override async Task<bool> ExecutePackageInitScriptAsync([CanBeNull] IProject project,
    PackageIdentity packageIdentity, string packageInstallPath, bool throwOnFailure, CancellationToken cancellationToken)
  {
    var initScriptPath = await PackageContentsReader.GetInitScriptPathAsync(packageInstallPath, cancellationToken);
    if (initScriptPath == null)
      return false;

    return await ExecutePackageScriptInAllSessionsAsync(project, packageIdentity, packageInstallPath, initScriptPath,
      throwOnFailure, cancellationToken);
  }

  private async Task<bool> ExecutePackageScriptInAllSessionsAsync([CanBeNull] IProject project,
    PackageIdentity packageIdentity, string packageInstallPath, string relativeScriptPath, bool throwOnFailure,
    CancellationToken cancellationToken)
  {
    // Sessions are snapshotted so that sessions added or removed during execution do not affect
    // this run.
    var tasks = mySessionRegistry.Sessions.ToArray().Select(s =>
      myScriptExecutor.ExecuteScriptAsync(s, project, packageIdentity, packageInstallPath, relativeScriptPath,
        throwOnFailure, cancellationToken)).ToArray();

    var whenAll = Task.WhenAll(tasks);

    bool[] results;
    try
    {
      // Awaiting WhenAll throws only the first exception; the task's Exception keeps all of them.
      results = await whenAll;
    }
    catch (Exception ex)
    {
      // If throw on failure is requested, but not all executors failed, return any result (perhaps inconclusive).
      // It will be caught in another project's execution, which may be failing, or not executed at all anyway, all
      // sorts of reasons.
      if (throwOnFailure)
      {
        // A task counts as failed when it faulted or was cancelled. With one success among
        // failures, no exception is raised.
        var allFailed = tasks.All(t => t.Status != TaskStatus.RanToCompletion);
        if (allFailed)
          throw whenAll.Exception ?? ex;
      }

      // Only completed sessions contribute. If none completed, the result is empty and the method
      // returns false.
      results = tasks.Where(t => t.Status == TaskStatus.RanToCompletion).Select(t => t.Result).ToArray();
    }

    // Returns true if the script was found and executed in *ANY* session and if no
    // previous exception was thrown.
    return results.Any(r => r);
  }
}
