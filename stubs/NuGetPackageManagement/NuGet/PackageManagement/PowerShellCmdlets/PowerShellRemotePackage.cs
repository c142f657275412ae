// Stand-in for NuGet's PowerShellRemotePackage: a package found on a package source.
using System.Collections.Generic;
using NuGet.Versioning;

namespace NuGet.PackageManagement.PowerShellCmdlets
{
  public class PowerShellRemotePackage : PowerShellPackage
  {
    public PowerShellRemotePackage(IEnumerable<NuGetVersion> versions, string id, bool allVersions, string licenseUrl, string description)
      : base(versions, id, allVersions, licenseUrl)
    {
      Description = description;
    }

    public string Description { get; }
  }
}
