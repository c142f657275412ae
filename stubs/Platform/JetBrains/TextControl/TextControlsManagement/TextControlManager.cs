// Stand-in for the vendor platform's TextControlManager: the editors that are running, and the
// editor that each client has focused (and focused last), which follow the editors' windows.
using JetBrains.TextControl;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.TextControl.TextControlsManagement
{
  /// <summary>
  /// Follows each running editor's window while it runs: gaining focus sets the current client's
  /// focused and last-focused entries, losing it clears only the focused entry that still names
  /// that editor, and visibility changes or the editor's end update the visible set.
  /// </summary>
  [ShellComponent]
  public class TextControlManager : ITextControlManager
  {
    private readonly RunningTextControls myRunningTextControls;

    public TextControlManager(Lifetime lifetime, RunningTextControls runningTextControls)
    {
      myRunningTextControls = runningTextControls;
      runningTextControls.TextControls.View(lifetime, (textControlLifetime, textControl) =>
        textControl.Window.IsFocused.Change.Advise(textControlLifetime, args => OnFocusChanged(textControl, args.New)));
      VisibleTextControls = new JetBrains.DataFlow.CollectionEvents<ITextControl>(lifetime, "TextControlManager.VisibleTextControls");
      runningTextControls.TextControls.View(lifetime, (textControlLifetime, textControl) =>
      {
        textControl.Window.IsVisibleOnScreen.Change.Advise(textControlLifetime, args =>
        {
          if (!args.New) VisibleTextControls.Remove(textControl);
          else if (!VisibleTextControls.Contains(textControl)) VisibleTextControls.Add(textControl);
        });
        textControlLifetime.OnTermination(() => VisibleTextControls.Remove(textControl));
      });
    }

    public JetBrains.DataFlow.ICollectionEvents<ITextControl> VisibleTextControls { get; }
    JetBrains.DataFlow.IReadonlyCollectionEvents<ITextControl> ITextControlManager.VisibleTextControls => VisibleTextControls;

    public IViewableSet<ITextControl> TextControls => myRunningTextControls.TextControls;
    public IViewableMap<ClientId, ITextControl> FocusedTextControlPerClient { get; } = new ViewableMap<ClientId, ITextControl>();
    public IViewableMap<ClientId, ITextControl> LastFocusedTextControlPerClient { get; } = new ViewableMap<ClientId, ITextControl>();

    /// <summary>Makes an editor the focused one of the current client, or takes the focus from it.</summary>
    public void OnFocusChanged(ITextControl textControl, bool focused)
    {
      var client = ClientId.Current;
      if (focused)
      {
        FocusedTextControlPerClient[client] = textControl;
        LastFocusedTextControlPerClient[client] = textControl;
      }
      else if (FocusedTextControlPerClient.TryGetValue(client, out var current) && current == textControl)
        FocusedTextControlPerClient.Remove(client);
    }
  }
}
