// Stand-in for the profiler's timeline data layer (not here): ETWUnorderedManagedModule, a record of
// the collector's section of the managed modules it met.
using System.Runtime.InteropServices;

namespace JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Module
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct ETWUnorderedManagedModule
  {
  }
}
