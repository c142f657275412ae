// Stand-in for the vendor platform's node of a call hierarchy of the calls from an element.
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes.Outgoing
{
  public class CallHierarchyOutgoingDeclaredElementNode : CallHierarchyNode
  {
    public CallHierarchyOutgoingDeclaredElementNode(DeclaredElementInstance<IDeclaredElement> element, CallHierarchyNode parent = null) : base(element, parent) { }
  }
}
