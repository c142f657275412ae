using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  public static class ManagedSymbolDocumentEx
  {
    /// <summary>
    /// The methods and sequence points a breakpoint at the line (and column, when it is above 0) of
    /// the document binds to. The points whose lines hold the line are taken; when none does, those
    /// of the nearest line below it. A column picks the points whose span holds it. Unless the
    /// breakpoint is for every method of the line, only the innermost method (the one whose points
    /// span the fewest lines, a lambda in its statement) is bound.
    /// </summary>
    [NotNull]
    public static IEnumerable<Tuple<IManagedSymbolMethod, IManagedSequencePoint[]>> ResolveBestMethodAndSequencePoints(
      [NotNull] this IManagedSymbolDocument document, int line, int column, bool isMultiMethodBreakpoint)
    {
      var points = document.Methods
        .SelectMany(method => method.SequencePoints.Where(x => !x.IsHidden && x.Document.Url.OriginUrl == document.Url.OriginUrl).Select(x => (method, point: x)))
        .ToList();
      var onLine = points.Where(x => x.point.StartLine <= line && line <= x.point.EndLine).ToList();
      if (onLine.Count == 0)
      {
        var next = points.Where(x => x.point.StartLine > line).Select(x => x.point.StartLine).DefaultIfEmpty(-1).Min();
        onLine = points.Where(x => x.point.StartLine == next).ToList();
      }

      if (column > 0)
      {
        var inColumn = onLine.Where(x => ContainsColumn(x.point, line, column)).ToList();
        if (inColumn.Count > 0)
          onLine = inColumn;
      }

      var byMethod = onLine
        .GroupBy(x => x.method)
        .Select(x => Tuple.Create(x.Key, x.Select(y => y.point).OrderBy(y => y.Offset).ToArray()))
        .ToList();
      if (isMultiMethodBreakpoint || byMethod.Count <= 1)
        return byMethod;
      return byMethod.OrderBy(x => x.Item2.Max(y => y.EndLine) - x.Item2.Min(y => y.StartLine))
        .ThenByDescending(x => x.Item2.Min(y => y.StartColumn))
        .Take(1)
        .ToList();
    }

    private static bool ContainsColumn(IManagedSequencePoint point, int line, int column)
    {
      var afterStart = line > point.StartLine || column >= point.StartColumn;
      var beforeEnd = line < point.EndLine || column <= point.EndColumn;
      return afterStart && beforeEnd;
    }
  }
}
