// Stand-in for the vendor platform's strategies of the call hierarchy's directions: the usages that
// are calls to an element, or the calls in its body, as the code model finds them (none here: its
// stand-in resolves nothing).
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Strategy
{
  public sealed class IncomingCallsStrategy : CallGraphTreeStrategyBase
  {
    public IncomingCallsStrategy(CallHierarchyNode root) : base(root) { }
    protected override IEnumerable<CallHierarchyNode> FindCalls(CallHierarchyNode node, IProgressIndicator progress) => Enumerable.Empty<CallHierarchyNode>();
  }

  public sealed class OutgoingCallsStrategy : CallGraphTreeStrategyBase
  {
    public OutgoingCallsStrategy(CallHierarchyNode root) : base(root) { }
    protected override IEnumerable<CallHierarchyNode> FindCalls(CallHierarchyNode node, IProgressIndicator progress) => Enumerable.Empty<CallHierarchyNode>();
  }
}
