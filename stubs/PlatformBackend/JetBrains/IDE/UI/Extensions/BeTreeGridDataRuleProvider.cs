// Stand-in for the vendor platform's BeTreeGridDataRuleProvider: the data rules that a list of the
// IDE's UI adds to the data context of the actions run on its rows (its context menu).
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;

namespace JetBrains.IDE.UI.Extensions
{
  public abstract class BeTreeGridDataRuleProvider<T>
  {
    protected virtual IEnumerable<IDataRule> GetTreeDataRules() => Enumerable.Empty<IDataRule>();

    /// <summary>The rules of the list's data context for the selected rows.</summary>
    public virtual IEnumerable<IDataRule> GetDataRules(IEnumerable<T> selectedNodes) => GetTreeDataRules();

    /// <summary>The rules of the list's data context.</summary>
    public IEnumerable<IDataRule> GetDataRules() => GetDataRules(Enumerable.Empty<T>());
  }
}
