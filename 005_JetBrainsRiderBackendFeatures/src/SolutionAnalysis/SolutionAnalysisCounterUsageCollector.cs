/*
 * Records solution-wide analysis usage events in a feature-usage event log group: the first
 * analysis starting and finishing, and analysis being paused or enabled. Each public Log method
 * queues a solution-load task of kind AfterSolutionLoad that writes the event, rather than logging
 * directly. One stopwatch links LogSweaStart and LogSweaReady. If start is not called first, the
 * stopwatch was never started and the finish event reports zero total time. The field objects
 * built in the constructor are registered with the events and later reused to attach values.
 */
using System.Diagnostics;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rider.Model;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]
  public class SolutionAnalysisCounterUsageCollector : CounterUsagesCollector
  {
    private readonly EventLogGroup myGroup;
    private readonly VarargEventId myFirstFinish;
    private readonly EventId myFirstStart;
    private readonly EventId1<bool> myPauseToggled;
    private readonly EventId1<bool> myEnableToggled;
    private readonly IntEventField myFilesWithErrorsCountEventField;
    private readonly StringListEventField myExtensionsWithErrorsEventField;
    private readonly LongEventField myTotalSuspendTimeMsField;
    private readonly LongEventField myTotalTimeMsField;
    private readonly BooleanEventField myHasErrorsEventField;
    private readonly BooleanEventField myColdStartField;
    private readonly Stopwatch myStopwatch;

    public SolutionAnalysisCounterUsageCollector(FeatureUsageLogger featureUsageLogger)
    {
      // Group id "dotnet.swea" at version 2. Every event registered below belongs to this group.
      myGroup = new EventLogGroup("dotnet.swea", "SWEA", 2, featureUsageLogger);
      
      myTotalSuspendTimeMsField = EventFields.Long("totalSuspendTimeMs", "Total suspend time in ms during first analysis");
      myTotalTimeMsField = EventFields.Long("totalTime", "Total time in ms during first analysis");
      myColdStartField = EventFields.Boolean("isColdStart", "Cold Start");
      myHasErrorsEventField = EventFields.Boolean("hasErrors", "Has errors");
      myFilesWithErrorsCountEventField = EventFields.Int("filesWithErrorsCount", "Files with errors");
      // Extension values are checked against the named custom validation rule, not a fixed list of
      // allowed strings.
      myExtensionsWithErrorsEventField = EventFields.StringListValidatedByCustomRule("extensionsWithErrors", "File types with errors", "dotnet_file_extension");
      
      // A vararg event accepts its fields as a list of field-value pairs at log time. LogSweaReady
      // supplies all six.
      myFirstFinish = myGroup.RegisterVarargEvent("firstFinished", "First finished", myTotalSuspendTimeMsField, myTotalTimeMsField, myColdStartField, myHasErrorsEventField, myFilesWithErrorsCountEventField, myExtensionsWithErrorsEventField);
      myFirstStart = myGroup.RegisterEvent("firstStarted", "First started");
      
      // The boolean field is created inline because its value is passed positionally to Log and
      // never referenced again.
      myPauseToggled = myGroup.RegisterEvent("pauseToggled", "Pause Toggled", EventFields.Boolean("isPaused", "Is paused"));
      myEnableToggled = myGroup.RegisterEvent("enableToggled", "Enable Toggled", EventFields.Boolean("isEnabled", "Is enabled"));
      
      myStopwatch = new Stopwatch();
    }

    /// <summary>
    /// Task identifiers for the queued logging tasks, one per event kind.
    /// </summary>
    protected static readonly SolutionLoadTaskIdentifier LogSweaEnabledTask = new SolutionLoadTaskIdentifier(nameof(LogSweaEnabledTask));
    protected static readonly SolutionLoadTaskIdentifier LogSweaPausedTask = new SolutionLoadTaskIdentifier(nameof(LogSweaPausedTask));
    protected static readonly SolutionLoadTaskIdentifier LogSweaReadyTask = new SolutionLoadTaskIdentifier(nameof(LogSweaReadyTask));
    protected static readonly SolutionLoadTaskIdentifier LogSweaStartTask = new SolutionLoadTaskIdentifier(nameof(LogSweaStartTask));

    public override EventLogGroup GetGroup()
    {
      return myGroup;
    }

    public void LogSweaStart(ISolution solution)
    {
      // Timing begins at this call, not when the queued task runs. The stopwatch is never stopped
      // or reset, so a later start call leaves it running from the first one.
      myStopwatch.Start();
      solution.GetComponent<ISolutionLoadTasksScheduler>()
        .EnqueueTask(
          new SolutionLoadTask(
            GetType(),
            SolutionLoadTaskKinds.AfterSolutionLoad,
            LogSweaStartTask,
            false,
            () => myFirstStart.Log(solution),
            "LogSweaStartTask"));
    }

    public void LogSweaReady(ISolution solution, bool isColdStart, SolutionAnalysisFusData data)
    {
      // Elapsed time is read now, outside the lambda, so waiting in the task queue does not
      // inflate it. For example, start at 0 ms and ready at 5000 ms logs 5000 even if the task
      // runs later.
      var totalTime = myStopwatch.ElapsedMilliseconds;
      solution.GetComponent<ISolutionLoadTasksScheduler>()
        .EnqueueTask(
          new SolutionLoadTask(
            GetType(),
            SolutionLoadTaskKinds.AfterSolutionLoad,
            LogSweaReadyTask,
            false,
            () =>
            {
              // Values on data are read when the task runs, not when LogSweaReady is called.
              // Extensions are sorted so the same set always logs in the same order.
              myFirstFinish.Log(
                solution,
                myTotalSuspendTimeMsField.With(data.PauseTime),
                myTotalTimeMsField.With(totalTime),
                myColdStartField.With(isColdStart),
                myHasErrorsEventField.With(data.HasErrors),
                myFilesWithErrorsCountEventField.With(data.FilesWithErrorsCount),
                myExtensionsWithErrorsEventField.With(data.ExtensionsWithErrors.OrderBy(t => t).ToList())
              );
            },
            "LogSweaReadyTask"));
    }

    /// <summary>
    /// Logs the enabled state as given. The value is captured now and logged once the queued task
    /// runs.
    /// </summary>
    public void LogSweaEnabled(ISolution solution, bool isEnabled)
    {
      solution.GetComponent<ISolutionLoadTasksScheduler>()
        .EnqueueTask(
          new SolutionLoadTask(
            GetType(),
            SolutionLoadTaskKinds.AfterSolutionLoad,
            LogSweaEnabledTask,
            false,
            () => myEnableToggled.Log(solution, isEnabled),
            "LogSweaEnabledTask"));
    }

    /// <summary>
    /// Logs the paused state as given, through the same deferred task pattern as the enable event.
    /// </summary>
    public void LogSweaPaused(ISolution solution, bool isPaused)
    {
      solution.GetComponent<ISolutionLoadTasksScheduler>()
        .EnqueueTask(
          new SolutionLoadTask(
            GetType(),
            SolutionLoadTaskKinds.AfterSolutionLoad,
            LogSweaPausedTask,
            false,
            () => myPauseToggled.Log(solution, isPaused),
            "LogSweaPausedTask"));
    }
  }
}
