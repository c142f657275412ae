// Stand-in for the vendor platform's IReferenceName (a node of the code model: no file is parsed here, so no such node is made).
namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IReferenceName : ICSharpTreeNode
  {
    string ShortName { get; }
    ICSharpIdentifier NameIdentifier { get; }
    JetBrains.MelbeTra.Psi.Resolve.IReference Reference { get; }
  }
}
