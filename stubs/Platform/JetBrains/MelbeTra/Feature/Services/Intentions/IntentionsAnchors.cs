// Stand-in for the vendor platform's IntentionsAnchors: the anchors of the groups of the menu of the
// actions at the caret.
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;

namespace JetBrains.MelbeTra.Feature.Services.Intentions
{
  public static class IntentionsAnchors
  {
    /// <summary>The group of the actions of a debugger session that is paused, at the menu's top.</summary>
    public static readonly InvisibleAnchor DebugInProgressAnchor = new InvisibleAnchor(null);
  }
}
