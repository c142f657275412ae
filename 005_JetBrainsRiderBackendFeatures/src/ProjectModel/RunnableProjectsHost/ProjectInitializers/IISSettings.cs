/*
 * Declares an IIS settings key under build settings that holds a single switch for skipping
 * applicationhost.config generation.
 */
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers
{
  [SettingsKey(typeof(BuildSettings), typeof(Strings), nameof(Strings.IISSettingsSettingDescription))]
  public class IISSettings
  {
    /// <summary>
    /// Defaults to false, so generation runs unless the switch is set.
    /// </summary>
    [SettingsEntry(false, typeof(Strings), nameof(Strings.SkipGenerationApplicationhostConfigFileBasedOnProjectPropertiesSettingDescription))]
    public bool SkipGenerateApplicationHostConfig;
  }
}
