/*
 * Declares the context menu group for the issues grid; its constructor receives the grid's
 * actions, a submenu and two separators, and does nothing with them.
 */
using DPA.Core.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;

namespace JetBrains.DPA.Ide.Core.Actions
{
  [ActionGroup]
  public class IssuesGridContextMenu : IAction
  {
    public IssuesGridContextMenu(
      ShowStacktraceAction a1,
      NavigateToMethodAction n,
      IgnoreIssueSubmenu i,
      Separator s0,
      FindIssuesAction f,
      Separator s1,
      CopySummaryAction copy,
      CopySummaryWithCallStackAction copyWithCs)
    {
    }
  }
}
