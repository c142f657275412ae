// Stand-in for the profiling engine's list of top methods.
using System.Collections.Generic;

namespace JetBrains.DotTrace.Features.TopMethods
{
  public sealed class TopMethodsList
  {
    public TopMethodsList(IReadOnlyList<TopMethodsListItem> items) { Items = items; }
    public IReadOnlyList<TopMethodsListItem> Items { get; }
  }
}
