/*
 * Records usage-statistics events for solution-wide analysis: a first start, a first finish with
 * timing and error details, and toggles of pause and enable. The constructor builds one event
 * group and registers all four events with their fields before anything is logged, so the group
 * returned by GetGroup already describes every event the methods below write. A single stopwatch
 * links start and finish: LogSweaStart starts it and LogSweaReady reads its elapsed milliseconds,
 * so the reported total time only means something when start was called first. Each Log method
 * queues the actual logging as a solution load task of kind Done rather than logging at once.
 */
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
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
  [CounterUsagesCollector]
  public class SolutionAnalysisCounterUsageCollector : CounterUsagesCollector
  {
    private EventLogGroup myGroup;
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
    /// <summary>
    /// Never stopped or reset here, so it keeps running after the first start; a repeated
    /// LogSweaStart has no effect on a running stopwatch, and each LogSweaReady reports time since
    /// that first start.
    /// </summary>
    private readonly Stopwatch myStopwatch;

    public SolutionAnalysisCounterUsageCollector(FeatureUsageLogger featureUsageLogger)
    {
      myGroup = new EventLogGroup("dotnet.swea", "SWEA", 2, featureUsageLogger);

      myTotalSuspendTimeMsField = EventFields.Long("totalSuspendTimeMs", "Total suspend time in ms during first analysis");
      myTotalTimeMsField = EventFields.Long("totalTime", "Total time in ms during first analysis");
      myColdStartField = EventFields.Boolean("isColdStart", "Cold Start");
      myHasErrorsEventField = EventFields.Boolean("hasErrors", "Has errors");
      myFilesWithErrorsCountEventField = EventFields.Int("filesWithErrorsCount", "Files with errors");
      // Extension values are checked against the custom rule named here rather than accepted as
      // free text.
      myExtensionsWithErrorsEventField = EventFields.StringListValidatedByCustomRule("extensionsWithErrors", "File types with errors",
        "dotnet_file_extension");

      // As a vararg event, it takes its six fields at log time; LogSweaReady supplies all of them.
      myFirstFinish = myGroup.RegisterVarargEvent("firstFinished", "First finished",
        myTotalSuspendTimeMsField, myTotalTimeMsField, myColdStartField, myHasErrorsEventField, myFilesWithErrorsCountEventField,
        myExtensionsWithErrorsEventField);

      myFirstStart = myGroup.RegisterEvent("firstStarted", "First started");
      myPauseToggled = myGroup.RegisterEvent("pauseToggled", "Pause Toggled", EventFields.Boolean("isPaused", "Is paused"));
      myEnableToggled = myGroup.RegisterEvent("enableToggled", "Enable Toggled", EventFields.Boolean("isEnabled", "Is enabled"));

      myStopwatch = new Stopwatch();
    }

    public override EventLogGroup GetGroup()
    {
      return myGroup;
    }

    public void LogSweaStart([NotNull] ISolution solution)
    {
      // Timing starts when this method is called, not when the queued task runs.
      myStopwatch.Start();
      solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(nameof(SolutionAnalysisCounterUsageCollector) + "." + nameof(LogSweaStart), SolutionLoadTaskKinds.Done,
        () => { myFirstStart.Log(solution); }));
    }

    public void LogSweaReady([NotNull] ISolution solution, bool isColdStart, [NotNull] SolutionAnalysisFusData data)
    {
      // Elapsed time is captured now rather than inside the queued task, so any wait for the Done
      // stage is not counted. For example, start at 0 ms and a call at 5000 ms report 5000 even if
      // the task runs later.
      var totalTime = myStopwatch.ElapsedMilliseconds;
      solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(nameof(SolutionAnalysisCounterUsageCollector) + "." + nameof(LogSweaReady), SolutionLoadTaskKinds.Done,
        () =>
        {
          myFirstFinish.Log(solution,
              myTotalSuspendTimeMsField.With(data.PauseTime),
              myTotalTimeMsField.With(totalTime),
              myColdStartField.With(isColdStart),
              myHasErrorsEventField.With(data.HasErrors),
              myFilesWithErrorsCountEventField.With(data.FilesWithErrorsCount),
              myExtensionsWithErrorsEventField.With(data.ExtensionsWithErrors.Select(t => t).OrderBy(t => t).ToList())
            );
        }));
    }

    public void LogSweaEnabled([NotNull] ISolution solution, bool isEnabled)
    {
      // The flag value is captured at call time and logged when the queued task runs.
      solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(nameof(SolutionAnalysisCounterUsageCollector) + "." + nameof(LogSweaEnabled), SolutionLoadTaskKinds.Done,
        () => myEnableToggled.Log(solution, isEnabled)));
    }

    public void LogSweaPaused([NotNull] ISolution solution, bool isPaused)
    {
      solution.GetComponent<ISolutionLoadTasksScheduler>().EnqueueTask(new SolutionLoadTask(nameof(SolutionAnalysisCounterUsageCollector) + "." + nameof(LogSweaPaused), SolutionLoadTaskKinds.Done,
        () => myPauseToggled.Log(solution, isPaused)));
    }
  }
}
