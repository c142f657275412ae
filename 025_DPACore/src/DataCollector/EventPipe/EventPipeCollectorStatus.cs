/*
 * Supplies the EventPipe collector status: it builds one EventPipeCollectorController at
 * construction and exposes it as a data provider. The host-running flag is created as true and
 * nothing shown changes it. The host-management methods are empty.
 */
using System;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

// MelbeTra disable once CheckNamespace
namespace DPA.Core.DataCollector.EventPipe
{
  [UsedImplicitly]
  public class EventPipeCollectorStatus : ICollectorStatus
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<EventPipeCollectorStatus>();
    /// <summary>
    /// Starts true and is never updated here, because there is no separate host to track.
    /// </summary>
    private readonly IDataController<bool> myHostIsRunning = DataProviders.Create(true);
    private readonly IDataController<ICollectorController> myCollectorController;

    public IDataProvider<bool> EtwHostIsRunning => myHostIsRunning;

    public IDataProvider<ICollectorController> CollectorController => myCollectorController;

    public EventPipeCollectorStatus(Lifetime lifetime, [NotNull] JetBrains.Application.Threading.IShellLocks shellLocks, 
      [NotNull] ILogsCollector logsCollector)
    {
      if (logsCollector == null) throw new ArgumentNullException(nameof(logsCollector));

      ourLogger.Verbose("Creating eventpipe collector controller");
      // The controller shares the status object's lifetime, and the log directory comes from
      // LoggerEx.
      myCollectorController = DataProviders.Create<ICollectorController>(
        new EventPipeCollectorController(lifetime, DPA.Core.Util.LoggerEx.GetLogDirectory(), logsCollector));
      ourLogger.Verbose("Collector eventpipe controller created");
    }

    /// <summary>
    /// No host needs launching in this mode.
    /// </summary>
    public void RunEtwHost()
    {
    }

    public void UpdateIsRunning()
    {
    }

    public void ScheduleStatusUpdates()
    {
    }
  }
}
