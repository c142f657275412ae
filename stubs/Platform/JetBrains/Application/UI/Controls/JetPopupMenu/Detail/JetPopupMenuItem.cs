// Stand-in for the vendor platform's JetPopupMenuItem: a row of a popup menu, its key and how it shows.

namespace JetBrains.Application.UI.Controls.JetPopupMenu.Detail
{
  public class JetPopupMenuItem
  {
    public JetPopupMenuItem(object key, MenuItemDescriptor descriptor)
    {
      Key = key;
      Descriptor = descriptor;
    }

    public object Key { get; }
    public MenuItemDescriptor Descriptor { get; }

    /// <summary>The text of the row, as its descriptor gives it.</summary>
    public JetBrains.UI.RichText.RichText DisplayName => new JetBrains.UI.RichText.RichText(Descriptor?.Text ?? "");
    public JetBrains.UI.Icons.IconId Icon { get; set; }
    /// <summary>What the row stands for, where its maker tells.</summary>
    public object Tag { get; set; }
  }
}
