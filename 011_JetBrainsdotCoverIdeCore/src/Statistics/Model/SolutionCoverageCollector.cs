/*
 * Reports solution coverage processing as usage statistics events. The constructor registers four
 * events in one group: a started and a finished event for raw snapshot processing, and the same
 * pair for assembly metadata updates. Started events carry only the continuous testing flag.
 * Finished events add whether changes were applied and a duration in milliseconds. Each public
 * method logs one event for the given solution.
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
  internal class SolutionCoverageCollector : CounterUsagesCollector
  {
    [NotNull]
    private readonly EventLogGroup myEventLogGroup;

    [NotNull]
    private readonly EventId1<bool> myRawSnapshotProcessingStartedEvent;

    /// <summary>
    /// Its three type arguments follow the field order given at registration: flag, changes
    /// applied, duration.
    /// </summary>
    [NotNull]
    private readonly EventId3<bool, bool, long> myRawSnapshotProcessingFinishingEvent;

    [NotNull]
    private readonly EventId1<bool> myAssemblyMetadataUpdateStartedEvent;

    [NotNull]
    private readonly EventId3<bool, bool, long> myAssemblyMetadataUpdateFinishedEvent;

    public SolutionCoverageCollector([NotNull] FeatureUsageLogger featureUsageLogger)
    {
      myEventLogGroup = new EventLogGroup("dotnet.dotcover.solution_coverage", "Common solution coverage events", 1, featureUsageLogger);
      var continuousTestingEvent = EventFields.Boolean(
        "continuous_testing",
        "Changes were made b continuous testing session");

      // Shared by both finished events, just as the continuous testing field is shared by all
      // four.
      var changesApplied = EventFields.Boolean("changes_applied", "Changes were applied");
      
      myRawSnapshotProcessingStartedEvent = myEventLogGroup.RegisterEvent(
        "raw_snapshot_processing_started",
        "Processing of raw snapshot was started",
        continuousTestingEvent);

      // The order of continuousTestingEvent, changesApplied and DurationMs here sets the argument
      // order that Log expects in RawSnapshotProcessingFinishing.
      myRawSnapshotProcessingFinishingEvent = myEventLogGroup.RegisterEvent(
        "raw_snapshot_processing_finished",
        "Processing of raw snapshot was finished",
        continuousTestingEvent,
        changesApplied,
        EventFields.DurationMs);

      myAssemblyMetadataUpdateStartedEvent = myEventLogGroup.RegisterEvent(
        "assembly_metadata_update_started",
        "Update of assembly metadata was started",
        continuousTestingEvent);

      myAssemblyMetadataUpdateFinishedEvent = myEventLogGroup.RegisterEvent(
        "assembly_metadata_update_finished",
        "Update of assembly metadata was finished",
        continuousTestingEvent,
        changesApplied,
        EventFields.DurationMs);
    }

    public void RawSnapshotProcessingStarted([NotNull] ISolution solution, bool isCTSession)
    {
      myRawSnapshotProcessingStartedEvent.Log(solution, isCTSession);
    }

    /// <summary>
    /// Logs the raw_snapshot_processing_finished event. durationMs fills the DurationMs field, so
    /// callers pass milliseconds.
    /// </summary>
    public void RawSnapshotProcessingFinishing([NotNull] ISolution solution, bool isCTSession, bool appliedChanges, long durationMs)
    {
      myRawSnapshotProcessingFinishingEvent.Log(solution, isCTSession, appliedChanges, durationMs);
    }

    public void AssemblyMetadataUpdateStarted([NotNull] ISolution solution, bool isCTSession)
    {
      myAssemblyMetadataUpdateStartedEvent.Log(solution, isCTSession);
    }

    /// <summary>
    /// updateTimeMs fills the same DurationMs field as the raw snapshot event.
    /// </summary>
    public void AssemblyMetadataUpdateFinished([NotNull] ISolution solution, bool isCTSession, bool appliedChanges, long updateTimeMs)
    {
      myAssemblyMetadataUpdateFinishedEvent.Log(solution, isCTSession, appliedChanges, updateTimeMs);
    }


    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }

  }
}
