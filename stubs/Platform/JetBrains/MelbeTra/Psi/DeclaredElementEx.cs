// Stand-in for the vendor platform's helpers of declared elements. The compiled assemblies' documentation files are not read here, so elements have no XML documentation but that of their declarations.
// An element's declarations are those of an element that knows them (the stand-in's code model has no source declarations otherwise).
using System.Collections.Generic;
using System.Xml;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclarationsOwner
  {
    IList<IDeclaration> GetDeclarations();
  }

  public static class DeclaredElementEx
  {
    public static XmlNode GetXMLDoc(this IDeclaredElement element, bool inherit) => null;

    /// <summary>The type that declares the member: that of the type declaration around its first declaration, or null.</summary>
    public static ITypeElement GetContainingType(this ITypeMember member)
    {
      var declarations = member.GetDeclarations();
      return declarations.Count == 0 ? null : declarations[0].GetContainingNode<ITypeDeclaration>()?.DeclaredElement as ITypeElement;
    }

    public static IList<IDeclaration> GetDeclarations(this IDeclaredElement element) =>
      element is IDeclarationsOwner owner ? owner.GetDeclarations() : new IDeclaration[0];
  }
}
