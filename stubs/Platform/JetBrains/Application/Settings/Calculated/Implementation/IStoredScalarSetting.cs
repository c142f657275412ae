// Stand-in for the vendor platform's IStoredScalarSetting: a setting of one value that a settings
// entry stores, in its key.
using JetBrains.Application.Settings.Calculated.Interface;

namespace JetBrains.Application.Settings.Calculated.Implementation
{
  public interface IStoredScalarSetting : IScalarSetting
  {
    SettingsScalarEntry SettingIndex { get; }
    SettingsKey Parent { get; }
  }
}
