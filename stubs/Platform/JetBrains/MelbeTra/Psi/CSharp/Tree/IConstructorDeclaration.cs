// Stand-in for the vendor platform's C# IConstructorDeclaration: a constructor declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IConstructorDeclaration : ICSharpDeclaration
  {
    IBlock Body { get; }
    ITreeNode TypeName { get; }
  }
}
