// Stand-in for the vendor platform's declarations of a code element: those of an element that
// knows them (the stand-in's code model has no source declarations otherwise).
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclarationsOwner
  {
    IList<IDeclaration> GetDeclarations();
  }

  public static class DeclaredElementEx
  {
    public static IList<IDeclaration> GetDeclarations(this IDeclaredElement element) =>
      element is IDeclarationsOwner owner ? owner.GetDeclarations() : new IDeclaration[0];
  }
}
