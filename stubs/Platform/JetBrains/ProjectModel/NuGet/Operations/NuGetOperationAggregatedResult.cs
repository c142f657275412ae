// Stand-in for the vendor platform's NuGetOperationAggregatedResult: the outcome of a package
// operation, project by project, with what each project's restore did to its package references
// (taking in those of nested operations).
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

    /// <summary>Takes in the outcome of a nested operation: its notifications and projects, and its failure.</summary>
    public void Add(NuGetOperationAggregatedResult nested)
    {
      if (nested.Result == NuGetOperationResult.Fail) Result = NuGetOperationResult.Fail;
      Notifications.AddRange(nested.Notifications);
      Projects.AddRange(nested.Projects);
    }

    /// <summary>Records the project as one the operation changed.</summary>
    public void Add(IProject project) => Projects.Add(new ProjectResult(project));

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
