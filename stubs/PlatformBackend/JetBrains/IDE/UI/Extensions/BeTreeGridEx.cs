// Stand-in for the vendor platform's helpers of the lists of the IDE's UI (BeTreeGrid): a list of
// single selection, its data rules and its toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static class BeTreeGridEx
  {
    /// <summary>The list's data context holds the provider's rules while the lifetime lasts.</summary>
    public static BeTreeGrid RegisterDataRulesProvider<T>(this BeTreeGrid grid, Lifetime lifetime,
      BeControlsDataRuleProvider dataRuleProvider, BeTreeGridDataRuleProvider<T> provider)
    {
      dataRuleProvider.Register(lifetime, grid, provider.GetDataRules);
      return grid;
    }
  }
}
