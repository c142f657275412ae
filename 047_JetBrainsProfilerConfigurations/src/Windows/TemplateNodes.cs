namespace JetBrains.Profiler.Configurations.Windows
{
  // The nodes that the configuration templates name for Windows (ConfigurationsStore.Templates):
  // each is the option set of its kind, so a template is offered where its node stands in the tree.
  internal class Sampling : Configurations.Sampling { }
  internal class Tracing : Configurations.Tracing { }
  internal class LineByLine : Configurations.LineByLine { }
  internal class Timeline : Configurations.Timeline { }
  internal class MonoTimeline : Configurations.MonoTimeline { }
  internal class UnityTimeline : Configurations.UnityTimeline { }
  internal class MemoryFull : Memory { }
  internal class MemorySampled : Memory { }
}
