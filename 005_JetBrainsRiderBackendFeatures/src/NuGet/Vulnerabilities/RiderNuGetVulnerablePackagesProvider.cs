/*
 * Answers vulnerability lookups for one package version from the tracker's current list of
 * vulnerable packages. Each matching report is translated into NuGet's VulnerabilityInfo, with its
 * CVSS score turned into a NuGet severity.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent]
  public class RiderNuGetVulnerablePackagesProvider : NuGetVulnerablePackagesProvider
  {
    private readonly IVulnerablePackagesTracker myVulnerablePackagesTracker;

    public RiderNuGetVulnerablePackagesProvider(IVulnerablePackagesTracker vulnerablePackagesTracker)
    {
      myVulnerablePackagesTracker = vulnerablePackagesTracker;
    }

    public override IEnumerable<VulnerabilityInfo> GetVulnerabilityInfo(string id, string version)
    {
      // Both id and version must equal the arguments, and a package with several reports
      // contributes one entry per report. When nothing matches, the result is an empty list, and
      // ToList fixes the result at call time.
      return myVulnerablePackagesTracker.VulnerablePackages
        .Where(x => x.package.Id.ID.Equals(id) && x.package.Version.Equals(version))
        .SelectMany(x => x.vulnerabilities.Select(r =>
        {
          // Reference and CVE pass through unchanged, and only the score is converted.
          return new VulnerabilityInfo(r.Reference,
            NuGetExtensions.CvssScoreToNuGetSeverity(r.CvssScore), r.Cve
          );
        })).ToList();
    }
  }
}
