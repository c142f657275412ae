// Stand-in for the vendor platform's CodeStylePreviewViewModelFactory: makes the view models of a code
// style entry's preview (its code, the code before and after formatting, its description, or none).
// The platform's own previews are its editors, which are not here: each product's factory makes them.
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle
{
  public abstract class CodeStylePreviewViewModelFactory
  {
    protected CodeStylePreviewViewModelFactory(Lifetime lifetime, IShellLocks locks, WindowFrame windowFrame,
      IProjectFileTypeServices projectFileTypeServices, ITextControlManager textControlManager)
    {
    }

    public abstract IAutomation CreateCodePreview(ISolution solution, IDocument document, CodeFormatterPreview previewData,
      IContextBoundSettingsStore boundSettingsStore, CodePreviewPreparator preparator);

    public abstract IAutomation CreateDiffPreview(ISolution solution, IDocument inputDocument, IDocument outputDocument, CodeFormatterPreview previewData,
      IContextBoundSettingsStore boundSettingsStore, CodePreviewPreparator preparator);

    public abstract IAutomation CreateDescriptionPreview(CodeFormatterPreview previewData);

    public abstract IAutomation CreateNonePreview();
  }
}
