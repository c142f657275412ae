// Stand-in for the vendor platform's IRiderBackendActionTimestampDataRuleProvider (the later version's
// name of PatchSynchronizationEngine's RiderBackendActionTimestampDataRuleProvider): gives the data
// rules of the state of the IDE that an action of the backend runs on.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.Actions.AsyncActions.DataRules.Providers
{
  public interface IRiderBackendActionTimestampDataRuleProvider
  {
    IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel);
  }
}
