/*
 * Overrides completion settings so lookup lists are always sorted by relevance and IntelliSense is
 * always enabled. Each override ignores the settings store passed to it.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings;

namespace JetBrains.Rider.Backend.Features.OverridenFeatureSettings
{
  [ShellComponent]
  public class RiderCodeCompletionSettingsService : CodeCompletionSettingsService
  {
    public override LookupListSorting GetLookupListSorting(IContextBoundSettingsStore settingsStore)
    {
      return LookupListSorting.ByRelevance;
    }

    public override IntellisenseEnabledType GetIntellisenseEnabledType(IContextBoundSettingsStore settingsStore)
    {
      return IntellisenseEnabledType.Enabled;
    }
    
    public override IProperty<IntellisenseEnabledType> 
      GetIntellisenseEnabledTypeLive(Lifetime lifetime, IContextBoundSettingsStoreLive settingsStore)
    {
      // Returns the same per-instance property whatever lifetime is passed, so subscribers always
      // see Enabled.
      return myIntellisenseAlwaysEnabled;
    }

    /// <summary>
    /// Nothing in this class writes to the property, so it stays at Enabled.
    /// </summary>
    private readonly Property<IntellisenseEnabledType> myIntellisenseAlwaysEnabled =
      new Property<IntellisenseEnabledType>("myIntellisenseAlwaysEnabled", IntellisenseEnabledType.Enabled);
  }
}
