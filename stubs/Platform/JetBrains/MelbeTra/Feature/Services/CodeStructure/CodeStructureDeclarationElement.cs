// Stand-in for the vendor platform's CodeStructureDeclarationElement: the node of a declaration in a file's structure.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public class CodeStructureDeclarationElement : CodeStructureElement, ICodeStructureDeclarationElement
  {
    public CodeStructureDeclarationElement(CodeStructureElement parent, IDeclaration declaration) : base(parent) { Declaration = declaration; }

    public IDeclaration Declaration { get; }
  }
}
