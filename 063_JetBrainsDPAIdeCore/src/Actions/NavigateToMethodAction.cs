/*
 * Enables the action only when the selected issue leads through its stack trace to a user method.
 * On execution it sends that method's fully qualified name to the DpaModel's NavigateTo signal.
 */
using DPA.Core.Actions;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.DPA.Ide.Core.SolutionComponents;
using JetBrains.Rider.Model;

namespace JetBrains.DPA.Ide.Core.Actions
{
  /// <summary>Goes to the user's method where the one selected issue happened: its stack's first user frame.</summary>
  [Action("Dpa.NavigateToMethod", "Navigate to Method")]
  public class NavigateToMethodAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(DpaDataConstants.SingleIssueNode)?.Issue.StackTrace?.FirstUserFrame?.UserMethod != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var method = context.GetData(DpaDataConstants.SingleIssueNode)?.Issue.StackTrace?.FirstUserFrame?.UserMethod;
      var model = context.TryGetComponent<SolutionScopeComponent>()?.SolutionScope.Value?.Builder.Build<DpaModel>();
      // Execute looks the method up again and does nothing when the method or the model is
      // missing, as when there is no solution scope.
      if (method != null) model?.NavigateTo.Fire(method.NameParts.Fqn);
    }
  }
}
