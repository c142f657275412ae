// Stand-in for the vendor platform's EmptyRefactoringExecuter: a refactoring that made its changes
// before its executer runs has nothing left to change.
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Refactorings.Workflow
{
  public class EmptyRefactoringExecuter : IRefactoringExecuter
  {
    public static readonly EmptyRefactoringExecuter Instance = new EmptyRefactoringExecuter();

    public bool Execute(IProgressIndicator pi) => true;
  }
}
