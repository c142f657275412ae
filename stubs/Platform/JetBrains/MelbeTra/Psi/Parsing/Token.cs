// Stand-in for the vendor platform's Token: a token of a lexer's buffer: its type and range.

namespace JetBrains.MelbeTra.Psi.Parsing
{
  public readonly struct Token
  {
    public Token(TokenNodeType type, int start, int end)
    {
      Type = type;
      Start = start;
      End = end;
    }

    public TokenNodeType Type { get; }
    public int Start { get; }
    public int End { get; }
  }
}
