// Stand-in for the vendor platform's IFileStructureAspect: how an item of a file's structure shows in the
// file structure view and where navigating to it goes.
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.TreeModels;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Features.Inspections.CodeStructure;

namespace JetBrains.MelbeTra.Feature.Services.CodeStructure
{
  public interface IFileStructureAspect
  {
    DocumentRange NavigationRange { get; }
    void Present(CodeStructurePresenter presenter, IPresentableItem item, TreeModelNode node, CodeStructurePresentationState state);
  }
}
