// Stand-in for the vendor platform's VB IClassBody: the members' part of a VB type's declaration (a node of the code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IClassBody : IVBTreeNode
  {
  }
}
