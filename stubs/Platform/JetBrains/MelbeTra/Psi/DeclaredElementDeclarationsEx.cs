// Stand-in for the vendor platform's declarations of an element in one file.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public static class DeclaredElementDeclarationsEx
  {
    public static IList<IDeclaration> GetDeclarationsIn(this IDeclaredElement element, IPsiSourceFile sourceFile) =>
      element.GetDeclarations().Where(declaration => Equals(declaration.GetSourceFile(), sourceFile)).ToList();
  }
}
