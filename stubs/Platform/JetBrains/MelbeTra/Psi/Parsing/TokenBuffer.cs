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

    public string Buffer { get; }
    public int Count => myTokens.Count;
    public Token this[int index] => myTokens[index];

    /// <summary>The index of the token at the offset, or -1.</summary>
    public int FindTokenAt(int offset) => myTokens.FindIndex(token => token.Start <= offset && offset < token.End);
  }
}
