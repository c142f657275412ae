using JetBrains.Annotations;
#if HARVESTING
using ResourceKey = System.String;
#endif

namespace JetBrains.Profiler.Configurations
{
  internal class Tracing : TracingBase<TracingMeterKinds>
  {
  }
}
