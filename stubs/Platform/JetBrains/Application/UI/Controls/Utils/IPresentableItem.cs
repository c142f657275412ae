// Stand-in for the vendor platform's IPresentableItem: what a presenter fills in for an item of a
// tree or list: its text and images.
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.Controls.Utils
{
  public interface IPresentableItem
  {
    RichText RichText { get; set; }
    PresentableItemImageCollection Images { get; }
    void Clear();
  }
}
