// Stand-in for the vendor platform's IndicatorState: the state of the solution-wide analysis'
// indicator, a base state in the low five bits and flags above them.
using System;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Indicator
{
  [Flags]
  public enum IndicatorState
  {
    DEFAULT = 0,
    IN_PROGRESS = 1,
    CACHE_LOAD_IN_PROGRESS = 2,
    ANALYZING_CHANGES = 3,
    DISABLED = 4,
    CACHE_LOCKED = 5,
    HIGHLIGHTER_IS_MISSING = 6,
    PAUSED = 7,
    CACHE_LOAD_PAUSED = 8,
    CACHE_LOAD_WAITING = 9,
    ERRORS = 0x20,
    WARNINGS = 0x40,
    INTERRUPTED = 0x80
  }
}
