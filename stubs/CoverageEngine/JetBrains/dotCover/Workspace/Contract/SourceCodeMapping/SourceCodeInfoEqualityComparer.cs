// Stand-in for the coverage core's comparers of source code regions: Full takes two regions as
// equal when their file and lines are.
using System;
using System.Collections.Generic;

namespace JetBrains.dotCover.Workspace.Contract.SourceCodeMapping
{
  public sealed class SourceCodeInfoEqualityComparer : IEqualityComparer<SourceCodeInfo>
  {
    public static readonly SourceCodeInfoEqualityComparer Full = new SourceCodeInfoEqualityComparer();

    public bool Equals(SourceCodeInfo x, SourceCodeInfo y) =>
      ReferenceEquals(x, y) || x != null && y != null && string.Equals(x.FilePath, y.FilePath, StringComparison.Ordinal) && x.StartLine == y.StartLine && x.EndLine == y.EndLine;

    public int GetHashCode(SourceCodeInfo obj) => (obj.FilePath, obj.StartLine, obj.EndLine).GetHashCode();
  }
}
