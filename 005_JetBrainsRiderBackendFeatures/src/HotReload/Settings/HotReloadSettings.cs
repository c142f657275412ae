/*
 * Declares the persisted hot reload options as four boolean entries, grouped under the code
 * inspection settings, that each default to true when nothing is stored.
 */
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Resources.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.HotReload.Settings
{
  [SettingsKey(typeof(CodeInspectionSettings), typeof(Strings), "HotReloadSettingDescription")]
  public class HotReloadSettings
  {
    [SettingsEntry(true, typeof(Strings), "EnableHotReloadWhenDebuggingSettingDescription")]
    public bool DebugHotReloadEnabled;
    
    [SettingsEntry(true, typeof(Strings), "EnableHotReloadWhenRunningWithoutDebuggingNETAndLaterSettingDescription")]
    public bool RuntimeHotReloadEnabled;
    
    /// <summary>
    /// Each field's name is its stored key, and its attribute gives the default and the resource
    /// key of its description text.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), "AutomaticallyApplyChangesOnStepAndResumeSettingDescription")]
    public bool ApplyChangesOnDebugAction;

    [SettingsEntry(true, typeof(Strings), "EnableXAMLHotReloadForXamarinFormsSettingDescription")]
    public bool XamarinFormsHotReloadEnabled;
  }
}
