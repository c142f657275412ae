// Stand-in for the vendor platform's IItemsCollector: the items that a completion session's providers give.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion
{
  public interface IItemsCollector
  {
    IEnumerable<ILookupItem> Items { get; }
    void Add(ILookupItem item);
    void Remove(ILookupItem item);
  }
}
