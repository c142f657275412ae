// Stand-in for the vendor platform's INullableTypeUsage: a C# type written with a nullable mark (T?).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface INullableTypeUsage : ICSharpTreeNode
  {
    INullableMark NullableMark { get; }
  }
}
