// Stand-in for the vendor platform's HighlightingSettingsManager: the configurable highlightings
// (inspections) that the daemon knows and the severity that each is configured with. The
// inspections are those that the components register (no part of this program registers one).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [ShellComponent]
  public class HighlightingSettingsManager : IHighlightingSettingsManager
  {
    public HighlightingSettingsManager(IEnumerable<ConfigurableSeverityItem> items)
    {
      SeverityConfigurations = items.ToList();
    }

    public IReadOnlyList<ConfigurableSeverityItem> SeverityConfigurations { get; }

    public ConfigurableSeverityItem TryGetSeverityItem(string id) => SeverityConfigurations.FirstOrDefault(item => item.Id == id);

    /// <summary>The languages that have an implementation of the inspection (the code model's stand-in analyses none).</summary>
    public IEnumerable<PsiLanguageType> GetInspectionImplementations(string id) => Enumerable.Empty<PsiLanguageType>();

    public string GetGroupTitleByGroupId(string groupId) => groupId;

    /// <summary>The groups of the inspections, one for each group id that an inspection names.</summary>
    public IEnumerable<ConfigurableGroupDescriptor> ConfigurableGroups =>
      SeverityConfigurations.Select(item => item.GroupId).Distinct().Select(id => new ConfigurableGroupDescriptor(id, GetGroupTitleByGroupId(id))).ToList();

    /// <summary>The severity of the inspection that the settings set, else its default.</summary>
    public Severity GetConfigurableSeverity(string id, IPsiSourceFile sourceFile, IContextBoundSettingsStore settingsStore)
    {
      var item = TryGetSeverityItem(id);
      var configured = settingsStore.GetIndexedValue(HighlightingSettingsAccessor.InspectionSeverities, id);
      return configured != default ? configured : item?.DefaultSeverity ?? default;
    }
  }
}
