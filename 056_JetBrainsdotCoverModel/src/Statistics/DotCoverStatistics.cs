/*
 * Forwards dotCover usage events to the event handles that DotCoverStatisticsCollector registers.
 * Each public method logs exactly one event and passes its arguments through unchanged. The
 * constructor logs the ready event, so each instance logs it once, when it is created. The
 * collector is the only state and must not be null.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Model.Interface.Statistics;

namespace JetBrains.dotCover.Model.Statistics
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class DotCoverStatistics : IDotCoverStatistics, IStartupActivity
  {
    private readonly DotCoverStatisticsCollector myCollector;

    public DotCoverStatistics([NotNull] DotCoverStatisticsCollector collector)
    {
      // A null collector throws ArgumentNullException here rather than failing later, on the first
      // logged event.
      myCollector = collector ?? throw new ArgumentNullException("collector");
      // Logged during construction, so every instance of this component records ready exactly
      // once.
      collector.Ready.Log();
    }

    public void DotCoverEngaged(StatsFeature feature)
    {
      myCollector.DotCoverEngagedEvent.Log(feature);
    }

    public void UnitTestAnalysisStarted(StatsUnitTestingFramework framework)
    {
      myCollector.UnitTestAnalysisStartedEvent.Log(framework);
    }

    public void ContinuousTestingRunStarted(StatsUnitTestingFramework framework, bool coverageAnalysisAllowed)
    {
      myCollector.ContinuousTestingRunStartedEvent.Log(framework, coverageAnalysisAllowed);
    }

    public void ApplicationAnalysisStarted(StatsApplicationType applicationType)
    {
      myCollector.ApplicationAnalysisStartedEvent.Log(applicationType);
    }

    public void NonDefaultCoverageFiltersApplied(bool hasAssemblyFilters, bool hasClassFilters, bool hasMethodFilters)
    {
      // The argument order must match the collector's field order: assembly, then class, then
      // method.
      myCollector.NonDefaultCoverageFiltersAppliedEvent.Log(hasAssemblyFilters, hasClassFilters, hasMethodFilters);
    }

    public void NonDefaultAttributeFiltersApplied()
    {
      myCollector.NonDefaultAttributeFiltersAppliedEvent.Log();
    }

    public void DocumentHighlighted(StatsHighlightingMode mode)
    {
      myCollector.DocumentHighlightedEvent.Log(mode);
    }

    public void NavigationPerformed(StatsNavigationType navigationType)
    {
      myCollector.NavigationPerformedEvent.Log(navigationType);
    }

    public void ReportExported(StatsReportType reportType)
    {
      myCollector.ReportExportedEvent.Log(reportType);
    }
  }
}
