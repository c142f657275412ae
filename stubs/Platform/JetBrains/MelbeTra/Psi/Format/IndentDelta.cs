// Stand-in for the vendor platform's IndentDelta: how an indent changes: by standard indents of a kind, and more whitespace.
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;

namespace JetBrains.MelbeTra.Psi.Format
{
  public readonly struct IndentDelta
  {
    public IndentDelta(int indentType, int standardIndentsDelta, Whitespace additionalDelta)
    {
      IndentType = indentType;
      StandardIndentsDelta = standardIndentsDelta;
      AdditionalDelta = additionalDelta;
    }
    public int IndentType { get; }
    public int StandardIndentsDelta { get; }
    public Whitespace AdditionalDelta { get; }
  }
}
