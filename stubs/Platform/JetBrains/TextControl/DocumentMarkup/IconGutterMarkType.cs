// Stand-in for the vendor platform's IconGutterMarkType: the kind of gutter mark that a registered
// highlighter shows: its icon, and the items of the menu that a click on it opens.
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.UI.Icons;

namespace JetBrains.TextControl.DocumentMarkup
{
  public abstract class IconGutterMarkType
  {
    protected IconGutterMarkType(IconId iconId) { IconId = iconId; }

    public IconId IconId { get; }

    /// <summary>Where the mark's items go in the menu.</summary>
    public virtual IAnchor Priority => BulbMenuAnchors.PermanentItem;

    public abstract IEnumerable<BulbMenuItem> GetBulbMenuItems(IHighlighter highlighter);
  }
}
