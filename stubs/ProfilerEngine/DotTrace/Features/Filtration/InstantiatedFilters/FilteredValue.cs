// Stand-in for the profiling engine's value that a filter lets through, as it is shown.
namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public sealed class FilteredValue
  {
    public FilteredValue(string presentableValue) { PresentableValue = presentableValue; }
    public string PresentableValue { get; }
  }
}
