// Stand-in for the vendor platform's INamespaceDeclaration: a namespace's declaration in a file, by its qualified name.

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface INamespaceDeclaration : IDeclaration
  {
    string QualifiedName { get; }
  }
}
