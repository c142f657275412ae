/*
 * Enables the action when the selected issue has a stack trace. On execution it renders the
 * issue's stack frames into text and hands them to the stack trace presenter together with the
 * issue type's full name.
 */
using System.Text;
using DPA.Core.Actions;
using DPA.Core.Model;
using DPA.Core.Orchestration;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.DPA.Ide.Core.SolutionComponents;

namespace JetBrains.DPA.Ide.Core.Actions
{
  /// <summary>Shows the call stack of the one selected issue, under the issue's kind.</summary>
  [Action("Dpa.ShowStacktrace", "Show Stack Trace")]
  public class ShowStacktraceAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(DpaDataConstants.SingleIssueNode)?.Issue.StackTrace != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var issue = context.GetData(DpaDataConstants.SingleIssueNode)?.Issue;
      var presenter = context.TryGetComponent<SolutionScopeComponent>()?.SolutionScope.Value?.Builder.Build<IStacktracePresenter>();
      // Execute checks the stack trace again because it also needs the presenter, which exists
      // only when a solution scope is set. If either is missing, it returns quietly.
      if (issue?.StackTrace == null || presenter == null) return;
      presenter.ShowStacktrace(issue.Type.PresentFullName(),
        new StringBuilder().AppendIssueStackFrames(issue.StackTrace.StackFrames, null, false, true).ToString());
    }
  }
}
