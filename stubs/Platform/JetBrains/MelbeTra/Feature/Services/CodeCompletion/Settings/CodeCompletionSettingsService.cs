// Stand-in for the vendor platform's CodeCompletionSettingsService: how the code completion sorts
// its lists and whether it runs; the product's service overrides these.
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings
{
  [ShellComponent]
  public class CodeCompletionSettingsService
  {
    public virtual LookupListSorting GetLookupListSorting(IContextBoundSettingsStore settingsStore) => LookupListSorting.ByRelevance;

    public virtual IntellisenseEnabledType GetIntellisenseEnabledType(IContextBoundSettingsStore settingsStore) => IntellisenseEnabledType.Enabled;

    public virtual IProperty<IntellisenseEnabledType> GetIntellisenseEnabledTypeLive(Lifetime lifetime, IContextBoundSettingsStoreLive settingsStore) =>
      new Property<IntellisenseEnabledType>("IntellisenseEnabledType", GetIntellisenseEnabledType(settingsStore));
  }
}
