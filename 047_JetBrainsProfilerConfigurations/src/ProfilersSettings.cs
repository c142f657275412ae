/*
 * Declares the settings key hierarchy. ProfilersSettings sits under Missing, CommonSettings under
 * ProfilersSettings, and ConfigurationsStore under CommonSettings.
 */
using System.Reflection;
using JetBrains.Application.Settings;
using JetBrains.Profiler.Configurations.Resources;

namespace JetBrains.Profiler.Configurations
{
  [SettingsKey(typeof(Missing), typeof(Strings), "ProfilersSettingDescription")]
  public class ProfilersSettings
  {
    
  }

  [SettingsKey(typeof(ProfilersSettings), typeof(Strings), "CommonSettingDescription")]
  public class CommonSettings
  {
    
  }
}
