// Stand-in for the vendor platform's CachingLexer: the tokens of an editor's text, kept between edits.
using JetBrains.MelbeTra.Psi.Parsing;

namespace JetBrains.MelbeTra.Psi.CachingLexers
{
  public class CachingLexer : ILexer
  {
    public CachingLexer(TokenBuffer tokenBuffer) { TokenBuffer = tokenBuffer; }

    public TokenBuffer TokenBuffer { get; }
  }
}
