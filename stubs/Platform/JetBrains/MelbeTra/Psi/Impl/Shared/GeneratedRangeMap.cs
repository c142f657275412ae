// Stand-in for the vendor platform's GeneratedRangeMap: which ranges of code generated from a file
// (a Razor page's C#) come from which ranges of the file.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi.Impl.Shared
{
  public class GeneratedRangeMap
  {
    public GeneratedRangeMap(IEnumerable<(TreeTextRange Generated, TreeTextRange Original)> ranges) { Ranges = ranges.ToList(); }

    public IReadOnlyList<(TreeTextRange Generated, TreeTextRange Original)> Ranges { get; }
  }
}
