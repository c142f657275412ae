/*
 * Menu action that moves to the next coverage issue through the solution's coverage indicator view
 * model. Update enables the action only when the indicator exists, is enabled, and is in the
 * ResultsAvailable state. Execute looks up the same view model again and does nothing if it is
 * absent. The lookup is a public static helper, so other code can reach the indicator in the same
 * way.
 */
using JetBrains.Annotations;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.EntryPoints.LegacyAnyEnd.CoverageIndicator.ViewModel.Interface;
using JetBrains.dotCover.EntryPoints.Legacy.SolutionCoverage;
using JetBrains.dotCover.Resources;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.EntryPoints.Common.ContinuousTesting.Actions
{
    [Action(typeof(Strings), "DotCoverNavigateToNextIssueActionText")]
    public class DotCoverNavigateToNextIssueAction : IExecutableAction, INeedMainThreadToUpdateAction
    {
        /// <summary>
        /// Runs on the main thread (INeedMainThreadToUpdateAction) and reads the indicator's
        /// current values each time.
        /// </summary>
        public bool Update(JetBrains.Application.DataContext.IDataContext context, ActionPresentation presentation,
            DelegateUpdate nextUpdate)
        {
            var coverageIndicatorViewModel = TryGetCoverageIndicatorViewModel(context);
            // No solution in the context, or no indicator component in it, leaves the action
            // disabled.
            if (coverageIndicatorViewModel == null)
                return false;
            var enable = coverageIndicatorViewModel.Enable.GetValue();
            // Any state other than ResultsAvailable disables navigation, even when the indicator
            // itself is enabled.
            var navigateToNextIssueEnable = coverageIndicatorViewModel.State.GetValue() ==
                                            CoverageIndicatorState.ResultsAvailable;
            return enable && navigateToNextIssueEnable;
        }

        public void Execute(JetBrains.Application.DataContext.IDataContext context, DelegateExecute nextExecute)
        {
            // The enable and state checks are not repeated here; only a missing view model is
            // handled, by the null-conditional call.
            TryGetCoverageIndicatorViewModel(context)?.NavigateToNextIssue();
        }

        [CanBeNull]
        public static ICoverageIndicatorViewModel TryGetCoverageIndicatorViewModel(
            JetBrains.Application.DataContext.IDataContext context)
        {
            // Returns null when the context has no solution or the solution has no such component.
            var solution = context.TryGetSolution();
            return solution?.TryGetComponent<ICoverageIndicatorViewModel>();
        }
    }
}
