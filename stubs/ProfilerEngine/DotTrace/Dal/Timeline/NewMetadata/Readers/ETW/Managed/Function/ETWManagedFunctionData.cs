// Stand-in for the profiler's timeline data layer (not here): ETWManagedFunctionData, a record of the collector's
// section of the managed functions it met.
using System.Runtime.InteropServices;

namespace JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Function
{
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct ETWManagedFunctionData
  {
  }
}
