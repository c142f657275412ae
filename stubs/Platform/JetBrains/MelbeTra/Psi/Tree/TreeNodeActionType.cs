// Stand-in for the vendor platform's TreeNodeActionType: what a walk over the nodes does with a node.

namespace JetBrains.MelbeTra.Psi.Tree
{
  public enum TreeNodeActionType
  {
    ACCEPT,
    CONTINUE,
    IGNORE
  }
}
