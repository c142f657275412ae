// Stand-in for NuGet's PowerShellUpdatePackage: a newer version of a package a project has.
using System.Collections.Generic;
using NuGet.Versioning;

namespace NuGet.PackageManagement.PowerShellCmdlets
{
  public class PowerShellUpdatePackage : PowerShellRemotePackage
  {
    public PowerShellUpdatePackage(IEnumerable<NuGetVersion> versions, string id, bool allVersions, string licenseUrl, string description, string projectName)
      : base(versions, id, allVersions, licenseUrl, description)
    {
      ProjectName = projectName;
    }

    public string ProjectName { get; }
  }
}
