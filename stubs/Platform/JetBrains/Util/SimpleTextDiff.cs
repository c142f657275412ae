// Stand-in for the vendor platform's SimpleTextDiff: a change of a text file by lines: from a line
// on, some lines (as they were) are replaced by others. Applying it to lines that differ from the old
// ones is a conflict.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public sealed class SimpleTextDiff
  {
    public SimpleTextDiff(int startLine, IReadOnlyList<string> oldLines, IReadOnlyList<string> newLines)
    {
      StartLine = startLine;
      OldLines = oldLines;
      NewLines = newLines;
    }

    public int StartLine { get; }
    public IReadOnlyList<string> OldLines { get; }
    public IReadOnlyList<string> NewLines { get; }

    /// <summary>The lines with the change made; throws a conflict where they do not hold the old lines there.</summary>
    public List<string> Apply(IReadOnlyList<string> lines)
    {
      if (StartLine < 0 || StartLine + OldLines.Count > lines.Count || !lines.Skip(StartLine).Take(OldLines.Count).SequenceEqual(OldLines))
        throw new SimpleTextDiffConflictException($"The text does not hold the changed lines at line {StartLine}");
      return lines.Take(StartLine).Concat(NewLines).Concat(lines.Skip(StartLine + OldLines.Count)).ToList();
    }
  }
}
