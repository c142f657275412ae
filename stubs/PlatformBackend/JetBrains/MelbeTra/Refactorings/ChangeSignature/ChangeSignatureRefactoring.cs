// Stand-in for the vendor platform's change-signature refactoring (see RefactoringWorkflowBase: the
// code model's refactoring engine is not here, so it is never available and changes nothing).
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Refactorings.ChangeSignature
{
  public class ChangeSignatureRefactoring
  {
    public ChangeSignatureRefactoring(ClrChangeSignatureModel model) { Model = model; }

    public ClrChangeSignatureModel Model { get; }

    public static bool IsAvailable(IParametersOwner owner) => false;

    public void Execute(IProgressIndicator progress)
    {
    }
  }
}
