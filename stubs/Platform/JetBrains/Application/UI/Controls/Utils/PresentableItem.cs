// Stand-in for the vendor platform's PresentableItem: the text and images a presenter fills in for an item.
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.Controls.Utils
{
  public class PresentableItem : IPresentableItem
  {
    public RichText RichText { get; set; } = new RichText();
    public PresentableItemImageCollection Images { get; } = new PresentableItemImageCollection();

    public void Clear()
    {
      RichText = new RichText();
      Images.Clear();
    }
  }
}
