// Stand-in for the vendor platform's IVBTypeName: a type's name as Visual Basic code writes it.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBTypeName : ITreeNode
  {
    string ShortName { get; }
  }
}
