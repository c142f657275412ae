namespace JetBrains.Profiler.Configurations.Unix
{
  // The nodes that the configuration templates name for Linux and macOS (ConfigurationsStore.Templates).
  internal class Sampling : SamplingUnix { }
  internal class SamplingExperimental : SamplingUnixExperimental { }
  internal class Tracing : TracingUnix { }
  internal class Timeline : TimelineUnix { }
  internal class MonoTimeline : Configurations.MonoTimeline { }
  internal class UnityTimeline : Configurations.UnityTimeline { }
  internal class MemoryFull : Windows.Memory { }
  internal class MemorySampled : Windows.Memory { }
}
