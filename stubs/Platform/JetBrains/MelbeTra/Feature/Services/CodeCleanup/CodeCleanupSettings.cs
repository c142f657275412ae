// Stand-in for the vendor platform's CodeCleanupSettings: the settings of the code cleanup.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Code cleanup")]
  public class CodeCleanupSettings
  {
    [SettingsEntry(false, "Whether the context actions group the code cleanup's items the new way")]
    public bool UseNewAltEnterGrouping;

    [SettingsEntry("", "The id of the profile used last")]
    public string RecentlyUsedProfile;

    [SettingsEntry("", "The id of the profile of the silent cleanup")]
    public string SilentCleanupProfile;
  }
}
