// Stand-in for the vendor platform's ITypeDeclaration: the declaration of a type, with its members' declarations.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITypeDeclaration : IDeclaration
  {
    string CLRName { get; }
    /// <summary>The type that the declaration declares.</summary>
    new ITypeElement DeclaredElement => ((IDeclaration)this).DeclaredElement as ITypeElement;
    IEnumerable<ITypeMemberDeclaration> MemberDeclarations { get; }
    /// <summary>The declarations of the types nested in this one.</summary>
    IEnumerable<ITypeDeclaration> TypeDeclarations { get; }
  }
}
