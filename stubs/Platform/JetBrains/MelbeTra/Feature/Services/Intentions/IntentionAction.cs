// Stand-in for the vendor platform's IntentionAction: a bulb action placed in the menu of the
// actions at the caret, under its anchor and with its icon.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Intentions
{
  public sealed class IntentionAction
  {
    public IntentionAction(IBulbAction bulbAction, IconId icon, IAnchor anchor)
    {
      BulbAction = bulbAction;
      Icon = icon;
      Anchor = anchor;
    }

    public IBulbAction BulbAction { get; }
    public IconId Icon { get; }
    public IAnchor Anchor { get; }
  }
}
