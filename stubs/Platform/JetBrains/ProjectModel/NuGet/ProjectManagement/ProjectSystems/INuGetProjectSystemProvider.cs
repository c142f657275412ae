// Stand-in for the vendor platform's INuGetProjectSystemProvider: makes the NuGet project of the
// projects of one kind.
namespace JetBrains.ProjectModel.NuGet.ProjectManagement.ProjectSystems
{
  public interface INuGetProjectSystemProvider
  {
    /// <summary>The NuGet project of the project; null for a project of another kind.</summary>
    global::NuGet.ProjectManagement.NuGetProject TryCreateNuGetProject(IProject project);
  }
}
