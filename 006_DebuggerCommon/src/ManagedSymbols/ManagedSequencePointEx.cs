using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  public static class ManagedSequencePointEx
  {
    /// <summary>The point's end line; its start line where the symbols give no valid end (none, or one before the start).</summary>
    public static int EndLineOrStartLineIfInvalid([NotNull] this IManagedSequencePoint point) =>
      point.EndLine > 0 && point.EndLine >= point.StartLine ? point.EndLine : point.StartLine;

    /// <summary>The point's end column; the end of the line where the symbols give none.</summary>
    public static int EndColumnOrMaxValue([NotNull] this IManagedSequencePoint point) => point.EndColumn > 0 ? point.EndColumn : int.MaxValue;
  }
}
