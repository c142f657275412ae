// Stand-in for the vendor platform's IndentRegionOperation: a change of the indent of a region, from its place to where it closes.
using JetBrains.MelbeTra.Psi.CodeStyle;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class IndentRegionOperation : FormatterOperation
  {
    public IndentRegionOperation(IndentOperationOffset position, IndentDelta indentDelta, int flags, IFormatterLanguage language, bool positionToClose)
    {
      Position = position;
      IndentDelta = indentDelta;
      Flags = flags;
      Language = language;
      PositionToClose = positionToClose;
    }
    public IndentOperationOffset Position { get; }
    public IndentDelta IndentDelta { get; }
    public int Flags { get; }
    public IFormatterLanguage Language { get; }
    public bool PositionToClose { get; }
  }

  /// <summary>The language of a formatter's operation, with its formatter.</summary>
  public interface IFormatterLanguage
  {
    ICodeFormatter Formatter { get; }
  }
}
