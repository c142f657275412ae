using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Goto
{
  /// <summary>
  /// Keeps the items that the searches found, under the key of their search, so that the frontend
  /// can come back to an item it was sent: the search-everywhere preview asks for the range of its
  /// name.
  /// </summary>
  [SolutionComponent]
  public class GotoHost
  {
    private readonly object myLock = new object();
    private readonly Dictionary<string, Dictionary<int, JetPopupMenuItem>> myItemsByKey = new Dictionary<string, Dictionary<int, JetPopupMenuItem>>();
    private readonly Dictionary<JetPopupMenuItem, int> myIds = new Dictionary<JetPopupMenuItem, int>();

    /// <summary>Registers a found item under the key of its search.</summary>
    public void CreateSemanticModelItem(string frontendName, JetPopupMenuItem item)
    {
      lock (myLock)
      {
        if (!myItemsByKey.TryGetValue(frontendName, out var items))
          myItemsByKey[frontendName] = items = new Dictionary<int, JetPopupMenuItem>();
        items[GetId(item)] = item;
      }
    }

    /// <summary>The item as the frontend gets it: its id and the text of its menu row.</summary>
    public SearchItemData CreateLookupItem(JetPopupMenuItem item)
    {
      int id;
      lock (myLock)
        id = GetId(item);
      return new SearchItemData(id, item.Descriptor?.Text ?? GetOccurrence(item)?.DumpToString() ?? "");
    }

    /// <summary>The range of the name of the item's declaration; null for an item that no search of the key found.</summary>
    public RdTextRange GetSearchItemDataRange(string key, SearchItemData searchItemData)
    {
      JetPopupMenuItem item;
      lock (myLock)
      {
        if (!myItemsByKey.TryGetValue(key, out var items) || !items.TryGetValue(searchItemData.Id, out item))
          return null;
      }

      var declaration = GetOccurrence(item)?.GetDeclaredElement()?.GetDeclarations().FirstOrDefault();
      if (declaration == null)
        return null;
      var range = declaration.GetNameRange();
      return new RdTextRange(range.StartOffset.Offset, range.EndOffset.Offset);
    }

    private int GetId(JetPopupMenuItem item)
    {
      if (!myIds.TryGetValue(item, out var id))
        myIds[item] = id = myIds.Count;
      return id;
    }

    /// <summary>The occurrence of a menu row: its key, or the goto item that a controller's row pairs with its description.</summary>
    private static IOccurrence GetOccurrence(JetPopupMenuItem item) => item.Key switch
    {
      IOccurrence occurrence => occurrence,
      (JetPopupMenuItem _, PresentableGotoItem gotoItem) => gotoItem.Occurrence,
      _ => null
    };
  }
}
