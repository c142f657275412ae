// Stand-in for the vendor platform's ILexerFactory: makes a language's lexer of a text.
using JetBrains.Text;

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public interface ILexerFactory
  {
    ILexer CreateLexer(IBuffer buffer);
  }
}
