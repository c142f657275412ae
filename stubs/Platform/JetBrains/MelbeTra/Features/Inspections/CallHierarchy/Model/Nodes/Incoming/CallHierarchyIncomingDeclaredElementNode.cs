// Stand-in for the vendor platform's node of a call hierarchy of the calls to an element.
using JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes.Incoming
{
  public class CallHierarchyIncomingDeclaredElementNode : CallHierarchyNode
  {
    public CallHierarchyIncomingDeclaredElementNode(DeclaredElementInstance<IDeclaredElement> element, CallHierarchyNode parent = null) : base(element, parent) { }
  }
}
