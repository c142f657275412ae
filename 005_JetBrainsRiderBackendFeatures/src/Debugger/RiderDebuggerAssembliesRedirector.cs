/*
 * Resolves an assembly reference to a file location reported by the debugger sessions manager, as
 * a solution-level DebuggerAssembliesRedirector.
 */
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Debugger.Sessions;
using JetBrains.MelbeTra.Psi.Impl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger;

[SolutionComponent]
public class RiderDebuggerAssembliesRedirector : DebuggerAssembliesRedirector
{
  private readonly RiderDebuggerSessionsManager myDebuggerSessionsManager;

  public RiderDebuggerAssembliesRedirector(RiderDebuggerSessionsManager debuggerSessionsManager)
  {
    myDebuggerSessionsManager = debuggerSessionsManager;
  }

  public override VirtualFileSystemPath TryGetRuntimeAssembly(AssemblyNameInfo assemblyName)
  {
    // The exact name is tried first. If that fails, the simple name alone is tried, so a version
    // mismatch can still resolve. The result is null when neither matches.
    return myDebuggerSessionsManager.TryGetAssemblyLocation(assemblyName)?.ToVirtualFileSystemPath() ??
           myDebuggerSessionsManager.TryGetAssemblyLocation(assemblyName.Name)?.ToVirtualFileSystemPath();
  }
}
