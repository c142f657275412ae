// Stand-in for the vendor platform's IWhitespaceChecker: which nodes of a tree are whitespace.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.CodeStyle
{
  public interface IWhitespaceChecker
  {
    bool IsWhitespaceToken(ITokenNode token);
  }
}
