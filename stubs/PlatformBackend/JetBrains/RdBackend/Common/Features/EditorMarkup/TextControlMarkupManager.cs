// Stand-in for the vendor platform's TextControlMarkupManager: the markup shown in an editor, that of its document.
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.RdBackend.Common.Features.EditorMarkup
{
  [SolutionComponent]
  public class TextControlMarkupManager
  {
    private readonly IDocumentMarkupManager myMarkupManager;

    public TextControlMarkupManager(IDocumentMarkupManager markupManager) { myMarkupManager = markupManager; }

    public IDocumentMarkup GetMarkupModel(ITextControl textControl) => myMarkupManager.GetMarkupModel(textControl.Document);
  }
}
