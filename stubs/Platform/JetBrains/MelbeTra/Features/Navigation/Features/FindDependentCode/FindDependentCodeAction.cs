// Stand-in for the vendor platform's action that finds the code of one project that depends on
// another (a search of the code model, which is a host here: the action finds nothing).
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindDependentCode
{
  [Action("FindDependentCode")]
  public class FindDependentCodeAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.PROJECT_MODEL_ELEMENTS) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
    }
  }
}
