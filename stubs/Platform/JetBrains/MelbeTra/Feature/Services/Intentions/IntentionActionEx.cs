// Stand-in for the vendor platform's helpers that make a context action an item of the menu of the
// actions at the caret.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Intentions
{
  public static class IntentionActionEx
  {
    public static IntentionAction ToContextActionIntention(this IContextAction action, IAnchor anchor, IconId icon) =>
      new IntentionAction(action, icon, anchor);
  }
}
