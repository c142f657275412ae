// Stand-in for the vendor platform's EdgeDirection: which code related to a range is added to its code.
using System;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  [Flags]
  public enum EdgeDirection
  {
    None = 0,
    /// <summary>The member that holds the range, to inspect it whole.</summary>
    Inspect = 1 << 0,
    /// <summary>The code that uses the range, read from the range back to where it is declared.</summary>
    DownstreamBackward = 1 << 1,
    All = Inspect | DownstreamBackward
  }
}
