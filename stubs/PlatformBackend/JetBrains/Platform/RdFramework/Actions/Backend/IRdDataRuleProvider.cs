// Stand-in for the vendor platform's IRdDataRuleProvider: gives the data rules of a value of the IDE's data context, for the actions that the IDE runs in the backend.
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
