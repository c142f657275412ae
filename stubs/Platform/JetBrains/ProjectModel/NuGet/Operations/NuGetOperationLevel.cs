// Stand-in for the vendor platform's NuGetOperationLevel: whether a package operation works on the
// whole solution or on one project.
namespace JetBrains.ProjectModel.NuGet.Operations
{
  public enum NuGetOperationLevel
  {
    Solution,
    Project
  }
}
