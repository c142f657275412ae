// Stand-in for the vendor platform's EdgeDirection: which code related to a range is added to its code.
using System;

namespace JetBrains.MelbeTra.Feature.Services.AI.Explain
{
  [Flags]
  public enum EdgeDirection
  {
    None = 0,
    /// <summary>The member that holds the range, to inspect it whole.</summary>
    Inspect = 1 << 0
  }
}
