/*
 * An allocation inspection that reports ticks whose type name contains a fixed marker, tagging the
 * resulting suspicions as closure issues.
 */
using DPA.Core.Model.Id;
using DPA.Core.Session.Impl.Stacktrace;
using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace DPA.Core.Session.Impl.Inspections
{
  [UsedImplicitly]
  public class ClosureInspection : AllocationInspection
  {
    public ClosureInspection(Lifetime lifetime,
                             [NotNull] IDataEventsProvider dataEventsProvider,
                             [NotNull] IAsyncDataControllerGroup asyncDataControllerGroup,
                             SessionId sessionId,
                             [NotNull] CallstackForest callstackForest)
      : base(lifetime, dataEventsProvider, asyncDataControllerGroup, sessionId, callstackForest)
    {
    }

    protected override bool IsMatched(AllocationTick allocationTick)
    {
      // Ordinal substring test anywhere in the name, regardless of allocation kind. A type name
      // without the marker is ignored.
      return allocationTick.Tick.TypeName.Contains("<>c_");
    }

    protected override Model.IssueType Type => Model.IssueType.Closure;
  }
}
