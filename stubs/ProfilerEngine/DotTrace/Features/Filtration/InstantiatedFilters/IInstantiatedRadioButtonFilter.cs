// Stand-in for the profiling engine's IInstantiatedRadioButtonFilter: one choice of a group of
// filters, whether it is chosen and its payload.
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedRadioButtonFilter<TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
    IDataProvider<bool> IsEnabled { get; }
    IDataProvider<PresentablePayload<TPayload>> PayloadProvider { get; }
  }
}
