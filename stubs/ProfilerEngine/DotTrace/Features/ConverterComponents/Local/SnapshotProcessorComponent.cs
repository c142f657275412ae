// Stand-in for the profiling engine's SnapshotProcessorComponent: holds the processing pipe of an
// opened snapshot.
using JetBrains.DotTrace.Features.ConverterComponents;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Data.Container.Pipeline;

namespace JetBrains.DotTrace.Features.ConverterComponents.Local
{
  public class SnapshotProcessorComponent
  {
    public SnapshotProcessorComponent(Lifetime lifetime, ISnapshotProcessorPipelineBuilder snapshotProcessorPipelineBuilder)
    {
      ProcessingPipe = snapshotProcessorPipelineBuilder.Build(lifetime);
    }

    public ProcessingPipe ProcessingPipe { get; }
  }
}
