/*
 * Exposes the quick documentation command. Update enables it only when the data context has a
 * solution, the documentation host does not suppress it, and the quick doc service says it can
 * show something. Execute starts the session on a background task that is tied to the solution's
 * lifetime.
 */
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;

namespace JetBrains.Rider.Backend.Features.QuickDoc
{
  [Action("ModernQuickDoc", typeof(Strings), "ShowQuickDocumentationActionText", IsContextDependent = true)]
  public class ModernShowQuickDocAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return false;
      var quickDocService = solution.GetComponent<IQuickDocService>();
      var quickDocHost = solution.GetComponent<QuickDocHost>();

      // Suppression is checked first, so a suppressed context disables the action even where the
      // service could show documentation.
      if (quickDocHost.IsDocumentationSuppressed(context)) return false;

      return quickDocService.CanShowQuickDoc(context);
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return;
      var quickDocHost = solution.GetComponent<QuickDocHost>();

      // The returned task is discarded, so the session runs on its own. It is bound to the
      // until-solution-close lifetime, not to this call.
      _ = quickDocHost.ExecuteSessionOnBackgroundAsync(solution.GetComponent<SolutionLifetimes>().UntilSolutionCloseLifetime, context);
    }

    public IActionRequirement GetRequirement(IDataContext dataContext) =>
      CurrentPsiFileRequirement.FromDataContext(dataContext);
  }
}
