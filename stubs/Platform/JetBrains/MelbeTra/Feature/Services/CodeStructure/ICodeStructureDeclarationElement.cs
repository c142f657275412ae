// Stand-in for the vendor platform's ICodeStructureDeclarationElement: a node of a file's structure
// that stands for a declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public interface ICodeStructureDeclarationElement
  {
    IDeclaration Declaration { get; }
    JetBrains.MelbeTra.Psi.IDeclaredElement DeclaredElement => Declaration?.DeclaredElement;
  }
}
