// Stand-in for the profiling engine's ISnapshotProcessorPipelineBuilder: makes the pipe that
// processes (converts) an opened snapshot.
using JetBrains.Lifetimes;
using JetBrains.Profiler.Data.Container.Pipeline;

namespace JetBrains.DotTrace.Features.ConverterComponents
{
  public interface ISnapshotProcessorPipelineBuilder
  {
    ProcessingPipe Build(Lifetime lifetime);
  }
}
