// Stand-in for the vendor platform's IQuickDockAdditionalDataRulesProvider: more data rules for the data contexts of documentation requests.
using System.Collections.Generic;
using JetBrains.Application.DataContext;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc.DataRules
{
  public interface IQuickDockAdditionalDataRulesProvider
  {
    IEnumerable<IDataRule> GetDataRules();
  }
}
