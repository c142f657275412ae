// Stand-in for the vendor platform's ICSharpStatement: a statement of C# code.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public interface ICSharpStatement : IStatement
  {
  }
}
