// Stand-in for the vendor platform's helpers of lexers: a lexer whose tokens are kept.
using JetBrains.MelbeTra.Psi.CachingLexers;

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public static class LexerEx
  {
    public static CachingLexer ToCachingLexer(this ILexer lexer) => new CachingLexer(lexer.TokenBuffer);

    /// <summary>The factory's lexer over the text, with its tokens kept.</summary>
    public static CachingLexer CreateCachingLexer(this ILexerFactory factory, JetBrains.Text.IBuffer buffer) => factory.CreateLexer(buffer).ToCachingLexer();
  }
}
