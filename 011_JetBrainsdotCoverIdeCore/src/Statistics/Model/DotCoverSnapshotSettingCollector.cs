/*
 * Turns the current coverage setup of a solution into usage-statistics metrics. The constructor
 * creates one event group and registers every event and field on it, and those fields are later
 * filled in with With when metrics are built. GetMetricsAsync returns nothing when no workspaces
 * exist. Otherwise it adds the workspace count, then an approximate coverage-tree node count, then
 * three filter metrics, then one toolbar-state metric. The node count and toolbar state come from
 * components in the current workspace's snapshot container, reached through the workspace
 * controller. The filter metrics compare the filter settings against the default attribute
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.SolutionCoverage;
using JetBrains.dotCover.Interactive.Core.Filtering.Model.Interface;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model;
using JetBrains.dotCover.Interactive.Core.FilterManagement.Model.Interface;
using JetBrains.dotCover.Interactive.Core.PresentationState.Model.Interface;
using JetBrains.dotCover.Ide.Core.Highlighting.Model.Interface;
using JetBrains.dotCover.Ide.Core.Statistics.Model.Interface;
using JetBrains.dotCover.Workspace;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.dotCover.Workspace.Contract.Filtering;
using JetBrains.dotCover.Workspace.Contract.SolutionBasedCoverageTree;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.FeaturesStatistics;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;
using JetBrains.Util;

// MelbeTra disable MethodSupportsCancellation

namespace JetBrains.dotCover.Ide.Core.Statistics.Model
{
  #region Settings collector
  
  /// <summary>
  /// Per-solution component that computes metrics on demand through GetMetricsAsync rather than
  /// logging them as things happen; IRequire ties it to the unit-testing zone.
  /// </summary>
  [SolutionComponent]
  [ZoneMarker]
  internal class DotCoverSnapshotSettingCollector : SolutionUsagesCollector, IRequire<IDotCoverUnitTestingZone>
  {
    private readonly IWorkspacesRegistry myWorkspacesRegistry;
    private readonly ISolutionCoverageWorkspaceController myWorkspaceController;
    private readonly IFilterSettingsAccessor myFiltersProvider;
    private readonly DefaultFilterSettingsProvider myDefaultFilters;

    /// <summary>
    /// The single group that all events below register on; GetGroup hands it out, so it must exist
    /// before any RegisterEvent call in the constructor.
    /// </summary>
    private readonly EventLogGroup myGroup;

    #region metrics

    private readonly EventId1<int> myWorkspaceCount;
    /// <summary>
    /// Carries a string rather than an int because the node count is logged as an approximate value
    /// from StatisticsUtils.GetApproximateCount.
    /// </summary>
    private readonly EventId1<string> mySolutionCoverageTreeNodeCount;
    private readonly EnumEventField<RuntimeCoverageFilterType> myRuntimeCoverageFilterTypeField;
    private readonly IntEventField myAssemblyFilterCountField;
    private readonly IntEventField myClassFilterCountField;
    private readonly IntEventField myMethodeFilterCountField;
    /// <summary>
    /// Logged twice per collection, once per RuntimeCoverageFilterType, and the filter_type field
    /// tells the two apart.
    /// </summary>
    private readonly VarargEventId myRuntimeCoverageFilters;
    private readonly EventId2<bool, bool> myExcludeAttributeFilters;
    private readonly BooleanEventField myHighlightingEnabledField;
    private readonly BooleanEventField myFlattenNamespaceEnabledField;
    private readonly BooleanEventField myTargetFrameworkExcludedField;
    private readonly BooleanEventField mySolutionStructureMatchingEnabledField;
    /// <summary>
    /// Four boolean fields logged together from whatever components the current snapshot exposes.
    /// </summary>
    private readonly VarargEventId mySolutionCoverageToolbarState;

    #endregion

    public DotCoverSnapshotSettingCollector([NotNull] FeatureUsageLogger featureUsageLogger,
                                         [NotNull] IWorkspacesRegistry workspacesRegistry,
                                         [NotNull] ISolutionCoverageWorkspaceController workspaceController,
                                         [NotNull] IFilterSettingsAccessor filtersProvider,
                                         [NotNull] DefaultFilterSettingsProvider defaultFilters)
    {
      myWorkspacesRegistry = workspacesRegistry;
      myWorkspaceController = workspaceController;
      myFiltersProvider = filtersProvider;
      myDefaultFilters = defaultFilters;
      myGroup = new EventLogGroup("dotnet.dotcover.solution_state", 
                                  name: "Solution state of coverage analysis", 
                                  groupVersion: 1, 
                                  featureUsageLogger: featureUsageLogger);

      var count = EventFields.Int("count", "count");
      myWorkspaceCount = myGroup.RegisterEvent("workspace_count", "workspace_count", count);

      // The field's value is checked against the "count" rule, which is why the node count is
      // passed as a string.
      var nodeCount = EventFields.StringValidatedByRegexp("count", "Approximate node count in coverage tree", "count");
      mySolutionCoverageTreeNodeCount = myGroup.RegisterEvent("node_count", "node_count", nodeCount);
      
      // These fields are not events themselves; they become parts of the vararg event below and
      // are bound to values with With.
      myRuntimeCoverageFilterTypeField = EventFields.Enum<RuntimeCoverageFilterType>("filter_type", "Type of runtime coverage filter");
      myAssemblyFilterCountField = EventFields.Int("assembly_filter_count", "Number of assembly filters");
      myClassFilterCountField = EventFields.Int("class_filter_count", "Number of class filters");
      myMethodeFilterCountField = EventFields.Int("method_filter_count", "Number of method filters");
      myRuntimeCoverageFilters = myGroup.RegisterVarargEvent("runtime_coverage_filters", "Runtime coverage filters",
                                                    myRuntimeCoverageFilterTypeField, myAssemblyFilterCountField,
                                                    myClassFilterCountField, myMethodeFilterCountField);

      // The order matters, because Metric(bool, bool) at the end of GetFilterMetrics passes the
      // disabled-default flag first and the custom-attribute flag second.
      var areAttributeFilterChanged = EventFields.Boolean("disabled_default_attributes", "Some of default attributes were disabled");
      var isCustomAttributeExcluded = EventFields.Boolean("custom_attribute", "There's custom attributes");
      myExcludeAttributeFilters = myGroup.RegisterEvent("exclude_attibute_filters", "Exclude attribute filters", areAttributeFilterChanged, isCustomAttributeExcluded);

      myHighlightingEnabledField = EventFields.Boolean("highlighting_enabled", "Highlighting was enabled");
      myFlattenNamespaceEnabledField = EventFields.Boolean("flatten_namespaces_enabled", "Flatten namespace was enabled");
      myTargetFrameworkExcludedField = EventFields.Boolean("target_frameworks_excluded", "At least one target framework was excluded from the coverage tree");
      mySolutionStructureMatchingEnabledField = EventFields.Boolean("solution_structure_matching_enabled", "Solution structure matching enabled");
      mySolutionCoverageToolbarState = myGroup.RegisterVarargEvent("solution_coverage_toolbar", "State of solution coverage toolbar", myHighlightingEnabledField, myFlattenNamespaceEnabledField, myTargetFrameworkExcludedField, mySolutionStructureMatchingEnabledField);
    }

    public override EventLogGroup GetGroup()
    {
      return myGroup;
    }

    public override async Task<ISet<MetricEvent>> GetMetricsAsync(Lifetime lifetime)
    {
      // With zero workspaces nothing at all is reported, not even a workspace_count of 0.
      var workspaceCount = myWorkspacesRegistry.Workspaces.Count;
      if (workspaceCount == 0)
      {
        return EmptySet<MetricEvent>.Instance;
      }

      // The capacity of 6 matches what gets added: workspace count, node count, three filter
      // metrics and the toolbar metric.
      var result = new HashSet<MetricEvent>(6)
      {
        myWorkspaceCount.Metric(workspaceCount)
      };

      var coverageTreeNodeMetric = await GetCoverageTreeNodeCountMetric().ConfigureAwait(false);
      result.Add(coverageTreeNodeMetric);

      var filterMetrics = GetFilterMetrics();
      result.AddRangeFluent(filterMetrics);

      var highlightingMetric = GetToolbarStateMetric();
      result.Add(highlightingMetric);

      return result;
    }

    private async Task<MetricEvent> GetCoverageTreeNodeCountMetric()
    {
      // The lambda yields 0 when the workspace lifetime has ended, when there is no snapshot, or
      // when the snapshot has no tree-structure provider.
      var nodeCount = await myWorkspaceController.TryExecuteWithWorkspace(
        workspace =>
        {
          if (workspace.Lifetime.IsNotAlive)
          {
            return Task.FromResult(0);
          }

          var provider = workspace.SnapshotContainer.GetValue()?.TryGetComponent<ICoverageTreeStructureProvider>();
          return provider != null ? provider.GetEstimatedNodesCount() : Task.FromResult(0);
        }
      ).ConfigureAwait(false);
      
      // The exact count is turned into an approximate bucket string before logging, to match the
      // regexp-validated field.
      return mySolutionCoverageTreeNodeCount.Metric(StatisticsUtils.GetApproximateCount(nodeCount));
    }
    
    /// <summary>
    /// Returns exactly three metrics, in this order: exclude counts, include counts, attribute
    /// flags.
    /// </summary>
    private MetricEvent[] GetFilterMetrics()
    {
      var filters = myFiltersProvider.GetCoverageFilters();
      
      var assemblyCount = 0;
      var classCount = 0;
      var methodCount = 0;
      
      // Only enabled filters count, and one filter can add to several counters. For example, a
      // filter with ModuleMask "A", ClassMask "B" and a blank FunctionMask adds 1 to assembly, 1
      // to class and 0 to method. Whitespace-only masks are treated like empty ones.
      foreach (var filter in filters.ExcludeFilters.Where(filter => filter.IsEnabled))
      {
        if (!StringUtil.IsNullOrWhitespace(filter.ModuleMask))
        {
          assemblyCount++;
        }

        if (!StringUtil.IsNullOrWhitespace(filter.ClassMask))
        {
          classCount++;
        }

        if (!StringUtil.IsNullOrWhitespace(filter.FunctionMask))
        {
          methodCount++;
        }
      }

      var excludeRuntimeMetric = myRuntimeCoverageFilters.Metric
      (
        myRuntimeCoverageFilterTypeField.With(RuntimeCoverageFilterType.Exclude),
        myAssemblyFilterCountField.With(assemblyCount),
        myClassFilterCountField.With(classCount),
        myMethodeFilterCountField.With(methodCount)
      );
      
      // Reset the counters so the include metric does not carry over the exclude totals.
      assemblyCount = 0;
      classCount = 0;
      methodCount = 0;
      
      foreach (var filter in filters.IncludeFilters.Where(filter => filter.IsEnabled))
      {
        if (!StringUtil.IsNullOrWhitespace(filter.ModuleMask))
        {
          assemblyCount++;
        }

        if (!StringUtil.IsNullOrWhitespace(filter.ClassMask))
        {
          classCount++;
        }

        if (!StringUtil.IsNullOrWhitespace(filter.FunctionMask))
        {
          methodCount++;
        }
      }
      
      var includeRuntimeMetric = myRuntimeCoverageFilters.Metric
      (
        myRuntimeCoverageFilterTypeField.With(RuntimeCoverageFilterType.Include),
        myAssemblyFilterCountField.With(assemblyCount),
        myClassFilterCountField.With(classCount),
        myMethodeFilterCountField.With(methodCount)
      );
     
      var attributeFilters = myFiltersProvider.GetAttributeFilters();
      // The defaults go into a HashSet so each configured attribute filter can be looked up by its
      // ClassMask.
      var defaultFilters = myDefaultFilters.GetAttributeFilters().ToHashSet();
      var areDefaultAttributeFilterChanged = false;
      var isCustomAttributeExcluded = false;
      // All exclude attribute filters are checked, disabled ones too. A default that is disabled
      // sets the first flag. Any ClassMask not among the defaults sets the second flag, enabled or
      // not. For example, defaults {X} and filters [X disabled, Y enabled] give (true, true).
      foreach (var filter in attributeFilters.ExcludeFilters)
      {
        if(defaultFilters.Contains(filter.ClassMask))
        {
          if (!filter.IsEnabled)
          {
            areDefaultAttributeFilterChanged = true;
          }
        }
        else
        {
          isCustomAttributeExcluded = true;
        }
      }

      var attributeMetrics = myExcludeAttributeFilters.Metric(areDefaultAttributeFilterChanged, isCustomAttributeExcluded);
      
      return new[] {excludeRuntimeMetric, includeRuntimeMetric, attributeMetrics};
    }
    
    /// <summary>
    /// All four flags start false and stay false when there is no workspace or the matching
    /// snapshot component is missing.
    /// </summary>
    private MetricEvent GetToolbarStateMetric()
    {
      bool highlightingEnabled = false;
      bool flattenNamespaceEnabled = false;
      bool targetFrameworkExcluded = false;
      bool solutionStructureMatchingEnabled = false;
      
      // The lambda writes into the captured locals that the Metric call below reads.
      myWorkspaceController.TryExecuteWithWorkspace(workspace =>
      {
        var highlightingState = workspace.SnapshotContainer.GetValue()?.TryGetComponent<ISnapshotHighlightingState>();
        if (highlightingState != null)
        {
          highlightingEnabled = highlightingState.HighlightingEnabled.GetValue();
        }
        
        var statePv = workspace.SnapshotContainer.GetValue()?.TryGetComponent<ISnapshotPresentationState>();
        if(statePv != null)
        {
          flattenNamespaceEnabled = statePv.FlattenNamespaces.GetValue();
          // True as soon as the excluded-target-framework array holds at least one entry.
          targetFrameworkExcluded = statePv.ExcludedTargetFrameworks.GetValue().Length > 0;
        }

        var solutionBasedConfigurator = workspace.SnapshotContainer.GetValue()?.TryGetComponent<ISolutionBasedCoverageTreeConfigurator>();
        if (solutionBasedConfigurator != null)
        {
          solutionStructureMatchingEnabled = solutionBasedConfigurator.SolutionStructureMatchingEnabled.Value;
        }
      });
      
      return mySolutionCoverageToolbarState.Metric
        (
          myHighlightingEnabledField.With(highlightingEnabled), 
          myFlattenNamespaceEnabledField.With(flattenNamespaceEnabled),
          myTargetFrameworkExcludedField.With(targetFrameworkExcluded),
          mySolutionStructureMatchingEnabledField.With(solutionStructureMatchingEnabled)
        );
    }

    #region Nested

    /// <summary>
    /// Written into the filter_type field so the two runtime_coverage_filters events can be told
    /// apart.
    /// </summary>
    private enum RuntimeCoverageFilterType
    {
      Include,
      Exclude
    }

    #endregion
  }

  #endregion
}
