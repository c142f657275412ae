// Stand-in for the vendor platform's BulbOnJetActionMarginIndicator: the bulb on the editor's action margin
// (the IDE draws it; nothing here asks it to paint).
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.TextControl.JetActionMargin;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  /// <summary>
  /// Keeps only the solution, markup manager and locks; the range is empty at the caret, the markup
  /// is the document's model, and invalidation does nothing.
  /// </summary>
  public abstract class BulbOnJetActionMarginIndicator
  {
    protected readonly ISolution mySolution;
    private readonly IDocumentMarkupManager myMarkupManager;

    protected BulbOnJetActionMarginIndicator(BulbItems bulbItems, IJetActionEditorMarginBehavior actionMarginBehavior,
      IBulbIndicatorSettings bulbIndicatorSettings, Lifetime lifetime, IDocumentMarkupManager markupManager,
      BulbMenuComponent bulbMenuComponent, ISolution solution, IShellLocks locks, IActionManager actionManager,
      IMainWindowPopupWindowContext mainWindowPopupWindowContext, object tooltipManager)
    {
      mySolution = solution;
      myMarkupManager = markupManager;
      ShellLocks = locks;
    }

    protected IShellLocks ShellLocks { get; }

    protected virtual TextRange CalculateRange(ITextControl textControl, IntentionsBulbItems bulbItems) =>
      textControl.Caret.Position.Value.ToDocOffset().AsEmptyRange();

    protected virtual void InvalidateIndicator(Lifetime stateLifetime)
    {
    }

    protected virtual IDocumentMarkup SelectMarkup(Lifetime lifetime, ITextControl textControl) =>
      myMarkupManager.GetMarkupModel(textControl.Document);
  }
}
