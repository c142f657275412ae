using JetBrains.Annotations;
#if HARVESTING
using ResourceKey = System.String;
#endif

namespace JetBrains.Profiler.Configurations
{
  public class SamplingUnix : SamplingBase<SamplingMeterKindsUnix>
  {
  }
}
