// Stand-in for the profiler's snapshot viewer's action that goes back in a call tree's navigation history; the
// viewer's call-tree views are not here, so the action is only its id in the action loader.
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.DotTrace.Features.Actions.CallTree
{
  [Action(nameof(CallTreeNavigateBackAction))]
  public class CallTreeNavigateBackAction
  {
  }
}
