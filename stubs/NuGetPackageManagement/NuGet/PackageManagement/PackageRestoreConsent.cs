// Stand-in for NuGet.PackageManagement's PackageRestoreConsent: whether NuGet's settings (or the
// EnableNuGetPackageRestore environment variable) let packages be restored, and automatically.
using System;
using NuGet.Configuration;

namespace NuGet.PackageManagement
{
  public class PackageRestoreConsent
  {
    private readonly ISettings mySettings;

    public PackageRestoreConsent(ISettings settings) { mySettings = settings; }

    /// <summary>
    /// Only "true", in any case, counts here and in IsGranted; NuGet's own class also accepts "1"
    /// and trims surrounding whitespace.
    /// </summary>
    private bool IsTrue(string key) =>
      string.Equals(SettingsUtility.GetValueForAddItem(mySettings, "packageRestore", key), "true", StringComparison.OrdinalIgnoreCase);

    private bool Unset(string key) => SettingsUtility.GetValueForAddItem(mySettings, "packageRestore", key) == null;

    public bool IsGrantedInSettings => IsTrue("enabled") || Unset("enabled");

    public bool IsGranted =>
      string.Equals(Environment.GetEnvironmentVariable("EnableNuGetPackageRestore"), "true", StringComparison.OrdinalIgnoreCase) || IsGrantedInSettings;

    public bool IsAutomatic => IsTrue("automatic") || Unset("automatic");
  }
}
