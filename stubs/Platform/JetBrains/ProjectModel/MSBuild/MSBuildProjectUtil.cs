// Stand-in for the vendor platform's MSBuildProjectUtil: helpers of MSBuild projects' properties.
namespace JetBrains.ProjectModel.MSBuild
{
  public static class MSBuildProjectUtil
  {
    /// <summary>The global properties that a build which sets a project's framework(s) keeps from the projects it references.</summary>
    public static string GetProjectReferenceGlobalPropertiesToRemoveForBuild(bool isMultiTargeted) =>
      isMultiTargeted ? "TargetFrameworks" : "TargetFramework;RuntimeIdentifier";
    /// <summary>Whether the value of ManagePackageVersionsCentrally (trimmed, lower case) turns central package management on.</summary>
    public static bool IsCentralPackageManaged(string manageVersionsCentrally) => manageVersionsCentrally == "true";
  }
}
