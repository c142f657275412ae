/*
 * Reports profiler session milestones as usage statistics events. The constructor creates one
 * event group and registers six events in it, each carrying the same continuous testing flag
 * field, and each Report method logs one of those events. Callers pass the flag and, when they
 * have it, the solution. GetGroup hands out the group that holds all six events.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.UsageStatistics.FUS.Utils;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  [CounterUsagesCollector(InstantiationEx.LegacySolutionComponent)]
  internal class ProfilingSessionCollector : CounterUsagesCollector
  {
    /// <summary>
    /// Created first in the constructor, because every event below is registered through it.
    /// </summary>
    [NotNull]
    private readonly EventLogGroup myEventLogGroup;
    
    /// <summary>
    /// Each event field is registered once in the constructor and only logged afterwards, and the
    /// bool it takes fills the continuous_testing field.
    /// </summary>
    [NotNull]
    private readonly EventId1<bool> myProfilerStartedEvent;

    [NotNull]
    private readonly EventId1<bool> myCoreAlertEvent;

    [NotNull]
    private readonly EventId1<bool> myCoreConnectedEvent;

    [NotNull]
    private readonly EventId1<bool> myCoreLogDoneEvent;

    [NotNull]
    private readonly EventId1<bool> myCoreSnapshotDoneEvent;

    [NotNull]
    private readonly EventId1<bool> myProfilerFinishedEvent;

    public ProfilingSessionCollector([NotNull] FeatureUsageLogger featureUsageLogger)
    {
      myEventLogGroup = new EventLogGroup("dotnet.dotcover.profiler_core", "Signals from profiler core", 1, featureUsageLogger);
      // One field definition is shared by all six events, so each of them records the flag under
      // the same name.
      var continuousTestingEvent = EventFields.Boolean("continuous_testing", "Profiling was started by continuous testing session");

      myProfilerStartedEvent = myEventLogGroup.RegisterEvent(
        "profiler_started",
        "Profiler started",
        continuousTestingEvent);      

      myCoreAlertEvent = myEventLogGroup.RegisterEvent(
        "core_alert_recived",
        "OnCoreAlert signal from profiling core",
        continuousTestingEvent);

      myCoreConnectedEvent = myEventLogGroup.RegisterEvent(
        "core_connected",
        "OnCoreConnected signal from profiling core",
        continuousTestingEvent);

      myCoreLogDoneEvent = myEventLogGroup.RegisterEvent(
        "core_log_done",
        "ProfilerLogDone signal from profiling core",
        continuousTestingEvent);

      myCoreSnapshotDoneEvent = myEventLogGroup.RegisterEvent(
        "core_snapshot_done",
        "ProfilerSnapshotDone signal from profiling core",
        continuousTestingEvent);

      myProfilerFinishedEvent = myEventLogGroup.RegisterEvent(
        "profiler_finished",
        "OnProfilingFinished signal from profiling core",
        continuousTestingEvent);
    }

    /// <summary>
    /// Without a solution the event is logged through the overload that takes only the flag; with
    /// one, the solution is passed along as well. The other Report methods follow the same split.
    /// </summary>
    public void ReportProfilerStarted(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myProfilerStartedEvent.Log(isCTSession);
      else
        myProfilerStartedEvent.Log(solution, isCTSession);
    }


    public void ReportCoreAlerted(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myCoreAlertEvent.Log(isCTSession);
      else
        myCoreAlertEvent.Log(solution, isCTSession);
    }

    public void ReportCoreConnected(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myCoreConnectedEvent.Log(isCTSession);
      else
        myCoreConnectedEvent.Log(solution, isCTSession);
    }

    public void ReportCoreLogDone(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myCoreLogDoneEvent.Log(isCTSession);
      else
        myCoreLogDoneEvent.Log(solution, isCTSession);
    }

    public void ReportCoreSnapshotDone(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myCoreSnapshotDoneEvent.Log(isCTSession);
      else
        myCoreSnapshotDoneEvent.Log(solution, isCTSession);
    }

    public void ReportProfilerFinished(bool isCTSession, [CanBeNull] ISolution solution = null)
    {
      if (solution == null)
        myProfilerFinishedEvent.Log(isCTSession);
      else
        myProfilerFinishedEvent.Log(solution, isCTSession);
    }


    /// <summary>
    /// Returns the same group the events were registered in, so the group and its events stay
    /// together.
    /// </summary>
    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }
  }
}
