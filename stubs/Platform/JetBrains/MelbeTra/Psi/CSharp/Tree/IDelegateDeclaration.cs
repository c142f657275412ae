// Stand-in for the vendor platform's C# IDelegateDeclaration: a delegate declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface IDelegateDeclaration : IDeclaration
  {
  }
}
