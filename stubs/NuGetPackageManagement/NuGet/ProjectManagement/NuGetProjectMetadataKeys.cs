// Stand-in for NuGet's NuGetProjectMetadataKeys: the keys of a NuGet project's metadata.
namespace NuGet.ProjectManagement
{
  public static class NuGetProjectMetadataKeys
  {
    public const string Name = "Name";
    public const string UniqueName = "UniqueName";
    public const string FullPath = "FullPath";
    public const string TargetFramework = "TargetFramework";
    public const string ProjectId = "ProjectId";
  }
}
