// Stand-in for the vendor platform's C# IMemberOwnerDeclaration: a declaration that holds members (a type).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IMemberOwnerDeclaration : ICSharpDeclaration
  {
  }
}
