/*
 * An allocation inspection that aggregates small object heap allocation ticks, excluding closure
 * type names, and tags the suspicions as top SOH issues.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using DPA.Core.Model.Id;
using DPA.Core.Session.Impl.Stacktrace;
using DPA.Core.DataCollector.Dal;

namespace DPA.Core.Session.Impl.Inspections
{
  [UsedImplicitly]
  public class TopSohInspection : AllocationInspection
  {
    public TopSohInspection(Lifetime lifetime,
                            [NotNull] IDataEventsProvider dataEventsProvider,
                            [NotNull] IAsyncDataControllerGroup asyncDataControllerGroup,
                            SessionId sessionId,
                            [NotNull] CallstackForest callstackForest)
      : base(lifetime, dataEventsProvider, asyncDataControllerGroup, sessionId, callstackForest)
    {
    }

    protected override bool IsMatched(AllocationTick allocationTick)
    {
      // The closure marker check mirrors ClosureInspection's filter, so a small object heap tick
      // whose type name contains the marker is reported there and not here.
      return allocationTick.Tick.AllocationKind == DataCollector.Dal.AllocationTick.SohAllocationKind
             && !allocationTick.Tick.TypeName.Contains("<>c_");
    }

    protected override Model.IssueType Type => Model.IssueType.TopSoh;
  }
}
