/*
 * Abstract base for filters that require a non-null name and leave asynchronous FilterData
 * production to subclasses.
 */
using System;
using System.Threading.Tasks;
using JetBrains.DotTrace.Features.Filtration.InstantiatedFilters;
using JetBrains.Annotations;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public abstract class Filter : IFilter
  {
    public abstract Task<FilterData> GetData();

    protected Filter([NotNull] string filterName)
    {
      Name = filterName ?? throw new ArgumentNullException(nameof(filterName));
    }
    public string Name { get; }
  }
}
