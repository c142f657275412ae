// Stand-in for NuGet's INuGetProjectContext: what an operation on a project tells its caller.
namespace NuGet.ProjectManagement
{
  public interface INuGetProjectContext
  {
    FileConflictAction ResolveFileConflict(string message);
  }
}
