// Stand-in for the vendor platform's WellKnownRootKeys: the root keys that settings key classes
// hang under.
namespace JetBrains.Application.Settings
{
  public static class WellKnownRootKeys
  {
    [SettingsKey(typeof(object), "Environment settings")]
    public class EnvironmentSettings
    {
    }

    [SettingsKey(typeof(object), "Housekeeping settings")]
    public class HousekeepingSettings
    {
    }
  }
}
