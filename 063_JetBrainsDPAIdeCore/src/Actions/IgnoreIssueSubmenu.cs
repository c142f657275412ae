using System.Linq;
using DPA.Core.Actions;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.DPA.Ide.Core.Actions
{
  /// <summary>Ignores the selected issues: the list marks each as fixed, so it leaves the list until it occurs again.</summary>
  [Action("Dpa.IgnoreIssue", "Ignore Issue")]
  public class IgnoreIssueSubmenu : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(DpaDataConstants.MarkAsFixed) != null && context.GetData(DpaDataConstants.MultipleIssueNodes) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var markAsFixed = context.GetData(DpaDataConstants.MarkAsFixed);
      var nodes = context.GetData(DpaDataConstants.MultipleIssueNodes);
      if (markAsFixed == null || nodes == null) return;
      foreach (var node in nodes.ToList()) markAsFixed(node.Issue.IssueId);
    }
  }
}
