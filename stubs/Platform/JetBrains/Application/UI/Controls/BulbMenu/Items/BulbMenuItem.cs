// Stand-in for the vendor platform's BulbMenuItem: an item of a bulb menu: what it does, its text,
// icon and anchor.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.Application.UI.Controls.BulbMenu.Items
{
  public sealed class BulbMenuItem
  {
    public BulbMenuItem(ExecutableItem executable, RichText text, IconId icon, IAnchor anchor)
    {
      Executable = executable;
      Text = text;
      Icon = icon;
      Anchor = anchor;
    }

    public ExecutableItem Executable { get; }
    public RichText Text { get; }
    public IconId Icon { get; }
    public IAnchor Anchor { get; }
    public ExecutableItem ExecutableItem => Executable;
    public RichText RichText => Text;
    public IconId IconId => Icon;
  }
}
