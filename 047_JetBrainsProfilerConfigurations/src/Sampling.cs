using JetBrains.Annotations;
using JetBrains.Profiler.Windows.Api;
#if HARVESTING
using ResourceKey = System.String;
#endif

namespace JetBrains.Profiler.Configurations
{
  internal class Sampling : SamplingBase<SamplingMeterKinds>
  {
  }
}
