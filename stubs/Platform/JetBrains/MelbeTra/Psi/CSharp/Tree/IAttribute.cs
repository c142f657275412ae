// Stand-in for the vendor platform's IAttribute: an attribute in C# source.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IAttribute : ITreeNode
  {
    ITypeElement Type { get; }
    /// <summary>The name of the attribute's type as written, null for an attribute that no file holds.</summary>
    IReferenceName Name => null;
    System.Collections.Generic.IList<ICSharpArgument> Arguments => new ICSharpArgument[0];
  }
}
