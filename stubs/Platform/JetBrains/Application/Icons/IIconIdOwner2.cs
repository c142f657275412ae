// Stand-in for the vendor platform's IIconIdOwner2: the images of the icons of one kind of id, in a
// theme.
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Application.Icons
{
  public interface IIconIdOwner2
  {
    /// <summary>The icon's image in the theme (its SVG text), or null when the owner has none.</summary>
    string TryGetImage2(IconId iconId, IconTheme theme, object context, OnError onError);
  }
}
