// Stand-in for the vendor platform's GotoMerger: merges the found items that stand for one place.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.Misc
{
  public class GotoMerger
  {
    /// <summary>Drops each item whose occurrence an earlier item already holds.</summary>
    public void MergeItems(List<PresentableGotoItem> items)
    {
      var seen = new HashSet<IOccurrence>();
      items.RemoveAll(item => item.Occurrence != null && !seen.Add(item.Occurrence));
    }
  }
}
