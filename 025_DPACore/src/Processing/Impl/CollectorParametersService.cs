/*
 * Works out which inspections a run will use and which collector flags they need. It starts from
 * the fixed flag table and drops types switched off in settings, and also the allocation-only ones
 * while debugging without permission. The union of the remaining types' flags, plus processor
 * events, goes to the collector, and the chosen list goes back through the out parameter.
 */
using System.Collections.Generic;
using System.Linq;
using DPA.Core.DataCollector;
using DPA.Core.Model;
using DPA.Core.Presentation;

namespace DPA.Core.Processing.Impl
{
  /// <summary>
  /// Tells the collector which events the inspections that are on need: allocations for the
  /// allocation inspections (under the debugger only when allowed), the ADO.NET events for the SQL
  /// inspections, the ASP.NET events for the ASP.NET ones.
  /// </summary>
  public class CollectorParametersService : ICollectorParametersService
  {
    /// <summary>
    /// Every issue type the collector can serve must appear here; a type left out is never active.
    /// SqlRecordCount needs two providers.
    /// </summary>
    private static readonly Dictionary<IssueType, CollectFlags> ourFlags = new Dictionary<IssueType, CollectFlags>
    {
      { IssueType.Closure, CollectFlags.AllocationSampling },
      { IssueType.Loh, CollectFlags.AllocationSampling },
      { IssueType.TopSoh, CollectFlags.AllocationSampling },
      { IssueType.SqlCommandCount, CollectFlags.AdoNetSqlProvider },
      { IssueType.SqlCommandDuration, CollectFlags.AdoNetSqlProvider },
      { IssueType.SqlRecordCount, CollectFlags.AdoNetSqlProvider | CollectFlags.AdoNetRecordProvider },
      { IssueType.SqlConnectionCount, CollectFlags.AdoNetConnectionProvider },
      { IssueType.AspControllerActionDuration, CollectFlags.AspControllerActionProvider },
      { IssueType.AspHandlerDuration, CollectFlags.AspHandlerProvider },
      { IssueType.AspViewComponentDuration, CollectFlags.AspViewComponentProvider }
    };

    private readonly IEnableInspectionsSettings myEnableInspectionsSettings;

    public CollectorParametersService(IEnableInspectionsSettings enableInspectionsSettings)
    {
      myEnableInspectionsSettings = enableInspectionsSettings;
    }

    public CollectorParameters GetCollectorParameters(bool underDebugging, bool isAttach, out ICollection<IssueType> activeInspections)
    {
      var enabled = myEnableInspectionsSettings.EnabledInspections.Value;
      var allocationsAllowed = !underDebugging || myEnableInspectionsSettings.EnableAllocationsUnderDebugging.Value;
      // A null settings map, or a type missing from it, counts as on; only an explicit false turns
      // a type off.
      activeInspections = ourFlags.Keys
        .Where(type => enabled == null || !enabled.TryGetValue(type, out var isEnabled) || isEnabled)
        .Where(type => allocationsAllowed || ourFlags[type] != CollectFlags.AllocationSampling)
        .ToList();
      // With nothing active, the collector gets default parameters and no flags.
      if (activeInspections.Count == 0)
        return new CollectorParameters();
      // Starts from ProcessorEventsProvider, so it is always present once anything is active.
      // Example: Loh and SqlRecordCount give ProcessorEventsProvider | AllocationSampling |
      // AdoNetSqlProvider | AdoNetRecordProvider.
      var flags = activeInspections.Aggregate(CollectFlags.ProcessorEventsProvider, (current, type) => current | ourFlags[type]);
      return new CollectorParameters(flags, 0, null, null);
    }

    /// <summary>A child process is analysed the way its parent is.</summary>
    public CollectorParameters GetChildSessionCollectorParameters(CollectorParameters collectorParameters) => collectorParameters;
  }
}
