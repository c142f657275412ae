// Stand-in for the profiling engine's SnapshotConversionFlags: how a snapshot is converted when
// it is opened.
using System;

namespace JetBrains.DotTrace.DataStructures.Other
{
  [Flags]
  public enum SnapshotConversionFlags
  {
    None = 0
  }
}
