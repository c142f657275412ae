// Stand-in for the vendor platform's package checker: the severity class of a CVSS score (CVSS v3
// ranges: below 4 low, below 7 moderate, below 9 high, else critical).
namespace JetBrains.MelbeTra.Feature.Services.PackageChecker
{
  public static class PackageCheckerNotificationUtils
  {
    public static VulnerabilitySeverity ToSeverity(double cvssScore) =>
      cvssScore >= 9 ? VulnerabilitySeverity.Critical
      : cvssScore >= 7 ? VulnerabilitySeverity.High
      : cvssScore >= 4 ? VulnerabilitySeverity.Moderate
      : VulnerabilitySeverity.Low;
  }
}
