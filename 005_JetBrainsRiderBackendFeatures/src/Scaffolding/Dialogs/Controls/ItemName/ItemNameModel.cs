/*
 * Holds the scaffolded item's name as an observable property, seeded with the name passed to the
 * constructor.
 */
using JetBrains.DataFlow;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName
{
  public class ItemNameModel
  {
    public IProperty<string> ItemName { get; } = new Property<string>("ItemName");

    public ItemNameModel(string itemName)
    {
      ItemName.SetValue(itemName);
    }
  }
}
