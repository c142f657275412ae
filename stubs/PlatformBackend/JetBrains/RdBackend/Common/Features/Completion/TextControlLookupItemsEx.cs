// Stand-in for the vendor platform's lookup of the items of an editor's completion session by the ids
// that the IDE knows them by: the completion host keeps them on the editor (no session runs here).
using System.Collections.Generic;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Completion
{
  public static class TextControlLookupItemsEx
  {
    public static readonly Key<IList<ILookupItem>> LookupItemsKey = new Key<IList<ILookupItem>>("CompletionLookupItems");

    public static ILookupItem GetLookupItemByIndex(this ITextControl textControl, int index)
    {
      var items = textControl.GetData(LookupItemsKey);
      return items != null && index >= 0 && index < items.Count ? items[index] : null;
    }
  }
}
