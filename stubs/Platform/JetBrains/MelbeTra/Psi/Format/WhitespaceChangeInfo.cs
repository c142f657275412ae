// Stand-in for the vendor platform's WhitespaceChangeInfo: the whitespace that a formatting puts in a range (aligned in columns with others of the same id).
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class WhitespaceChangeInfo : FormatterOperation
  {
    public WhitespaceChangeInfo(Whitespace whitespace, int alignInColumnsId, TextRange range)
    {
      Whitespace = whitespace;
      AlignInColumnsId = alignInColumnsId;
      Range = range;
    }
    public Whitespace Whitespace { get; }
    public int AlignInColumnsId { get; }
    public TextRange Range { get; }
  }
}
