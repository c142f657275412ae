// Stand-in for the profiler's snapshot viewer's action that goes into a call tree's chosen node (its double click and Enter); the
// viewer's call-tree views are not here, so the action is only its id in the action loader.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.DotTrace.Features.Actions.CallTree
{
  [Action(nameof(CallTreeDoubleClickAndEnterAction))]
  public class CallTreeDoubleClickAndEnterAction
  {
  }
}
