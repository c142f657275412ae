/*
 * Gives get and set access to the recent-configurations string kept under HistorySettingsKey. The
 * only state it holds is the injected settings store. Each call binds that store to the
 * application-wide context afresh before it reads or writes the entry.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.dotCover.Core.Util;
using JetBrains.dotCover.Model.Interface.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  /// <summary>
  /// Built on demand by the shell component container and marked as usable from any thread.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  internal class HistorySettings : IHistorySettings
  {
    private readonly ISettingsStore mySettingsStore;

    public HistorySettings(ISettingsStore settingsStore)
    {
      mySettingsStore = settingsStore.AssertNotNull("settingsStore");
    }

    #region IReadOnlyHistorySettings implementation

    public string GetRecentConfigurationsString()
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      var result = settingsWithTransient.GetValue((HistorySettingsKey key) => key.RecentConfigurationsString);
      return result;
    }

    #endregion

    #region IHistorySettings implementation

    public void SetRecentConfigurationsString(string value)
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      settingsWithTransient.SetValue((HistorySettingsKey key) => key.RecentConfigurationsString, value);
    }

    #endregion
  }
}
