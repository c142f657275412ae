// Stand-in for the vendor platform's collector of a completion session's items: a plain list.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public class ItemsCollector : IItemsCollector
  {
    private readonly List<ILookupItem> myItems = new List<ILookupItem>();

    public IEnumerable<ILookupItem> Items => myItems;
    public void Add(ILookupItem item) => myItems.Add(item);
    public void Remove(ILookupItem item) => myItems.Remove(item);
  }
}
