// Stand-in for the vendor platform's GotoItemsConsumer: what takes the items a search by name found.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.GotoByName;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.Goto.ItemProviders
{
  public delegate void GotoItemsConsumer(IEnumerable<PresentableGotoItem> items, GotoByNameController.AddItemsBehavior behavior);
}
