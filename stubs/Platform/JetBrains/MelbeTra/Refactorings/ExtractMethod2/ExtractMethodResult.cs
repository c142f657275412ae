// Stand-in for the vendor platform's result of an extracted method: the new method's declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Refactorings.ExtractMethod2
{
  public class ExtractMethodResult
  {
    public ExtractMethodResult(IDeclaration declaration) { ResultDeclarationPointer = new DeclarationPointer(declaration); }

    public DeclarationPointer ResultDeclarationPointer { get; }
  }
}
