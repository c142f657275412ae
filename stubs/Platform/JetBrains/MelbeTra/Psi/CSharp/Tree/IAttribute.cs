// Stand-in for the vendor platform's IAttribute: an attribute in C# source.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IAttribute : ITreeNode
  {
    ITypeElement Type { get; }
  }
}
