// Stand-in for the vendor platform's NuGetLicenseLabel: a licence of a package, with its link.
namespace JetBrains.ProjectModel.NuGet.Licenses
{
  public sealed record NuGetLicenseLabel(string Text, string Link);
}
