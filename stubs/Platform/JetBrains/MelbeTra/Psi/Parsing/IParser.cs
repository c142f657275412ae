// Stand-in for the vendor platform's IParser: builds the syntax tree of a lexer's tokens.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public interface IParser
  {
    IFile ParseFile();
  }
}
