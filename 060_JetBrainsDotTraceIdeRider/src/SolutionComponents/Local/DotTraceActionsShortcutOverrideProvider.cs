/*
 * Supplies Rider-specific keyboard shortcuts for four dotTrace navigation actions. It compares the
 * requested action's ID with IDs looked up from the action definitions and returns null for any
 * other action.
 */
using System.ComponentModel;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.DotTrace.Features.Actions.CallTree;
using JetBrains.DotTrace.Features.Actions.Icicle;
using JetBrains.RdBackend.Common.Features.Actions.AsyncActions.Providers;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class DotTraceActionsShortcutOverrideProvider : IActionShortcutOverrideProvider
{
  private IActionDefs myActionDefs;

  public DotTraceActionsShortcutOverrideProvider(IActionDefs actionDefs)
  {
    myActionDefs = actionDefs;
  }

  [Localizable(false)]
  public string GetOverridenShortcut(IActionDefWithIdDescriptor action)
  {
    // The two back actions, for the call tree and the icicle view, share Ctrl+Alt+Left.
    if (action.ActionId == myActionDefs.GetActionId<CallTreeNavigateBackAction>())
    {
      return "Ctrl+Alt+Left";
    }

    if (action.ActionId == myActionDefs.GetActionId<IcicleNavigateBackAction>())
    {
      return "Ctrl+Alt+Left";
    }

    if (action.ActionId == myActionDefs.GetActionId<CallTreeNavigateForwardAction>())
    {
      return "Ctrl+Alt+Right";
    }

    if (action.ActionId == myActionDefs.GetActionId<CallTreeDoubleClickAndEnterAction>())
    {
      return "F4";
    }

    // Null means no override, so the action keeps its default shortcut.
    return null;
  }
}
