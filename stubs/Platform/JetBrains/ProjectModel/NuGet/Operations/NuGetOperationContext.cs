// Stand-in for the vendor platform's NuGetOperationContext: what the solution's package operations
// share (the configuration, the solution's NuGet projects, the context operations tell their
// outcome through) and the signal that reports an operation's exception.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using NuGet.PackageManagement;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetOperationContext
  {
    public NuGetOperationContext(NuGetConfigManager configManager, NuGetSolutionManager solutionManager, IDeleteOnRestartManager deleteOnRestartManager)
    {
      ConfigManager = configManager;
      SolutionManager = solutionManager;
      DeleteOnRestartManager = deleteOnRestartManager;
    }

    public NuGetConfigManager ConfigManager { get; }
    public NuGetSolutionManager SolutionManager { get; }

    public IDeleteOnRestartManager DeleteOnRestartManager { get; }

    public INuGetProjectContext ProjectContext { get; } = new ProjectContextOfResolver();

    public ISignal<Exception> OperationExceptionSignal { get; } = new Signal<Exception>();

    /// <summary>A file conflict is not decided without a resolver, so it is ignored.</summary>
    private sealed class ProjectContextOfResolver : INuGetProjectContext
    {
      public FileConflictAction ResolveFileConflict(string message) => FileConflictAction.Ignore;
    }
  }
}
