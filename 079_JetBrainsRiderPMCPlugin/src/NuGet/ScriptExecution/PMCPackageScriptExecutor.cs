/*
 * Runs one package PowerShell script, usually init.ps1, inside a single PMC session and reports
 * whether the script file was found. ExecuteScriptAsync resolves the script path and, for init
 * scripts, claims the package in the session's ScriptExecutionStates so each package's init script
 * runs at most once per session. It then adds the script folder to the session's PATH. Next it
 * runs the script either through the active cmdlet context of the same session or through a
 * protocol request. A failed run removes the claim so a later call can retry it.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Threading;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using CoreUnit = JetBrains.Core.Unit;
using JetBrains.Rider.PMC.Plugin;

namespace JetBrains.Rider.PMC.Plugin.NuGet.ScriptExecution;

[SolutionComponent(Instantiation.DemandAnyThreadSafe)]
public class PMCPackageScriptExecutor
{
  private readonly ILogger myLogger;
  private readonly ProjectModelViewHost myProjectModelViewHost;

  public PMCPackageScriptExecutor(ILogger logger, ProjectModelViewHost projectModelViewHost)
  {
    myLogger = logger;
    myProjectModelViewHost = projectModelViewHost;
  }

  public async Task<bool> ExecuteScriptAsync(PMCSessionContext sessionContext, [CanBeNull] IProject project,
    PackageIdentity packageIdentity, string packageInstallPath, string relativeScriptPath, bool throwOnFailure,
    CancellationToken cancellationToken)
  {
    // For example, an install path "C:\pkgs\Foo.1.0" with "tools\init.ps1" gives
    // "C:\pkgs\Foo.1.0\tools\init.ps1", whose parent "C:\pkgs\Foo.1.0\tools" is later added to
    // PATH.
    var scriptPath = Path.Combine(packageInstallPath, relativeScriptPath);
    var parentDirectory = Path.GetDirectoryName(scriptPath);

    if (File.Exists(scriptPath) && parentDirectory != null)
    {
      // The script counts as an init script when its path ends with the init script name, compared
      // without regard to case.
      var isInitScript = scriptPath.EndsWith(PowerShellScripts.Init, StringComparison.OrdinalIgnoreCase);
      if (isInitScript)
      {
        // Skip executing init.ps1 if any session already executes it
        if (!sessionContext.ScriptExecutionStates.TryAdd(packageIdentity, PackageScriptState.FoundAndExecuted))
          return true;
      }

      // Both remote calls below run under this nested lifetime, so ending it stops them, and
      // disposing it at the end of the method cleans up after a finished run.
      using var executionLifetimeDef = sessionContext.Lifetime.CreateNested();

      // Cancelling the token terminates the lifetime, which turns the caller's cancellation into
      // cancellation of the protocol calls.
      await using (cancellationToken.Register(() => executionLifetimeDef.Terminate()))
      {
        try
        {
          await AddPathToEnvironmentAsync(parentDirectory, sessionContext.Model, executionLifetimeDef.Lifetime);
        }
        catch
        {
          // The script did not run, so a later call may run it.
          if (isInitScript)
            sessionContext.ScriptExecutionStates.TryRemove(packageIdentity, out _);
          throw;
        }

        // A null project stays null and is sent on as such.
        var pmcProject = project?.ToRd(myProjectModelViewHost);
        var scriptPackage = new RdScriptPackage(packageIdentity.Id, packageIdentity.Version.ToString(), packageInstallPath);
        try
        {
          var context = CmdletProcessingContextManager.Current;
          // If a cmdlet of this same session is already being processed, the script runs through
          // that context's operations rather than through a new protocol request to the session.
          if (context is not null && context.SessionId == sessionContext.Model.SessionId.Maybe.ValueOrDefault)
            await context.Operations.ExecuteInitScriptAsync(executionLifetimeDef.Lifetime, scriptPath,
              packageInstallPath, parentDirectory, scriptPackage, pmcProject);
          else
          {
            var request = new RdInitScriptExecutionRequest(scriptPath, packageInstallPath, parentDirectory,
              scriptPackage, pmcProject);
            await sessionContext.Model.ExecuteInitScript
              .Start(executionLifetimeDef.Lifetime, request);
          }
        }
        catch (Exception ex)
        {
          // When throwOnFailure is false the failure is only logged, and the method still goes on
          // to return true.
          myLogger.Warn(ex);
          // The script did not complete, so a later call may run it again.
          if (isInitScript)
            sessionContext.ScriptExecutionStates.TryRemove(packageIdentity, out _);
          // Rethrow for user feedback
          if (throwOnFailure)
            throw;
        }

        return true;
      }
    }

    // If the script does not exist, record that fact so others don't have to check the file system
    if (scriptPath.EndsWith(PowerShellScripts.Init, StringComparison.OrdinalIgnoreCase))
      sessionContext.ScriptExecutionStates.TryAdd(packageIdentity, PackageScriptState.NotFound);

    // False means the script file or its folder was not found, so nothing ran.
    return false;
  }

  /// <summary>
  /// Appends the folder to PATH only if it is not already listed. Entries are trimmed and compared
  /// without regard to case, so " c:\tools" matches "C:\Tools". With "C:\a;C:\b" and "C:\x", the
  /// new value is "C:\a;C:\b;C:\x" on Windows, where the separator is ';'.
  /// </summary>
  private static async Task AddPathToEnvironmentAsync(string path, RdPsModuleBackendModel model, Lifetime lifetime)
  {
    var pathEntry = await model.GetEnvironmentVariable
      .Start(lifetime, "PATH");

    var pathEntries = new HashSet<string>(pathEntry.Split(Path.PathSeparator).Select(p => p.Trim()),
      StringComparer.OrdinalIgnoreCase);

    if (pathEntries.Add(path))
    {
      var newPathValue = pathEntry + Path.PathSeparator + path;
      await model.SetEnvironmentVariable.Start(lifetime, new SetEnvironmentVariableArgs("PATH", newPathValue));
    }
  }
}
