// Stand-in for the vendor platform's NuGetFileConflictResolver: asks what to do with a file that a
// package would overwrite.
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.ProjectManagement
{
  public abstract class NuGetFileConflictResolver
  {
    public abstract FileConflictAction ShowFileConflictResolution(string message);
  }
}
