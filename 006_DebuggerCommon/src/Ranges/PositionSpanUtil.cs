using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;

namespace Debugger.Common.Ranges
{
  public static class PositionSpanUtil
  {
    /// <summary>The span of source the method's sequence points cover (hidden ones aside); null when they cover none.</summary>
    public static PositionSpan? GetMethodRange([NotNull] this IReadOnlyList<IManagedSequencePoint> sequencePoints)
    {
      var points = sequencePoints.Where(x => !x.IsHidden).ToList();
      if (points.Count == 0)
        return null;
      var first = points.OrderBy(x => x.StartLine).ThenBy(x => x.StartColumn).First();
      var last = points.OrderBy(x => x.EndLine).ThenBy(x => x.EndColumn).Last();
      return new PositionSpan(first.StartLine, first.StartColumn, last.EndLine, last.EndColumn);
    }

  }
}
