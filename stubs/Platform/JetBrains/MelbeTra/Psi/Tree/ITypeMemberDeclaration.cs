// Stand-in for the vendor platform's ITypeMemberDeclaration: the declaration of a member of a type.

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITypeMemberDeclaration : IDeclaration
  {
    /// <summary>The nearest type declaration that holds this one.</summary>
    ITypeDeclaration GetContainingTypeDeclaration()
    {
      for (var node = Parent; node != null; node = node.Parent)
        if (node is ITypeDeclaration typeDeclaration) return typeDeclaration;
      return null;
    }
  }
}
