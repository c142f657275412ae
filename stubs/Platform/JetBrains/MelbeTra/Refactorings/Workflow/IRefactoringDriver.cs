// Stand-in for the vendor platform's IRefactoringDriver: what drives a refactoring's changes (the code
// model's refactoring engine, not here; a workflow is given none).
namespace JetBrains.MelbeTra.Refactorings.Workflow
{
  public interface IRefactoringDriver
  {
  }
}
