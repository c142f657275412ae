/*
 * Declares a settings key under the environment settings that holds a single Enabled flag for the
 * inline prompt, defaulting to true.
 */
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.AI.Daemon.Settings;

[SettingsKey(typeof(EnvironmentSettings), typeof(Strings), "InlinePromptSettings_Text")]
public class RiderInlinePromptSettings
{
  [SettingsEntry(true, typeof(Strings), "InlinePromptIsEnabled_Text")]
  public bool Enabled;
}
