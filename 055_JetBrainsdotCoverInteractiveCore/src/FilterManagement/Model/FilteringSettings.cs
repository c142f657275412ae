using System.Reflection;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Interactive.Core.FilterManagement.Model
{
  /// <summary>
  /// The coverage and attribute filters: each entry holds its filters one per line, their fields
  /// separated by tabs.
  /// </summary>
  [SettingsKey(typeof(Missing), "Coverage filtering settings")]
  public class FilteringSettings
  {
    [SettingsEntry("", "Coverage filters of what is covered")]
    public readonly string IncludeFilters;

    [SettingsEntry("", "Coverage filters of what is not covered")]
    public readonly string ExcludeFilters;

    [SettingsEntry("", "Attributes whose code is not covered")]
    public readonly string AttributeFilters;
  }
}
