// Stand-in for the vendor platform's CodeStructureDeclarationElement: the node of a declaration in a file's structure.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public class CodeStructureDeclarationElement : CodeStructureElement, ICodeStructureDeclarationElement
  {
    public CodeStructureDeclarationElement(CodeStructureElement parent, IDeclaration declaration) : base(parent) { Declaration = declaration; }

    public IDeclaration Declaration { get; }

    /// <summary>The declaration shows by its name, and navigating to it goes to its name.</summary>
    public override IFileStructureAspect GetFileStructureAspect() => new DeclarationAspect(Declaration);

    private sealed class DeclarationAspect : IFileStructureAspect
    {
      private readonly IDeclaration myDeclaration;
      public DeclarationAspect(IDeclaration declaration) { myDeclaration = declaration; }

      public JetBrains.DocumentModel.DocumentRange NavigationRange => myDeclaration.GetNameDocumentRange();

      public void Present(JetBrains.MelbeTra.Features.Inspections.CodeStructure.CodeStructurePresenter presenter,
        JetBrains.Application.UI.Controls.Utils.IPresentableItem item, JetBrains.Application.UI.TreeModels.TreeModelNode node,
        JetBrains.MelbeTra.Features.Inspections.CodeStructure.CodeStructurePresentationState state) =>
        item.RichText = new JetBrains.UI.RichText.RichText(myDeclaration.DeclaredName ?? "");
    }
  }
}
