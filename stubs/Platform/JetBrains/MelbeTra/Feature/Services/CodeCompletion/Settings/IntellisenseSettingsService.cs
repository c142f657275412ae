// Stand-in for the vendor platform's IntellisenseSettingsService: how the completion of the
// editor's other languages sorts its lists and whether it runs; the product's service overrides these.
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings
{
  [ShellComponent]
  public class IntellisenseSettingsService
  {
    public virtual LookupListSorting GetLookupListSorting(IContextBoundSettingsStore boundStore) => LookupListSorting.ByRelevance;

    public virtual IntellisenseEnabledType GetIntellisenseEnabledType(IContextBoundSettingsStore boundStore) => IntellisenseEnabledType.Enabled;
  }
}
