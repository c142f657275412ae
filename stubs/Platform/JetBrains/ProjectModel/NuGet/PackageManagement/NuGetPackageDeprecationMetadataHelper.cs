// Stand-in for the vendor platform's helpers of the deprecation of a package found by a search.
using System.Collections.Generic;
using System.Linq;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public static class NuGetPackageDeprecationMetadataHelper
  {
    /// <summary>The package's deprecation as its source tells it, null for a package that is not deprecated.</summary>
    public static PackageDeprecationMetadata GetPackageDeprecationMetadata(IPackageSearchMetadata metadata) =>
      metadata.GetDeprecationMetadataAsync().GetAwaiter().GetResult();

    /// <summary>The reasons of a deprecation in words, one after the other.</summary>
    public static string ExplainPackageDeprecationReasons(List<string> reasons) =>
      string.Join(", ", reasons.Select(reason => reason switch
      {
        "Legacy" => "The package is legacy and is no longer maintained",
        "CriticalBugs" => "The package has critical bugs that make it unsuitable for usage",
        _ => "The package is deprecated"
      }));
  }
}
