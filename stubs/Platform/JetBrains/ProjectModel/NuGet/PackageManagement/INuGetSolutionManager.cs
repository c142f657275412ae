// Stand-in for the vendor platform's INuGetSolutionManager: the NuGet support's view of the solution.
namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public interface INuGetSolutionManager
  {
    /// <summary>Whether the solution is being loaded from the project model's caches (its packages not yet known).</summary>
    bool IsSolutionBeingLoadedFromCache { get; }

    global::NuGet.ProjectManagement.NuGetProject GetNuGetProject(IProject project);
    System.Collections.Generic.IEnumerable<IProject> GetAllValidNuGetProjects();
    bool IsNuGetProject(IProject project);
  }
}
