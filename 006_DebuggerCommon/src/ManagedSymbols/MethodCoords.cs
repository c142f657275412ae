using System.Linq;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>Where a method's code starts in its document: the first sequence point that is not hidden (line 0 when it has none).</summary>
  public readonly struct MethodCoords
  {
    private MethodCoords(int startLine, int startColumn)
    {
      StartLine = startLine;
      StartColumn = startColumn;
    }

    public int StartLine { get; }

    public int StartColumn { get; }

    public static MethodCoords Create([NotNull] IManagedSymbolMethod method) =>
      method.SequencePoints.FirstOrDefault(x => !x.IsHidden) is { } point ? new MethodCoords(point.StartLine, point.StartColumn) : new MethodCoords(0, 0);
  }
}
