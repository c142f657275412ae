// Stand-in for the vendor platform's RefactoringActionUtil: runs a refactoring from an action's data
// context: it reads what to refactor, makes its changes and finishes (without pages: the editor's
// dialogs are the IDE's).
using JetBrains.Application.DataContext;
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public static class RefactoringActionUtil
  {
    public static void ExecuteRefactoring(IDataContext context, IRefactoringWorkflow workflow)
    {
      if (!workflow.IsAvailable(context) || !workflow.Initialize(context)) return;
      var progress = NullProgressIndicator.Create();
      if (workflow.Execute(progress)) workflow.SuccessfulFinish(progress);
    }
  }
}
