// Stand-in for the vendor platform's TokenBuffer: the tokens of a text, in order, and the text.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public class TokenBuffer
  {
    private readonly List<Token> myTokens;

    public TokenBuffer(string text, IEnumerable<Token> tokens)
    {
      Buffer = text;
      myTokens = new List<Token>(tokens);
    }

    /// <summary>The tokens that the lexer reads.</summary>
    public TokenBuffer(ILexer lexer) : this(lexer.TokenBuffer.Buffer, lexer.TokenBuffer.myTokens) { }

    public string Buffer { get; }

    /// <summary>A lexer over the buffer's tokens.</summary>
    public ILexer CreateLexer() => new BufferLexer(this);

    private sealed class BufferLexer : ILexer
    {
      public BufferLexer(TokenBuffer buffer) { TokenBuffer = buffer; }
      public TokenBuffer TokenBuffer { get; }
    }
    public int Count => myTokens.Count;
    public Token this[int index] => myTokens[index];

    /// <summary>The index of the token at the offset, or -1.</summary>
    public int FindTokenAt(int offset) => myTokens.FindIndex(token => token.Start <= offset && offset < token.End);
  }
}
