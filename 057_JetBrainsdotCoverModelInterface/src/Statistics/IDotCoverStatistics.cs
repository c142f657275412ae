/*
 * Usage-statistics callbacks, with one method per tracked event and the Stats enums as event
 * details. The filter methods report only which kinds of non-default filters were applied, as
 * flags, not the filters themselves.
 */
using JetBrains.Application.Parts;

namespace JetBrains.dotCover.Model.Interface.Statistics;

[DerivedComponentsInstantiationRequirement(InstantiationRequirement.NotRequired)]
public interface IDotCoverStatistics
{
    void DotCoverEngaged(StatsFeature feature);
    void UnitTestAnalysisStarted(StatsUnitTestingFramework framework);

    // Continuous testing
    void ContinuousTestingRunStarted(StatsUnitTestingFramework framework, bool coverageAnalysisAllowed);

    // Application and local analysis
    void ApplicationAnalysisStarted(StatsApplicationType applicationType);

    /// <summary>
    /// Three flags let one call report assembly, class and method filters together.
    /// </summary>
    void NonDefaultCoverageFiltersApplied(bool hasAssemblyFilters, bool hasClassFilters, bool hasMethodFilters);
    void NonDefaultAttributeFiltersApplied();

    void DocumentHighlighted(StatsHighlightingMode mode);
    void NavigationPerformed(StatsNavigationType navigationType);
    void ReportExported(StatsReportType reportType);
}
