/*
 * Defines the continuous-testing usage-statistics event group and logs its events. The constructor
 * registers every event and field once in a single EventLogGroup, and each public method then logs
 * one of those events against the given solution. Most events take their values positionally in
 * field order, but the build-finished event is a vararg event, so its field objects are kept as
 * members and paired with values through With at log time. Both finished events share the
 * DurationMs field.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Ide.Core.Statistics.Model.Interface;
using JetBrains.dotCover.Workspace;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FeaturesStatistics;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]
  internal class ContinuousTestingSessionCollector : CounterUsagesCollector
  {
    /// <summary>
    /// Owns every event registered below; GetGroup hands it to the statistics infrastructure.
    /// </summary>
    private readonly EventLogGroup myEventLogGroup;
    private readonly EventId myContinuousTestingSessionEnabled;
    private readonly EventId myContinuousTestingSessionDisabled;
    /// <summary>
    /// The build, save and explicit trigger events all carry the same "suspended" boolean field
    /// instance, created once in the constructor.
    /// </summary>
    private readonly EventId1<bool> myContinuousTestingBuildTriggerFired;
    private readonly EventId1<bool> myContinuousTestingSaveTriggerFired;
    private readonly EventId1<bool> myContinuousTestingExplicitTriggerFired;
    /// <summary>
    /// Unlike the three trigger events above, this event's boolean is "analyses_started", recording
    /// whether a trigger actually led to coverage analysis.
    /// </summary>
    private readonly EventId1<bool> myContinuousTestingTriggerFired;
    private readonly EventId2<ContinuousTestingTriggerType, ContinuousTestingLaunchMode> myContinuousTestingLaunchStarted;
    private readonly EventId myContinuousTestingBuildStarted;
    /// <summary>
    /// These four fields are kept as members rather than locals because BuiltFinished must pass
    /// them to With when logging the vararg build-finished event.
    /// </summary>
    private readonly EnumEventField<ContinuousTestingBuildRunState> myBuildRunStateFiled;
    private readonly RoundedIntEventField myBuiltProjectsFiled;
    private readonly RoundedIntEventField myFailedProjectsField;
    private readonly LongEventField myDurationField;
    private readonly VarargEventId myContinuousTestingBuildFinished;
    private readonly EventId3<ContinuousTestingLaunchStatus, int, long> myContinuousTestingLaunchFinished;

    public ContinuousTestingSessionCollector(FeatureUsageLogger featureUsageLogger)
    {
      // The group id, its description and version 1 are passed along with the logger that all
      // events in the group write through.
      myEventLogGroup = new EventLogGroup("dotnet.dotcover.continuous_testing",
        "Continuous testing session events", 1, featureUsageLogger);

      myContinuousTestingSessionEnabled = myEventLogGroup.RegisterEvent("enabled",
        "Continuous testing session was turned on");

      myContinuousTestingSessionDisabled = myEventLogGroup.RegisterEvent("disabled",
        "Continuous testing session was turned off");

      // A single field object is reused by the three trigger events, so all of them report the
      // flag under the same "suspended" name.
      var suspendedField = EventFields.Boolean("suspended", "Trigger was suspended");

      myContinuousTestingBuildTriggerFired = myEventLogGroup.RegisterEvent("build_trigger_fired",
        "Trigger on build was fired", suspendedField);

      myContinuousTestingSaveTriggerFired = myEventLogGroup.RegisterEvent("save_trigger_fired",
        "Trigger on save was fired", suspendedField);

      myContinuousTestingExplicitTriggerFired = myEventLogGroup.RegisterEvent("explicit_trigger_fired",
        "Explicit trigger was fired", suspendedField);

      var startAnalysesField = EventFields.Boolean("analyses_started",
        "Coverage analysis was started");

      myContinuousTestingTriggerFired = myEventLogGroup.RegisterEvent("trigger_fired",
        "Trigger to start coverage analysis", startAnalysesField);

      var triggerField =
        EventFields.Enum<ContinuousTestingTriggerType>("trigger_type", "Type of trigger");

      var modeField =
        EventFields.Enum<ContinuousTestingLaunchMode>("launch_mode", "Mode of launch");

      myContinuousTestingLaunchStarted = myEventLogGroup.RegisterEvent("session_launch_started",
        "Launch of continuous testing session was started", triggerField, modeField);

      myContinuousTestingBuildStarted = myEventLogGroup.RegisterEvent("session_build_started", 
        "Build of continuous testing session was started");

      myBuildRunStateFiled =
        EventFields.Enum<ContinuousTestingBuildRunState>("build_state", "State of build run");

      // Counts go through RoundedInt fields, which their descriptions mark as approximate rather
      // than exact numbers.
      myBuiltProjectsFiled = EventFields.RoundedInt("built_projects", "Approximate numberof built projects");
      myFailedProjectsField = EventFields.RoundedInt("failed_projects", "Approximate number of failed projects");
      // The shared DurationMs field is reused by session_launch_finished, so both finished events
      // report duration under the same field.
      myDurationField = EventFields.DurationMs;
      // Registered as a vararg event, so logging supplies name/value pairs instead of positional
      // arguments.
      myContinuousTestingBuildFinished = myEventLogGroup.RegisterVarargEvent("session_build_finished", 
        "Build of continuous testing session was finished", myBuildRunStateFiled, myBuiltProjectsFiled, myFailedProjectsField, myDurationField);

      var statusField = EventFields.Enum<ContinuousTestingLaunchStatus>("launch_status",
        "Status of continuous testing session launch");
      // Declared locally because session_launch_finished is a typed three-field event whose values
      // are passed positionally.
      var executedTestsField = EventFields.RoundedInt("executed_tests", "Approximate number of executed tests");
      // Positional order at log time must match the field order here: status, executed tests,
      // duration.
      myContinuousTestingLaunchFinished = myEventLogGroup.RegisterEvent("session_launch_finished",
        "Launch of continuous testing session was finished", statusField, executedTestsField, myDurationField);
    }

    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }


    public void ContinuousTestingSessionEnabled([NotNull] ISolution solution)
    {
      myContinuousTestingSessionEnabled.Log(solution);
    }

    public void ContinuousTestingSessionDisabled([NotNull] ISolution solution)
    {
      myContinuousTestingSessionDisabled.Log(solution);
    }

    public void ContinuousTestingOnBuildTriggerFired([NotNull] ISolution solution, bool suspended)
    {
      myContinuousTestingBuildTriggerFired.Log(solution, suspended);
    }

    public void ContinuousTestingOnSaveTriggerFired([NotNull] ISolution solution, bool suspended)
    {
      myContinuousTestingSaveTriggerFired.Log(solution, suspended);
    }

    public void ContinuousTestingExplicitTriggerFired([NotNull] ISolution solution, bool suspended)
    {
      myContinuousTestingExplicitTriggerFired.Log(solution, suspended);
    }

    public void ContinuousTestingTriggerFired([NotNull] ISolution solution, bool startAnalysis)
    {
      myContinuousTestingTriggerFired.Log(solution, startAnalysis);
    }

    public void LaunchStarted([NotNull] ISolution solution, ContinuousTestingTriggerType triggerType,
      ContinuousTestingLaunchMode launchMode)
    {
      myContinuousTestingLaunchStarted.Log(solution, triggerType, launchMode);
    }

    public void BuiltStarted([NotNull] ISolution solution)
    {
      myContinuousTestingBuildStarted.Log(solution);
    }

    public void BuiltFinished([NotNull] ISolution solution, ContinuousTestingBuildRunState buildRunState,
      int builtProjects, int failedProjects, long durationMs)
    {
      // Each value is paired with its field object, so the argument order here does not have to
      // match the registration order.
      myContinuousTestingBuildFinished.Log(solution,
        myBuildRunStateFiled.With(buildRunState),
        myBuiltProjectsFiled.With(builtProjects),
        myFailedProjectsField.With(failedProjects),
        myDurationField.With(durationMs));
    }

    public void LaunchFinished([NotNull] ISolution solution, ContinuousTestingLaunchStatus status,
      int executedTests, long durationMs)
    {
      // Arguments follow the registered field order: status, executedTests, durationMs.
      myContinuousTestingLaunchFinished.Log(solution, status, executedTests, durationMs);
    }
  }
}
