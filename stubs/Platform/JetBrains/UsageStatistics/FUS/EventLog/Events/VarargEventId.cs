// Stand-in for the vendor platform's feature-usage event with any number of fields, each value
// given with its field.
using System.Linq;

namespace JetBrains.UsageStatistics.FUS.EventLog.Events
{
  public class VarargEventId
  {
    private readonly EventLogGroup myGroup;
    private readonly string myId;

    public VarargEventId(EventLogGroup group, string id)
    {
      myGroup = group;
      myId = id;
    }

    public MetricEvent Metric(params EventPair[] values) => new MetricEvent(myId, values.ToDictionary(v => v.Name, v => v.Value));

    public void Log(params EventPair[] values) => myGroup.Log(myId, values.ToDictionary(v => v.Name, v => v.Value));

    /// <summary>An event of a project-model element (the solution): logged as the others.</summary>
    public void Log(JetBrains.ProjectModel.IProjectModelElement element, params EventPair[] values) => Log(values);
  }
}
