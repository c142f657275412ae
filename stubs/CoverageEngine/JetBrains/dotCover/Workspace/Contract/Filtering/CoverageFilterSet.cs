// Stand-in for the coverage core's set of coverage filters: what is covered and what is not.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.dotCover.Workspace.Contract.Filtering
{
  public sealed class CoverageFilterSet
  {
    public CoverageFilterSet(IEnumerable<CoverageFilter> includeFilters, IEnumerable<CoverageFilter> excludeFilters)
    {
      IncludeFilters = (includeFilters ?? Enumerable.Empty<CoverageFilter>()).ToList();
      ExcludeFilters = (excludeFilters ?? Enumerable.Empty<CoverageFilter>()).ToList();
    }

    public IReadOnlyList<CoverageFilter> IncludeFilters { get; }
    public IReadOnlyList<CoverageFilter> ExcludeFilters { get; }
  }
}
