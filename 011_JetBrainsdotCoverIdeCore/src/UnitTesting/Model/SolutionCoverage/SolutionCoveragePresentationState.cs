/*
 * Keeps the chosen solution-coverage statistics type as a property and persists it to snapshot
 * settings. The property starts at AllTests, is then set from the stored id if that id is
 * registered, and later changes are written back to the setting through a grouping event. Only the
 * initial setting value is read here; after that, data flows from the property to the setting.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Interactive.Core.Settings.Model.Interface;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.SolutionCoverage
{
  [SnapshotPresentationComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class SolutionCoveragePresentationState : ISolutionCoveragePresentationState
  {
    public SolutionCoveragePresentationState(Lifetime lifetime,
      [NotNull] ISnapshotSettingsProvider snapshotSettingsProvider, [NotNull] IShellLocks shellLocks)
    {
      Assertion.NotNull(snapshotSettingsProvider, "snapshotSettingsProvider");
      Assertion.NotNull(shellLocks, "shellLocks");

      StatisticsType = new Property<SolutionCoverageStatisticsType>(
        nameof(SolutionCoveragePresentationState) + "." + nameof(StatisticsType),
        SolutionCoverageStatisticsType.AllTests);
      var statisticsTypeSettings = snapshotSettingsProvider
        .GetValueProperty<SolutionCoveragePresentationSettings, int>(
          lifetime, SolutionCoveragePresentationSettings.StatisticsTypeExpression);

      // A stored id that is not registered, such as 9, leaves the property at AllTests.
      if (SolutionCoverageStatisticsType.TryGetTypeById(statisticsTypeSettings.Value, out var statType))
        StatisticsType.SetValue(statType);

      // The grouping event coalesces bursts of property changes over 1000 ms; when it fires it
      // writes the property's current Id, so only the latest value is stored.
      var groupingEvent = shellLocks.CreateGroupingEvent(lifetime,
        nameof(SolutionCoveragePresentationState) + "." + nameof(StatisticsType) + "Changed",
        TimeSpan.FromMilliseconds((double)1000), () =>
        {
          statisticsTypeSettings.SetValue(StatisticsType.GetValue().Id);
        });
      // The property feeds the grouping event until the lifetime ends, after which changes are no
      // longer persisted.
      StatisticsType.Change.FlowInto(lifetime, groupingEvent.Incoming);
    }


    public IProperty<SolutionCoverageStatisticsType> StatisticsType { get; }
  }
}
