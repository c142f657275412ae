// Stand-in for the vendor platform's presenter of a combo box's item: the item's presentation,
// made on the lifetime of the combo box.
using JetBrains.Lifetimes;

namespace JetBrains.IDE.UI.Extensions
{
  public delegate TPresentation PresentComboItem<in TItem, out TPresentation>(Lifetime lifetime, TItem item, ComboItemProperties properties);
}
