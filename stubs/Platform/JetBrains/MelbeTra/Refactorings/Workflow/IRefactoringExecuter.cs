// Stand-in for the vendor platform's IRefactoringExecuter: the changes of a refactoring, made once its
// pages are passed.
using JetBrains.Application.Progress;

namespace JetBrains.MelbeTra.Refactorings.Workflow
{
  public interface IRefactoringExecuter
  {
    /// <summary>Makes the changes; false when it could not.</summary>
    bool Execute(IProgressIndicator pi);
  }
}
