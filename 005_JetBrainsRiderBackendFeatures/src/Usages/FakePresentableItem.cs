/*
 * A minimal presentable item that holds rich text and an image collection, which starts empty.
 * Clear does nothing, so neither the text nor the images are reset by it.
 */
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.UI.RichText;

namespace JetBrains.Rider.Backend.Features.Usages
{
  public class FakePresentableItem : IPresentableItem
  {
    public FakePresentableItem()
    {
      Images = new PresentableItemImageCollection();
    }

    public void Clear()
    {
    }

    public RichText RichText { get; set; }
    public PresentableItemImageCollection Images { get; }
  }
}
