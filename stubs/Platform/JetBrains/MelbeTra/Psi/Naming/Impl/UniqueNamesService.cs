// Stand-in for the vendor platform's UniqueNamesService: whether a name is free at a node: no
// declaration of its file has it.
using System.Linq;
using JetBrains.MelbeTra.Psi.Naming.Interfaces;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Naming.Impl
{
  public class UniqueNamesService
  {
    public bool IsUnique(string name, ITreeNode context, ScopeKind scopeKind)
    {
      var file = context as IFile ?? context?.GetContainingFile();
      return file == null || file.Descendants<IDeclaration>().All(declaration => declaration.DeclaredName != name);
    }
  }
}
