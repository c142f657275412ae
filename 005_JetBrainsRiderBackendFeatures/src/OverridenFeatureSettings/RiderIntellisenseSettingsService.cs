/*
 * Pins code completion behavior regardless of the bound settings store.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings;

namespace JetBrains.Rider.Backend.Features.OverridenFeatureSettings
{
  [ShellComponent]
  public class RiderIntellisenseSettingsService : IntellisenseSettingsService
  {
    /// <summary>
    /// Ignores boundStore, so lookup lists always sort by relevance and completion is always
    /// reported as enabled, whatever users have configured.
    /// </summary>
    public override LookupListSorting GetLookupListSorting(IContextBoundSettingsStore boundStore)
    {
      return LookupListSorting.ByRelevance;
    }

    public override IntellisenseEnabledType GetIntellisenseEnabledType(IContextBoundSettingsStore boundStore)
    {
      return IntellisenseEnabledType.Enabled;
    }
  }
}
