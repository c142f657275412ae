/*
 * Places the intentions bulb in the editor's action margin for the local client and gates actions
 * on bulb calculation. The indicator collapses the bulb range to the caret when every item is a
 * quick-actions item. It delays invalidation so actions have time to be computed, and takes markup
 * from the solution's TextControlMarkupManager. BulbItemsRequirement lets an action wait until the
 * client session's bulb items reach a ready or empty state. Its IsReady reports that state, and
 * GetReady fires Done once it is reached.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.DataFlow;
using JetBrains.IDE.PerClientComponents;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.EditorMarkup;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Debugger.Actions;
using JetBrains.TextControl;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.TextControl.JetActionMargin;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Intentions
{
  [SolutionPerClientComponent(ClientKind.Local)]
  public class RiderBulbOnJetActionMarginIndicator : BulbOnJetActionMarginIndicator
  {
    /// <summary>
    /// Public mutable static, initialised once from the ghost bulb themed icon id.
    /// </summary>
    public static IconId QuckActionsIconId = BulbThemedIcons.GhostBulb.Id;

    /// <summary>
    /// The `as` cast hands the base null if the Rider bulb menu component is not a
    /// BulbMenuComponent; the popup context comes from the shell-wide main window component.
    /// </summary>
    public RiderBulbOnJetActionMarginIndicator(BulbItems bulbItems, IBulbIndicatorSettings bulbIndicatorSettings,
      IJetActionEditorMarginBehavior actionMarginBehavior, Lifetime lifetime, IDocumentMarkupManager markupManager,
      RiderBulbMenuComponent bulbMenuComponent, ISolution solution, IShellLocks locks, IActionManager actionManager)
      : base(bulbItems, actionMarginBehavior, bulbIndicatorSettings, lifetime, markupManager, bulbMenuComponent as BulbMenuComponent, solution, locks, actionManager, Shell.Instance.GetComponent<IMainWindowPopupWindowContext>(), null)
    {
    }

    protected override TextRange CalculateRange(ITextControl textControl, IntentionsBulbItems bulbItems)
    {
      // In the quick-actions case the range is empty at the caret, e.g. caret at offset 42 gives
      // the range [42, 42].
      if (IsQuickActionsCase(bulbItems))
        return textControl.Caret.Position.Value.ToDocOffset().AsEmptyRange();

      return base.CalculateRange(textControl, bulbItems);
    }

    private static bool IsQuickActionsCase(IntentionsBulbItems bulbItems)
    {
      return IsQuickActionsCase(bulbItems.CollectAllBulbMenuItemsToRepost());
    }

    public static bool IsQuickActionsCase(IEnumerable<BulbMenuItem> allBulbMenuItems)
    {
      // All returns true for an empty sequence, so having no bulb items also counts as the
      // quick-actions case and yields the caret range.
      return allBulbMenuItems.All(item => IsQuickActionsCase(item.Anchor));
    }

    protected override void InvalidateIndicator(Lifetime stateLifetime)
    {
      // need some time to calculate actions, so we can invalidate too early
      ShellLocks.QueueAt(stateLifetime, "RiderInvalidateIndicator", 1000.Milliseconds(), () =>
      {
        // The queued callback may run after the state it was queued for has ended; this check
        // skips invalidating a stale state.
        if (stateLifetime.IsAlive)
          base.InvalidateIndicator(stateLifetime);
      });
    }

    public static bool IsQuickActionsCase([CanBeNull] IAnchor anchor)
    {
      // Matches by reference against the single goto-action anchor that
      // RiderExtraBulbItemsProvider exposes.
      return anchor == RiderExtraBulbItemsProvider.AltEnterGotoActionAnchor;
    }

    public static bool IsDebuggerActionsCase([CanBeNull] IAnchor anchor)
    {
      // Only the immediate parent is checked, so items nested deeper under the debugger anchors do
      // not match.
      var parentAnchor = anchor?.ParentAnchor;
      return parentAnchor == IntentionsAnchors.DebugInProgressAnchor ||
             parentAnchor == DebuggerContextActions.RunToStatementSubmenuGroupAnchor;
    }

    protected override IDocumentMarkup SelectMarkup(Lifetime lifetime, ITextControl textControl)
    {
      return mySolution.GetComponent<TextControlMarkupManager>().GetMarkupModel(textControl);
    }
  }

  /// <summary>
  /// An action requirement backed by the client session's bulb items, where "ready" means a
  /// BulbItemsReadyState or the shared Empty state.
  /// </summary>
  public class BulbItemsRequirement : IActionRequirement
  {
    private readonly BulbItems myBulbItems;
    private readonly ILogger myLogger = Logger.GetLogger<BulbItemsRequirement>();

    public BulbItemsRequirement(ISolution solution)
    {
      myBulbItems = solution.GetCurrentClientSession().GetComponent<BulbItems>();
      Done = new Signal<RequirementState>("FailedActionRequirement.Done");
    }

    public bool IsReady
    {
      get
      {
        var state = myBulbItems.BulbItemsState.Value;
        // GetReady applies the same test, so IsReady and the Done signal agree on what ready
        // means.
        var result = state is BulbItemsReadyState || state == BulbItemsState.Empty;
        myLogger.Verbose("IsReady = {0}", result);
        return result;
      }
    }

    public void GetReady()
    {
      myLogger.Verbose("GetReady");

      // The subscription gets its own defined lifetime so the callback can end it from inside once
      // a ready or empty state arrives.
      var def = Lifetime.Define();
      myBulbItems.BulbItemsState.ForEachValue(def.Lifetime, (lifetime, state) =>
      {
        myLogger.Verbose("New bulb state= {0}", state.Name);
        if (state is BulbItemsReadyState || state == BulbItemsState.Empty)
        {
          // Terminating before firing stops later state changes from firing Done again for this
          // GetReady call.
          def.Terminate();
          myLogger.Verbose("fire complete signal");
          Done.Fire(RequirementState.SUCCESS);
        }
      });
    }

    public ISignal<RequirementState> Done { get; }
    public string Description => "Calculating Quick Fixies.";

    public static IActionRequirement FromDataContext(Application.DataContext.IDataContext dataContext)
    {
      var solution = dataContext.GetData(JetBrains.ProjectModel.DataContext.ProjectModelDataConstants.SOLUTION);
      // Without a solution there are no bulb items to wait for, so the shared EmptyRequirement
      // stands in.
      return solution == null ? EmptyRequirement.Instance : new BulbItemsRequirement(solution);
    }
  }
}
