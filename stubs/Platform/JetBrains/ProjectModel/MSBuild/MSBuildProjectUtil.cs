// Stand-in for the vendor platform's MSBuildProjectUtil: helpers of MSBuild projects' properties.
namespace JetBrains.ProjectModel.MSBuild
{
  public static class MSBuildProjectUtil
  {
    /// <summary>Whether the value of ManagePackageVersionsCentrally (trimmed, lower case) turns central package management on.</summary>
    public static bool IsCentralPackageManaged(string manageVersionsCentrally) => manageVersionsCentrally == "true";
  }
}
