// Stand-in for the vendor platform's CodeCleanupActionBase: an action that runs the code cleanup
// with its profile on the files of its context. The cleanup's steps are the code model's, which is
// not here: the profile is made and no file is changed.
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public abstract class CodeCleanupActionBase : IExecutableAction
  {
    /// <summary>Whether the profile becomes the recently used one.</summary>
    protected virtual bool SaveProfileAsRecentlyUsed => true;

    protected abstract CodeCleanupProfile GetProfile(CodeCleanupFilesCollector collector);

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(ProjectModelDataConstants.SOLUTION) != null;

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return;
      GetProfile(new CodeCleanupFilesCollector(solution));
    }
  }
}
