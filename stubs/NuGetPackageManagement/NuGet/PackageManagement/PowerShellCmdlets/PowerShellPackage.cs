// Stand-in for NuGet's PowerShellPackage: a package as the package cmdlets write it to the
// pipeline, with its versions (all of them, or only the one asked for, as AllVersions tells).
using System.Collections.Generic;
using System.Linq;
using NuGet.Versioning;

namespace NuGet.PackageManagement.PowerShellCmdlets
{
  public class PowerShellPackage
  {
    public PowerShellPackage(IEnumerable<NuGetVersion> versions, string id, bool allVersions, string licenseUrl)
    {
      Id = id;
      Versions = versions.ToList();
      AllVersions = allVersions;
      LicenseUrl = licenseUrl;
    }

    public string Id { get; }
    public IReadOnlyList<NuGetVersion> Versions { get; }
    public bool AllVersions { get; }
    public string LicenseUrl { get; }
  }
}
