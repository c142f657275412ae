// Stand-in for the vendor platform's IIntentionAction: a bulb action with its icon and its place in the menu of the
// actions at the caret, and the menu item that runs it in an editor.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Intentions
{
  public interface IIntentionAction
  {
    IBulbAction BulbAction { get; }
    IconId Icon { get; }
    IAnchor Anchor { get; }

    BulbMenuItem ToBulbMenuItem(ISolution solution, ITextControl textControl) =>
      new BulbMenuItem(new ExecutableItem(() => BulbAction.Execute(solution, textControl)), new RichText(BulbAction.Text), Icon, Anchor);
  }
}
