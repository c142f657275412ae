// Stand-in for the vendor platform's RiderBackendActionTimestampDataRuleProvider: gives the data rules of the state of the IDE that an action of the backend runs on.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine.Actions.DataRules.Providers
{
  public interface RiderBackendActionTimestampDataRuleProvider
  {
    IEnumerable<IDataRule> GetDataRules(ActionTimestampModel timestampModel);
  }
}
