using JetBrains.Application;
using JetBrains.Application.Settings;

namespace JetBrains.Rider.Backend.Features.Settings.Layers.ExportImportWorkaround;

/// <summary>
/// Offers each settings key as an export category of its own, under the key's name. No IDE config
/// goes with such a category.
/// </summary>
[ShellComponent]
public class SettingsKeyCategoryProvider : IExportableSettingsCategoryProvider
{
  public bool TryGetCategoryBy(SettingsKey settingsKey, out string category)
  {
    category = settingsKey.Name;
    return true;
  }

  public bool TryGetRelatedIdeaConfigsBy(string category, out string[] configs)
  {
    configs = null;
    return false;
  }
}
