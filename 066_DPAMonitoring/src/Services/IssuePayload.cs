/*
 * Wraps an issue's data and metric data in data controllers, keeps the first data value and an LLM
 * task, and holds a settable context object.
 */
using DPA.Monitoring.AI;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;

namespace DPA.Monitoring.Services
{
  public class IssuePayload
  {
    /// <summary>
    /// Shared instance whose data, metric data and task are all null; Issue uses it in place of a
    /// null payload.
    /// </summary>
    public static IssuePayload EmptyPayload = new(null, null, null);

    private object? _initialValue;

    private ITaskForLLM? _taskForLlm;

    public IssuePayload(object data, [CanBeNull] object metricData, ITaskForLLM taskForLlm)
    {
      _initialValue = data;
      _taskForLlm = taskForLlm;
      Data = DataProviders.Create<object>(_initialValue);
      MetricData = DataProviders.Create<object>(metricData);
    }

    public object? InitialValue => _initialValue;

    public IDataController<object> Data { get; }

    public IDataController<object> MetricData { get; }

    public object? Context { get; set; }

    public ITaskForLLM TaskForLLM => _taskForLlm!;
  }
}
