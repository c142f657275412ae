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
  }
}
