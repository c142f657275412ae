// Stand-in for the vendor platform's LineBreakChangeInfo: the line breaks that a formatting puts in a range.
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class LineBreakChangeInfo : WhitespaceChangeInfo
  {
    public LineBreakChangeInfo(int lineBreaksNum, int changeSettings, TextRange range) : base(new Whitespace(0, 0), 0, range)
    {
      LineBreaksNum = lineBreaksNum;
      ChangeSettings = changeSettings;
    }
    public int LineBreaksNum { get; }
    public int ChangeSettings { get; }
  }
}
