// Stand-in for the profiler's flags of a module loaded in a profiled process.
using System;

namespace JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat
{
  [Flags]
  public enum ModuleStatFlags
  {
    None = 0,
    IsIncluded = 1,
    HasPdb = 2
  }
}
