using DPA.Core.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace DPA.Core.DataCollector.EventPipe
{
  /// <summary>The collector controller of the EventPipe mode: the EventPipe collector, made once, logging where the IDE logs.</summary>
  public class EventPipeCollectorControllerProvider : ICollectorControllerProvider
  {
    public EventPipeCollectorControllerProvider(Lifetime lifetime, ILogsCollector logsCollector)
    {
      CollectorController = new ViewableProperty<IAsyncCollectorController>(
        new AsyncCollectorController(lifetime, new EventPipeCollectorController(lifetime, LoggerEx.GetLogDirectory(), logsCollector)));
    }

    public IReadonlyProperty<IAsyncCollectorController> CollectorController { get; }
  }
}
