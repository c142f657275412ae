// Stand-in for the coverage core's set of attribute filters: code marked with one of their
// attributes is not covered.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.dotCover.Workspace.Contract.Filtering
{
  public sealed class AttributeFilterSet
  {
    public AttributeFilterSet(IEnumerable<AttributeFilter> excludeFilters)
    {
      ExcludeFilters = (excludeFilters ?? Enumerable.Empty<AttributeFilter>()).ToList();
    }

    public IReadOnlyList<AttributeFilter> ExcludeFilters { get; }
  }
}
