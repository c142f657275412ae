// Stand-in for the vendor platform's FeatureUsageData: the data of one feature-usage event, for the
// recorder that logs it.
using System.Collections.Generic;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public class FeatureUsageData
  {
    public FeatureUsageData(string recorderId) { RecorderId = recorderId; }

    public string RecorderId { get; }

    public IDictionary<string, object> Data { get; } = new Dictionary<string, object>();

    public FeatureUsageData SetDataValue(string key, string value)
    {
      Data[key] = value;
      return this;
    }
  }
}
