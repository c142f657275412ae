// Stand-in for the vendor platform's IRdDataRuleProvider: the data rules that a piece of an action's data
// from the IDE gives.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Rider.Model;

namespace JetBrains.Platform.RdFramework.Actions.Backend
{
  public interface IRdDataRuleProvider
  {
    IEnumerable<IDataRule> GetDataRules(RdDataConstant constant);
  }
}
