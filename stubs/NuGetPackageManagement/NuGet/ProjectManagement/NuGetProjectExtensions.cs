// Stand-in for NuGet's helpers of NuGet projects: the project's name.
namespace NuGet.ProjectManagement
{
  public static class NuGetProjectExtensions
  {
    public static string GetName(this NuGetProject project) => project.GetMetadata<string>(NuGetProjectMetadataKeys.Name);
  }
}
