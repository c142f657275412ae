// Stand-in for the vendor platform's C# IDestructorDeclaration: a destructor declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IDestructorDeclaration : ICSharpDeclaration
  {
    IBlock Body { get; }
    ITokenNode Tilde { get; }
  }
}
