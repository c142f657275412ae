// Stand-in for the vendor platform's licence labels of a package found by a search: each licence of
// its licence expression, linked to NuGet's licence page, else its licence URL.
using System.Collections.Generic;
using System.Linq;
using NuGet.Packaging;
using NuGet.Packaging.Licenses;
using NuGet.Protocol.Core.Types;

namespace JetBrains.ProjectModel.NuGet.Licenses
{
  public static class NuGetLicenseLabelsEx
  {
    public static IEnumerable<NuGetLicenseLabel> GenerateLicenseLinks(this IPackageSearchMetadata metadata)
    {
      var license = metadata.LicenseMetadata;
      if (license?.Type == LicenseType.Expression && license.LicenseExpression != null)
      {
        var identifiers = new List<string>();
        license.LicenseExpression.OnEachLeafNode(l => identifiers.Add(l.Identifier), e => identifiers.Add(e.Identifier));
        return identifiers.Distinct().Select(id => new NuGetLicenseLabel(id, "https://licenses.nuget.org/" + id)).ToList();
      }
      return metadata.LicenseUrl == null ? new List<NuGetLicenseLabel>() : new List<NuGetLicenseLabel> { new NuGetLicenseLabel(metadata.LicenseUrl.ToString(), metadata.LicenseUrl.ToString()) };
    }
  }
}
