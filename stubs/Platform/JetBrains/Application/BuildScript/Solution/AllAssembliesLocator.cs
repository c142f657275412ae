// Stand-in for the vendor build system's AllAssembliesLocator: names the packages that subplatforms
// are shipped in.
using JetBrains.Util;

namespace JetBrains.Application.BuildScript.Solution
{
  public static class AllAssembliesLocator
  {
    /// <summary>The id of the package of the subplatform: the company's prefix and the subplatform's folders, joined by dots.</summary>
    public static string GetSubplatformPackageId(SubplatformName subplatform, string companyPrefix) =>
      companyPrefix + "." + subplatform.RelativePath.FullPath.Replace('/', '.');

    /// <summary>The company's prefix of the ids of the product's own packages, as its package builders write it.</summary>
    public const string CompanyPrefix = "Fabrikam";

    /// <summary>The id of the package of the product's own subplatform.</summary>
    public static string GetSubplatformPackageId(this Subplatform subplatform) => GetSubplatformPackageId(subplatform.Name, CompanyPrefix);

    /// <summary>The version of the subplatform's package that a package of this build references: this build's own, exactly.</summary>
    public static NuGet.Versioning.VersionRange GetSubplatformReferencedPackageVersionRange(this Subplatform subplatform, BuildVersionSuffix suffix)
    {
      var version = NuGet.Versioning.NuGetVersion.Parse(GlobalDefines.Version4 + (string.IsNullOrEmpty(suffix.Suffix) ? "" : "-" + suffix.Suffix));
      return new NuGet.Versioning.VersionRange(version, true, version, true);
    }
  }
}
