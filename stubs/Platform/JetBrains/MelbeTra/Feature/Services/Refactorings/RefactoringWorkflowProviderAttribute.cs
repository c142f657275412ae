// Stand-in for the vendor platform's RefactoringWorkflowProviderAttribute: a provider of the workflows
// of a refactoring, a component of the shell.
using JetBrains.Application;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public sealed class RefactoringWorkflowProviderAttribute : ShellComponentAttribute
  {
  }
}
