// Stand-in for the vendor platform's ICSharpTypeDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpTypeDeclaration : ICSharpDeclaration, ITypeDeclaration
  {
    ITokenNode TypeDeclarationKeyword { get; }
    System.Collections.Generic.IList<IAttribute> Attributes => new IAttribute[0];
  }
}
