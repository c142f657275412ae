// Stand-in for the coverage core's set of attribute filters.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.dotCover.Workspace.Contract.Filtering
{
  public sealed class AttributeFilterSet
  {
    public AttributeFilterSet(IEnumerable<AttributeFilter> filters)
    {
      Filters = (filters ?? Enumerable.Empty<AttributeFilter>()).ToList();
    }

    public IReadOnlyList<AttributeFilter> Filters { get; }
  }
}
