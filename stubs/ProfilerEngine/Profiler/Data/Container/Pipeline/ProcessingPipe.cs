// Stand-in for the profiling engine's ProcessingPipe: the state of the processing (conversion) of
// an opened snapshot, and whether it goes on despite warnings.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.Profiler.Data.Container.Pipeline
{
  public sealed class ProcessingPipe
  {
    public DataProvider<ProcessingState> State { get; } = new DataProvider<ProcessingState>();
    public DataProvider<bool> ActivateDespiteWarnings { get; } = new DataProvider<bool> { Value = false };
  }

  public sealed class ProcessingState
  {
    public ProcessingState(bool isFinished, bool success, string description)
    {
      IsFinished = isFinished;
      Success = success;
      Description = description;
    }

    public bool IsFinished { get; }
    public bool Success { get; }
    public string Description { get; }
    public override string ToString() => Description;
  }
}
