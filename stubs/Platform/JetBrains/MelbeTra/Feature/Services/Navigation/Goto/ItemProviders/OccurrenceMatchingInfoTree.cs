// Stand-in for the vendor platform's OccurrenceMatchingInfoTree: a found member as a node of the tree of a
// type's members, with the names it matched, its children and whether it is of the searched file.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public class OccurrenceMatchingInfoTree
  {
    public IList<object> Children { get; } = new List<object>();
    public IEnumerable<string> Names { get; set; }
    public bool FromSameFile { get; set; }
  }
}
