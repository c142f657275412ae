// Stand-in for the vendor platform's PresentableItemImageCollection: the images of a presentable item.
using System.Collections.Generic;
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Controls.Utils
{
  public class PresentableItemImageCollection : List<PresentableItemImage>
  {
    public void Add(IconId icon) => Add(new PresentableItemImage(icon));
  }

  public sealed class PresentableItemImage
  {
    public PresentableItemImage(IconId icon) { Icon = icon; }
    public IconId Icon { get; }
  }
}
