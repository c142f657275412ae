/*
 * An action enabled only while the data context holds a focus request, which running the action
 * invokes.
 */
using DPA.Core.Actions;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;

namespace JetBrains.DPA.Ide.Core.Actions
{
  /// <summary>Finds issues in the list: puts the focus into the list's search box.</summary>
  [Action("Dpa.FindIssues", "Find Issues")]
  public class FindIssuesAction : IExecutableAction
  {
    /// <summary>
    /// With no focus request in the context, the action is shown disabled.
    /// </summary>
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(DpaDataConstants.RequestFocusInSearch) != null;

    /// <summary>
    /// The request is read again here, and a missing one does nothing.
    /// </summary>
    public void Execute(IDataContext context, DelegateExecute nextExecute) => context.GetData(DpaDataConstants.RequestFocusInSearch)?.Invoke();
  }
}
