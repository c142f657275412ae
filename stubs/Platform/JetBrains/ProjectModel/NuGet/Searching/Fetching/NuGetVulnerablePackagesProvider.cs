// Stand-in for the vendor platform's NuGetVulnerablePackagesProvider: the vulnerabilities that the
// package checker knows of a package's version.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.NuGet.Searching.Fetching
{
  public abstract class NuGetVulnerablePackagesProvider
  {
    public abstract IEnumerable<VulnerabilityInfo> GetVulnerabilityInfo(string id, string version);
  }
}
