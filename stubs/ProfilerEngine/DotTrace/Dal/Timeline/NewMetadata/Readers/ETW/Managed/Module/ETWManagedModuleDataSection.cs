// Stand-in for the profiler's timeline data layer (not here): the collector's section of the
// managed modules' data (names, paths).
namespace JetBrains.DotTrace.Dal.Timeline.NewMetadata.Readers.ETW.Managed.Module
{
  public class ETWManagedModuleDataSection
  {
  }
}
