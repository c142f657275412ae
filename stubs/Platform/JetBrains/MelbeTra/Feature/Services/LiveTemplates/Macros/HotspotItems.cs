// Stand-in for the vendor platform's HotspotItems: the items that a macro offers for a hotspot, and how their lookup takes the focus.
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.MelbeTra.Feature.Services.Lookup;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  public class HotspotItems
  {
    public HotspotItems(IList<ILookupItem> items, LookupFocusBehaviour focusBehaviour = LookupFocusBehaviour.Soft)
    {
      Items = items;
      FocusBehaviour = focusBehaviour;
    }

    public IList<ILookupItem> Items { get; }
    public LookupFocusBehaviour FocusBehaviour { get; }
  }
}
