// Stand-in for the vendor platform's NuGet helpers: the id of a package source (its address), and
// NuGet's severity (0 low to 3 critical) of a CVSS score.
using NuGet.Configuration;

namespace JetBrains.ProjectModel.NuGet
{
  public static class NuGetExtensions
  {
    public static string GetFeedId(PackageSource source) => source.Source;

    /// <summary>Whether the project references its packages as PackageReference items (NuGet's build-integrated projects).</summary>
    public static bool IsIntegratedProject(this global::NuGet.ProjectManagement.NuGetProject project) =>
      project is global::NuGet.ProjectManagement.Projects.BuildIntegratedNuGetProject;

    public static int CvssScoreToNuGetSeverity(double cvssScore) => cvssScore >= 9 ? 3 : cvssScore >= 7 ? 2 : cvssScore >= 4 ? 1 : 0;
  }
}
