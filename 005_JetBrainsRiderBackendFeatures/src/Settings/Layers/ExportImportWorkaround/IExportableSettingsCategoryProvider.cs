/*
 * Try-pattern lookups from a settings key to a category, and from a category to the names of
 * related configs.
 */
using JetBrains.Application.Settings;

namespace JetBrains.Rider.Backend.Features.Settings.Layers.ExportImportWorkaround;

public interface IExportableSettingsCategoryProvider
{
  bool TryGetCategoryBy(SettingsKey settingsKey, out string category);
  bool TryGetRelatedIdeaConfigsBy(string category, out string[] configs);
}
