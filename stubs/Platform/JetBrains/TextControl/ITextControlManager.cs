// Stand-in for the vendor platform's ITextControlManager: the editors that are open, and the one
// that each client has focused or focused last.
using JetBrains.TextControl;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Rd;

namespace JetBrains.TextControl
{
  public interface ITextControlManager
  {
    IViewableSet<ITextControl> TextControls { get; }
    IViewableMap<ClientId, ITextControl> FocusedTextControlPerClient { get; }
    IViewableMap<ClientId, ITextControl> LastFocusedTextControlPerClient { get; }
    /// <summary>The editors that are shown on the screen.</summary>
    JetBrains.DataFlow.IReadonlyCollectionEvents<ITextControl> VisibleTextControls { get; }
  }
}
