// Stand-in for the vendor platform's CallHierarchyNode: a node of a call hierarchy: an element of the
// code and the node it was found from.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Features.Inspections.CallHierarchy.Model.Nodes
{
  public abstract class CallHierarchyNode
  {
    protected CallHierarchyNode(DeclaredElementInstance<IDeclaredElement> element, CallHierarchyNode parent)
    {
      Element = element;
      Parent = parent;
    }

    public DeclaredElementInstance<IDeclaredElement> Element { get; }
    public CallHierarchyNode Parent { get; }
    public override string ToString() => Element.Element.ShortName;
  }
}
