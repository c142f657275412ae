// Stand-in for the profiling engine's IInstantiatedClearableFilter: a filter that can be cleared.
namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedClearableFilter : IInstantiatedFilter
  {
  }
}
