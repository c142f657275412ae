// Stand-in for the profiling engine's IHaveUserInputs: a part of a snapshot's view whose user input
// (a filter choice) is told through its signal.
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Features.Filtration
{
  public interface IHaveUserInputs
  {
    IDataSignal AttributedSignal { get; }
  }
}
