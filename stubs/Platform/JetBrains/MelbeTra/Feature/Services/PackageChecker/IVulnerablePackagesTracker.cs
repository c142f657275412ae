// Stand-in for the vendor platform's package checker: the packages of the solution that have known
// vulnerabilities, whether the list is up to date, and when it changed.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.PackageChecker
{
  public interface IVulnerablePackagesTracker
  {
    IProperty<bool> InSync { get; }
    VulnerablePackages VulnerablePackages { get; }
    ISimpleSignal Changed { get; }
  }
}
