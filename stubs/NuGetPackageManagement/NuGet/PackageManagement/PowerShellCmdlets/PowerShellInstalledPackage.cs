// Stand-in for NuGet's PowerShellInstalledPackage: a package installed in a project.
using System.Collections.Generic;
using NuGet.Versioning;

namespace NuGet.PackageManagement.PowerShellCmdlets
{
  public class PowerShellInstalledPackage : PowerShellPackage
  {
    public PowerShellInstalledPackage(IEnumerable<NuGetVersion> versions, string id, bool allVersions, string licenseUrl, string projectName)
      : base(versions, id, allVersions, licenseUrl)
    {
      ProjectName = projectName;
    }

    public string ProjectName { get; }
  }
}
