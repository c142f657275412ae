// Stand-in for the vendor platform's IntentionsBulbItems: the items of the bulb menu that the providers collect.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Items;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class IntentionsBulbItems
  {
    private readonly List<BulbMenuItem> myItems = new List<BulbMenuItem>();

    public void AddItem(BulbMenuItem item) => myItems.Add(item);

    public IEnumerable<BulbMenuItem> CollectAllBulbMenuItemsToRepost() => myItems;
  }
}
