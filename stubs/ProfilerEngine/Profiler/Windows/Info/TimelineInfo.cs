// Stand-in for the profiling engine's TimelineInfo: the settings of a timeline session.
using JetBrains.Profiler.Configuration.Info;

namespace JetBrains.Profiler.Windows.Info
{
  public class TimelineInfo : IInfo
  {
    public bool EnableTpl { get; set; }
    public bool StartImmediately { get; set; }
    public int SamplesPerSec { get; set; }
    public bool ProfileNative { get; set; }
    public bool EnableNativeAllocations { get; set; }
    public bool EnableSampleNativeAllocations { get; set; }
    public int SampleNativeAllocationsInKb { get; set; }
    public bool CollectUnreleasedNativeAllocations { get; set; }
    public bool EnableDebugOutput { get; set; }
    public bool LoadPdb { get; set; }
    public bool AllowBackgroundLoadPdb { get; set; }
  }
}
