/*
 * Supplies the base snapshot component container filter with the zones it filters for dotTrace SDK
 * components: statistics, snapshot management, the Rider model and the PSI features
 * implementation.
 */
using System.Collections.Generic;
using JetBrains.Application.Environment;
using JetBrains.Common.SnapshotManagement.Zones;
using JetBrains.DotTrace.DalInterface.Common;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Features.Remoting.Helpers;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  [DotTraceSdkComponent(Instantiation.DemandAnyThreadSafe)]
  public class ZonesFilter : SnapshotComponentContainerZonesFilterBase
  {
    public ZonesFilter(FullPartCatalogSet fullPartCatalogSet)
      : base(fullPartCatalogSet)
    {
    }

    /// <summary>
    /// Yields the four zone types lazily; the base class decides how each one is filtered.
    /// </summary>
    protected override IEnumerable<System.Type> ZonesToFilter()
    {
      yield return typeof(IDotTraceStatisticsZone);
      yield return typeof(ISnapshotManagementZone);
      yield return typeof(IRiderModelZone);
      yield return typeof(PsiFeaturesImplZone);
    }
  }
}
