// Stand-in for the vendor platform's INullableMark: the nullable mark of a C# type, its '?' token.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface INullableMark : ICSharpTreeNode
  {
    ITokenNode Quest { get; }
  }
}
