/*
 * An allocation inspection that aggregates only large object heap allocation ticks and tags the
 * resulting suspicions as LOH issues.
 */
using DPA.Core.DataCollector.Dal;
using DPA.Core.Model.Id;
using DPA.Core.Session.Impl.Stacktrace;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace DPA.Core.Session.Impl.Inspections
{
  [UsedImplicitly]
  public class LohInspection : AllocationInspection
  {
    public LohInspection(Lifetime lifetime,
                         [NotNull] IDataEventsProvider dataEventsProvider,
                         [NotNull] IAsyncDataControllerGroup asyncDataControllerGroup,
                         SessionId sessionId,
                         [NotNull] CallstackForest callstackForest)
      : base(lifetime, dataEventsProvider, asyncDataControllerGroup, sessionId, callstackForest)
    {
    }

    protected override bool IsMatched(AllocationTick allocationTick)
    {
      // Matching depends only on the allocation kind constant, not on the type name. Closure types
      // allocated on the large object heap are therefore counted here as well.
      return allocationTick.Tick.AllocationKind == DataCollector.Dal.AllocationTick.LohAllocationKind;
    }

    protected override Model.IssueType Type => Model.IssueType.Loh;
  }
}
