// Stand-in for the profiling engine's IInstantiatedToggleFilter: a filter that is on or off.
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedToggleFilter<TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
  }
}
