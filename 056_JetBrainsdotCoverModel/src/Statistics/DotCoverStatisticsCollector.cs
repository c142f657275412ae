/*
 * Registers the dotCover usage-statistics event group and the events in it, and exposes each event
 * so that DotCoverStatistics can log to it. The constructor first creates the group, then builds
 * the typed fields that events carry, and only then registers every event against the group. The
 * resulting event handles are get-only properties, each set once in the constructor. GetGroup, the
 * CounterUsagesCollector override, returns that same group to the usage-statistics framework.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Model.Interface.Statistics;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.dotCover.Model.Statistics
{
  /// <summary>
  /// Created on demand and marked as usable from any thread.
  /// </summary>
  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]  
  public class DotCoverStatisticsCollector : CounterUsagesCollector
  {
    private readonly EventLogGroup myEventLogGroup;

    /// <summary>
    /// The logger may be null, as its annotation allows; it is passed straight into the group.
    /// </summary>
    public DotCoverStatisticsCollector([CanBeNull] FeatureUsageLogger featureUsageLogger)
    {
      myEventLogGroup = new EventLogGroup("dotnet.dotcover", "dotCover stats", 3, featureUsageLogger);   

      // Field objects are built once and can be shared: frameworkField is attached to both the
      // unit-test analysis event and the continuous-testing event. The first string given to each
      // field is its name in the logged data.
      var featureField = EventFields.Enum<StatsFeature>("feature", "Feature: UnitTestAnalysis, ApplicationAnalysis, etc.");
      var frameworkField = EventFields.Enum<StatsUnitTestingFramework>("unit_test_framework", "Unit Test Framework: MsTest, NUnit, etc.");
      var runModeField = EventFields.Boolean("coverage_analysis", "Coverage Analysis is allowed");
      var applicationTypeField = EventFields.Enum<StatsApplicationType>("application_type", "Type of the application: Standalone, IIS, etc.");
      var hasAssemblyFiltersField = EventFields.Boolean("has_assembly_filters", "True if filter set has assembly filters");
      var hasClassFiltersField = EventFields.Boolean("has_class_filters", "True if filter set has class filters");
      var hasMethodFiltersField = EventFields.Boolean("has_method_filters", "True if filter set has method filters");
      var highlightingModeField = EventFields.Enum<StatsHighlightingMode>("highlighting_mode", "Highlighting mode: Markers, LineBackground, etc.");
      var navigationTypeField = EventFields.Enum<StatsNavigationType>("navigation_type", "Type of the navigation: CoverageTreeToSourceCode, etc.");
      var reportTypeField = EventFields.Enum<StatsReportType>("report_type", "Type of the report: Html, Xml, etc.");

      // Events are registered only after the fields they use exist. The handle types on the
      // properties below follow the number of fields: none gives EventId, one gives EventId1, two
      // give EventId2 and three give EventId3.
      Ready = myEventLogGroup.RegisterEvent("ready", "dotCover is initialized and ready to work");
      DotCoverEngagedEvent = myEventLogGroup.RegisterEvent("dotcover_engaged", "User has explicitly interacted with one of the dotCover features", featureField);
      UnitTestAnalysisStartedEvent = myEventLogGroup.RegisterEvent("unit_test_analysis_started", "Coverage analysis of unit tests has been started", frameworkField);
      // Fields go in the order framework, then coverage_analysis, matching
      // EventId2<StatsUnitTestingFramework, bool> and the argument order of
      // ContinuousTestingRunStarted.
      ContinuousTestingRunStartedEvent = myEventLogGroup.RegisterEvent("continuous_testing_run_started", "Continuous Testing session run has been started", frameworkField, runModeField);
      ApplicationAnalysisStartedEvent = myEventLogGroup.RegisterEvent("application_analysis_started", "Coverage analysis of an external application has been started", applicationTypeField);
      NonDefaultCoverageFiltersAppliedEvent = myEventLogGroup.RegisterEvent("non_default_coverage_filters_applied", "Non-default coverage filters applied to coverage configuration", hasAssemblyFiltersField, hasClassFiltersField, hasMethodFiltersField);
      // Registered with no fields, so its handle is a plain EventId that is logged with no
      // arguments.
      NonDefaultAttributeFiltersAppliedEvent = myEventLogGroup.RegisterEvent("non_default_attribute_filters_applied", "Non-default attribute filters applied to coverage configuration");
      DocumentHighlightedEvent = myEventLogGroup.RegisterEvent("document_highlighted", "Document has been highligted according to coverage data", highlightingModeField);
      NavigationPerformedEvent = myEventLogGroup.RegisterEvent("navigation_performed", "Navigation has been performed", navigationTypeField);
      ReportExportedEvent = myEventLogGroup.RegisterEvent("report_exported", "Coverage data has been exported as a specific report", reportTypeField);
    }

    /// <summary>
    /// These properties are assigned only in the constructor, so they are all non-null once
    /// construction finishes.
    /// </summary>
    public EventId Ready { get; }
    public EventId1<StatsFeature> DotCoverEngagedEvent { get; }
    public EventId1<StatsUnitTestingFramework> UnitTestAnalysisStartedEvent { get; }
    public EventId2<StatsUnitTestingFramework, bool> ContinuousTestingRunStartedEvent { get; }
    public EventId1<StatsApplicationType> ApplicationAnalysisStartedEvent { get; }
    public EventId3<bool, bool, bool> NonDefaultCoverageFiltersAppliedEvent { get; }
    public EventId NonDefaultAttributeFiltersAppliedEvent { get; }
    public EventId1<StatsHighlightingMode> DocumentHighlightedEvent { get; }
    public EventId1<StatsNavigationType> NavigationPerformedEvent { get; }
    public EventId1<StatsReportType> ReportExportedEvent { get; }

    /// <summary>
    /// Returns the group created in the constructor, the same instance on every call.
    /// </summary>
    public override EventLogGroup GetGroup()
    {
      return myEventLogGroup;
    }
  }
}
