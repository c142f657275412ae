// Stand-in for the profiling engine's SnapshotComponentContainerZonesFilterBase: the zones that the
// component container of an opened snapshot leaves out of the full catalog of parts. Only the
// engine's snapshot readers build such a container, and they are not here.
using System;
using System.Collections.Generic;
using JetBrains.Application.Environment;

namespace JetBrains.DotTrace.Features.Remoting.Helpers
{
  public abstract class SnapshotComponentContainerZonesFilterBase
  {
    protected SnapshotComponentContainerZonesFilterBase(FullPartCatalogSet fullPartCatalogSet)
    {
    }

    protected abstract IEnumerable<Type> ZonesToFilter();
  }
}
