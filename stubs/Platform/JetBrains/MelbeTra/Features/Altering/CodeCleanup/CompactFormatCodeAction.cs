// Stand-in for the vendor platform's CompactFormatCodeAction: an action that formats its context with fewer blank lines and spaces. The formatter is the
// code model's, which is not here: no file is changed.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public class CompactFormatCodeAction : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.SOLUTION) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
    }
  }
}
