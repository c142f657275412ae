// Stand-in for the vendor platform's BeControlsDataRuleProvider: the data rules of the IDE's UI
// controls, by control, that the actions run on a control (its context menu) find in their data
// context.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  [ShellComponent]
  public class BeControlsDataRuleProvider
  {
    private readonly Dictionary<BeControl, Func<IEnumerable<IDataRule>>> myRules = new Dictionary<BeControl, Func<IEnumerable<IDataRule>>>();

    /// <summary>The control's rules are those that the function gives, while the lifetime lasts.</summary>
    public void Register(Lifetime lifetime, BeControl control, Func<IEnumerable<IDataRule>> rules)
    {
      lock (myRules) myRules[control] = rules;
      lifetime.OnTermination(() =>
      {
        lock (myRules) myRules.Remove(control);
      });
    }

    /// <summary>The rules of the control's data context (none for a control that registered none).</summary>
    public IReadOnlyList<IDataRule> GetDataRules(BeControl control)
    {
      Func<IEnumerable<IDataRule>> rules;
      lock (myRules)
        if (!myRules.TryGetValue(control, out rules)) return Array.Empty<IDataRule>();
      return rules().ToList();
    }
  }
}
