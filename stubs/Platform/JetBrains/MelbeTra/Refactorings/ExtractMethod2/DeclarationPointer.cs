// Stand-in for the vendor platform's pointer to a declaration, which gives the declaration while it stands.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Refactorings.ExtractMethod2
{
  public class DeclarationPointer
  {
    private readonly IDeclaration myDeclaration;

    public DeclarationPointer(IDeclaration declaration) { myDeclaration = declaration; }

    public IDeclaration GetDeclaration() => myDeclaration != null && myDeclaration.IsValid() ? myDeclaration : null;
  }
}
