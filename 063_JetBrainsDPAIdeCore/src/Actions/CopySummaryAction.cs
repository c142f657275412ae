using System.Text;
using DPA.Core.Actions;
using DPA.Core.Model;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Feature.Services.Clipboard;

namespace JetBrains.DPA.Ide.Core.Actions
{
  /// <summary>Copies a summary of the selected issues to the clipboard, one a line: the issue's kind, the type it allocates where it has one, and its last amount.</summary>
  [Action("Dpa.CopySummary", "Copy Summary")]
  public class CopySummaryAction : IExecutableAction
  {
    protected virtual bool WithCallStack => false;

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(DpaDataConstants.MultipleIssueNodes) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var nodes = context.GetData(DpaDataConstants.MultipleIssueNodes);
      var clipboard = context.TryGetComponent<Clipboard>();
      if (nodes == null || clipboard == null) return;
      var text = new StringBuilder();
      foreach (var node in nodes)
      {
        text.Append(node.Issue.Type.PresentFullName());
        if (node.Issue.AllocatedTypeName != null) text.Append(": ").Append(node.Issue.AllocatedTypeName);
        text.Append(", ").Append(node.LastTotalAmount).AppendLine();
        if (WithCallStack && node.Issue.StackTrace != null) text.AppendIssueStackFrames(node.Issue.StackTrace.StackFrames, null, false, true);
      }
      clipboard.SetText(text.ToString());
    }
  }

  /// <summary>Copies the summary of the selected issues, each followed by its call stack.</summary>
  [Action("Dpa.CopySummaryWithCallStack", "Copy Summary with Call Stack")]
  public class CopySummaryWithCallStackAction : CopySummaryAction
  {
    protected override bool WithCallStack => true;
  }
}
