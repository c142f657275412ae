// Stand-in for the vendor platform's NuGetOperationAggregatedResult: the outcome of a package
// operation, project by project, with what each project's restore did to its package references.
using System.Collections.Generic;
using JetBrains.ProjectModel.NuGet.Restoring;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  public sealed class NuGetOperationAggregatedResult
  {
    public NuGetOperationAggregatedResult(NuGetNotificationContext context)
    {
      Context = context;
    }

    public NuGetNotificationContext Context { get; }
    public NuGetOperationResult Result { get; set; } = NuGetOperationResult.Success;
    public List<NuGetNotification> Notifications { get; } = new List<NuGetNotification>();
    public List<ProjectResult> Projects { get; } = new List<ProjectResult>();

    public sealed class ProjectResult
    {
      public ProjectResult(IProject project) { Project = project; }
      public IProject Project { get; }
      public ProjectActions Actions { get; } = new ProjectActions();
    }

    public sealed class ProjectActions
    {
      public Dictionary<string, NuGetPackageReferenceRestoreResult> PackageReferenceResults { get; } = new Dictionary<string, NuGetPackageReferenceRestoreResult>();
    }
  }
}
