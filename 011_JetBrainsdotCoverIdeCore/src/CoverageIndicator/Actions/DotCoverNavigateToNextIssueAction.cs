/*
 * Offers a menu action that tells the solution's coverage indicator view model to go to its next
 * issue. The action is available only while that indicator is enabled and in the Failed state.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.ViewModel.Interface;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.Ide.Core.SolutionCoverage;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  [Action(typeof(Strings), "DotCoverNavigateToNextIssueActionText")]
  public class DotCoverNavigateToNextIssueAction : IExecutableAction, INeedMainThreadToUpdateAction
  {
    /// <summary>
    /// Returns null when the context has no solution or the solution lacks the component, so
    /// callers must check for null.
    /// </summary>
    [CanBeNull]
    public static ICoverageIndicatorViewModel TryGetCoverageIndicatorViewModel(IDataContext context)
    {
      var solution = context.TryGetSolution();
      return solution?.TryGetComponent<ICoverageIndicatorViewModel>();
    }

    public bool Update(IDataContext context, [NotNull] ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var viewModel = TryGetCoverageIndicatorViewModel(context);
      if (viewModel == null)
        return false;

      var enable = viewModel.Enable.GetValue();
      // Both values are read on each update, so being enabled but in any state other than Failed
      // still yields false.
      var failedState = viewModel.State.GetValue() == CoverageIndicatorState.Failed;

      return enable && failedState;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // Looks the view model up again and skips the call if it is no longer there.
      TryGetCoverageIndicatorViewModel(context)?.NavigateToNextIssue();
    }
  }
}
